/*
 * Store entry that trades watching a rewarded ad for 500 score. A click subscribes to three ad
 * events, shows the waiting overlay and blocks outside closing. Whichever event arrives first
 * removes all three listeners and restores the dialog. Only the shown event grants score and swaps
 * the store for the ad reward dialog; failure shows an error message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StoreDialogAdItem : MonoBehaviour {
    public Image icon;
    public Text offerValue;
    public Text title;
    public Text score;
    public Text cost;
    public StoreDialog storeDialog;

    void Start () {
        title.text = Strings.Get("Store_bravetrain_score_ad_Name");
        cost.text = Strings.Get("Store_bravetrain_score_ad_Button");
    }

    public void OnBuyButtonClick () {
        AdsManager.OnRewardedFailed += OnRewardedFailed;
        AdsManager.OnRewardedClose += OnRewardedClose;
        AdsManager.OnRewardedShown += OnRewardedShown;
        AdsManager.ShowRewarded();
        storeDialog.waitingForAd.SetActive(true);
        storeDialog.canCloseByEscape = false;
    }

    void RemoveListeners () {
        AdsManager.OnRewardedFailed -= OnRewardedFailed;
        AdsManager.OnRewardedClose -= OnRewardedClose;
        AdsManager.OnRewardedShown -= OnRewardedShown;

        storeDialog.waitingForAd.SetActive(false);
        storeDialog.canCloseByEscape = true;
    }

    void OnRewardedFailed () {
        RemoveListeners();
        StartCoroutine(ShowFailMessage());
    }

    IEnumerator ShowFailMessage () {
        // Realtime wait, so the delay still passes while time scale is zero.
        yield return new WaitForSecondsRealtime(0.2f);
        WindowsManager.ShowMessageDialog(Strings.Get("StoreDialog_ShowAdErrorMessage"), Strings.Get("OkButtonLabel"));
    }

    void OnRewardedClose () {
        RemoveListeners();
    }

    void OnRewardedShown () {
        RemoveListeners();
        Profile.score += 500;
        storeDialog.Close();
        WindowsManager.ShowDialog(WindowType.StoreAdProductDialog, false);
    }
}
