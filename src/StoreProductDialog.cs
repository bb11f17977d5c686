/*
 * Dialog confirming a purchase. The caller must set product before Start, which plays the coin
 * sound and loads the icon, name and score from the product's store id; OK closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StoreProductDialog : CenterWindow {
    public Text title;
    public Image icon;
    public Text productName;
    public Text score;
    public Text okLabel;

    [HideInInspector]
    public Product product;

    protected override void Start () {
        base.Start();
        SoundManager.PlaySoundFX("coins_store");

        title.text = Strings.Get("StoreProductWindow_Title");
        icon.sprite = Resources.Load<Sprite>("UI/Windows/StoreDialog/" + product.definition.storeSpecificId);
        productName.text = Strings.Get("Store_" + product.definition.storeSpecificId + "_Name");
        // The score shown comes from the purchase manager's reward table, not from store metadata.
        score.text = PurchaseManager.GetReward(product.definition.storeSpecificId).score.ToString();
        okLabel.text = Strings.Get("StoreProductWindow_OkLabel");
    }

    public void OnOkButtonClick () {
        SoundManager.PlaySoundFX("button_tap");
        Close();
    }
}
