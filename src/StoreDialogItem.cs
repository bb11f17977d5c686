/*
 * One product row in the store. Start loads the icon by store id, compares the item's score per
 * cost with the first consumable reward's, and shows the bonus only when it is positive. It then
 * fills the name, score and localized price. The buy button forwards clicks through OnClick, and
 * the owning dialog subscribes and sets product before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StoreDialogItem : MonoBehaviour {
    public Image icon;
    public GameObject offer;
    public Text offerValue;
    public Text title;
    public Text score;
    public Text cost;
    [HideInInspector]
    public Product product;

    public event EventHandler OnClick;
    public delegate void EventHandler (StoreDialogItem item);

    void Start () {
        ProductReward consumableReward = PurchaseManager.consumableRewards[0];
        ProductReward reward = PurchaseManager.GetReward(product.definition.storeSpecificId);
        icon.sprite = Resources.Load<Sprite>("UI/Windows/StoreDialog/" + product.definition.storeSpecificId);

        // baseRateScore is the score this price would give at the first consumable's rate; the badge shows
        // the extra. Example: base 100 score for 1, this item 5 cost and 600 score gives baseRateScore 500
        // and "+20%".
        float baseRateScore = reward.cost * consumableReward.score / consumableReward.cost;
        float rewardScore = reward.score;
        // Rounded percentage; zero or negative means the same or a worse rate, and hides the
        // badge.
        int offerValue = (int)Mathf.Round((rewardScore - baseRateScore) / baseRateScore * 100);
        if (offerValue > 0) {
            offer.SetActive(true);
            this.offerValue.text = "+" + offerValue + "%";
        }
        else {
            offer.SetActive(false);
        }

        this.title.text = Strings.Get("Store_" + product.definition.storeSpecificId + "_Name");
        this.score.text = PurchaseManager.GetReward(product.definition.storeSpecificId).score.ToString();
        // The price string comes already localized from the store metadata.
        this.cost.text = product.metadata.localizedPriceString;
    }

    public void OnBuyButtonClick () {
        // Checked for null because the event may have no subscriber.
        if (OnClick != null) {
            OnClick(this);
        }
    }
}
