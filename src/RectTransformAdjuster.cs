/*
 * Lifts the bottom edge of this rect above the ad banner while one is shown, and drops it back to
 * zero when the banner hides.
 */
using UnityEngine;

public class RectTransformAdjuster : MonoBehaviour
{
    private RectTransform rectTransform;
    private int padding;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();

        // Scales the banner's pixel height to a 2048-wide reference: on a 1024-wide screen, a 50
        // pixel banner gives a padding of 100.
        float mul = 2048f / Screen.width;
        padding = Mathf.RoundToInt(AdsManager.bannerHeight * mul);

        AdsManager.OnBannerShow += OnBannerShow;
        AdsManager.OnBannerHide += OnBannerHide;

        Adjust();
    }

    private void OnDestroy()
    {
        AdsManager.OnBannerShow -= OnBannerShow;
        AdsManager.OnBannerHide -= OnBannerHide;
    }

    private void OnBannerShow()
    {
        Adjust();
    }

    private void OnBannerHide()
    {
        Adjust();
    }

    private void Adjust()
    {
        rectTransform.offsetMin = new Vector2(0, AdsManager.isBannerShown ? padding : 0);
    }
}
