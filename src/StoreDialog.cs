/*
 * Store list dialog. Start makes sure the purchase manager is initialized, showing a loading
 * indicator meanwhile and an error panel with a retry button on failure, then clones a hidden
 * template item once per product. Clicking an item starts a purchase: success closes the store and
 * opens a product dialog, and failure only closes it. Outside clicks can be blocked while a
 * rewarded ad is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StoreDialog : TopWindow {
    public GameObject       loadingIndicator;
    public GameObject       loadingError;
    public Text             loadingErrorMessage;
    public Text             tryAgainButtonLabel;
    public Text             closeButtonLabel;
    public GameObject       sourceItemObject;
    public GameObject       waitingForAd;

    [HideInInspector]
    public bool             canCloseByEscape = true;

    protected override void Start () {
        base.Start();
        loadingError.SetActive(false);
        // The template stays hidden, and Init clones it under the same parent.
        sourceItemObject.SetActive(false); 
        waitingForAd.SetActive(false); 

        if (!PurchaseManager.isInitialized) {
            loadingIndicator.SetActive(true);
            // Handlers are subscribed before Init is called.
            PurchaseManager.OnInit += OnPurchaseManagerInit;
            PurchaseManager.OnInitFail += OnPurchaseManagerInitFail;
            PurchaseManager.Init();
        }
        else {
            loadingIndicator.SetActive(false);
            Init();
        }

        loadingErrorMessage.text = Strings.Get("StoreDialog_LoadingErrorMessage");
        tryAgainButtonLabel.text = Strings.Get("StoreDialog_TryAgainButtonLabel");
        closeButtonLabel.text = Strings.Get("StoreDialog_CloseButtonLabel");

        PurchaseManager.OnPurchase += OnPurchase;
        PurchaseManager.OnPurchaseFail += OnPurchaseFail; 
    }

    void OnDestroy () {
        // Removing a handler that was never added does nothing for C# events, so all four are
        // removed whichever path Start took.
        PurchaseManager.OnInit -= OnPurchaseManagerInit;
        PurchaseManager.OnInitFail -= OnPurchaseManagerInitFail;
        PurchaseManager.OnPurchase -= OnPurchase;
        PurchaseManager.OnPurchaseFail -= OnPurchaseFail; 
    }

    /// <summary>
    /// Retry relies on the init handlers still being subscribed, since only success removes them.
    /// </summary>
    public void OnTryAgainButtonClick () {
        loadingIndicator.SetActive(true);
        loadingError.SetActive(false);

        PurchaseManager.Init();
    }

    void OnPurchaseManagerInitFail () {
        loadingIndicator.SetActive(false);
        loadingError.SetActive(true);
    }

    void OnPurchaseManagerInit () {
        // Unsubscribing on success keeps a later init from building the item list again.
        PurchaseManager.OnInit -= OnPurchaseManagerInit;
        PurchaseManager.OnInitFail -= OnPurchaseManagerInitFail;

        loadingIndicator.SetActive(false);
        Init();
    }

    void Init () {
        for (int i = 0; i < PurchaseManager.products.Length; i++) {
            GameObject itemObject = Instantiate(sourceItemObject);
            itemObject.name = "Item" + i;
            itemObject.transform.SetParent(sourceItemObject.transform.parent, false);
            itemObject.SetActive(true);

            StoreDialogItem item = itemObject.GetComponent<StoreDialogItem>();
            item.OnClick += OnItemClick;
            item.product = PurchaseManager.products[i];
        }
    }

    void OnItemClick (StoreDialogItem item) {
        SoundManager.PlaySoundFX("button_tap");
        // The purchase is identified by the product's store-specific id.
        PurchaseManager.BuyProduct(item.product.definition.storeSpecificId);
    }

    void OnPurchase (Product product) {
        Close();
        // The product must be assigned before the new dialog's Start reads it.
        StoreProductDialog dialog = (StoreProductDialog)WindowsManager.ShowDialog(WindowType.StoreProductDialog, false);
        dialog.product = product;
    }

    void OnPurchaseFail (Product product) {
        Close();
    }

    public override void OnOutsideClick () {
        // Set to false by StoreDialogAdItem while an ad is pending.
        if (canCloseByEscape == false)
            return;

        base.OnOutsideClick();
    }
}
