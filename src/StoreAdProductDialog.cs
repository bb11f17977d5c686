/*
 * Dialog shown after a rewarded ad grants score. Start plays the coin sound and fills fixed
 * localized labels, and OK closes the dialog; the icon and score fields are not set here.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreAdProductDialog : CenterWindow {
    public Text title;
    public Image icon;
    public Text productName;
    public Text score;
    public Text okLabel;

    protected override void Start () {
        base.Start();
        SoundManager.PlaySoundFX("coins_store");

        title.text = Strings.Get("StoreAdProductWindow_Title");
        productName.text = Strings.Get("Store_bravetrain_score_ad_Name");
        okLabel.text = Strings.Get("StoreProductWindow_OkLabel");
    }

    public void OnOkButtonClick () {
        SoundManager.PlaySoundFX("button_tap");
        Close();
    }
}
