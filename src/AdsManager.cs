using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;

public class AdsManager : MonoBehaviour
{
	public static System.Action OnBannerShow;
	public static System.Action OnBannerHide;

	public static System.Action OnInterstitialShow;
	public static System.Action OnInterstitialHide;

	public static System.Action OnRewardedFailed;
	public static System.Action OnRewardedShown;
	public static System.Action OnRewardedClose;

	private const string prefsKey = "HasPurchases";

	private static bool mHasPurchases;

	private void Start()
	{
		mHasPurchases = false;

		if (PlayerPrefs.HasKey(prefsKey))
		{
			mHasPurchases = PlayerPrefs.GetInt(prefsKey) == 1;
		}

		if (!mHasPurchases)
		{
			PurchaseManager.OnPurchase += OnPurchase;
			InitBanner();
			ScenesManager.OnLoadComplete += OnLoadSceneComplete;
			WindowsManager.OnWindowShow += OnWindowShow;
			WindowsManager.OnWindowHide += OnWindowHide;
			WindowsManager.OnAllWindowsHide += OnAllWindowsHide;
			StartCoroutine(CheckBannerVisibilityLoop());
		}
	}

	private void OnDestroy()
	{
		ScenesManager.OnLoadComplete -= OnLoadSceneComplete;

		WindowsManager.OnWindowShow -= OnWindowShow;
		WindowsManager.OnWindowHide -= OnWindowHide;
		WindowsManager.OnAllWindowsHide -= OnAllWindowsHide;

		PurchaseManager.OnPurchase -= OnPurchase;
	}

	#region Banner

	#if UNITY_ANDROID
    private static string bannerId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	#elif UNITY_IOS
	private static string bannerId = "YOUR_IOS_BANNER_AD_UNIT_ID";
	#else
	private static string bannerId = "unexpected_platform";
	#endif

	private static BannerView banner;

	private static bool mIsBannerLoaded;
	public static bool isBannerLoaded
	{
		get
		{
			return mIsBannerLoaded;
		}
	}

	private static bool mIsBannerShown;
	public static bool isBannerShown
	{
		get
		{
			return mIsBannerShown;
		}
	}

	private static int mBannerHeight;
	public static int bannerHeight
	{
		get
		{
			if (mBannerHeight == 0)
			{
				if (Screen.height <= 400 * Mathf.RoundToInt(Screen.dpi / 160.0f))
				{
					mBannerHeight = 32 * Mathf.RoundToInt(Screen.dpi / 160.0f);
				}
				else if (Screen.height <= 720 * Mathf.RoundToInt(Screen.dpi / 160.0f))
				{
					mBannerHeight = 50 * Mathf.RoundToInt(Screen.dpi / 160.0f);
				}
				else
				{
					mBannerHeight = 90 * Mathf.RoundToInt(Screen.dpi / 160.0f);
				}
			}
			return mBannerHeight;
		}
	}

	private void OnLoadSceneComplete()
	{
		CheckBannerVisibility();
	}

	private void OnWindowShow(Window window, bool immediate)
	{
		CheckBannerVisibility();
	}

	private void OnWindowHide(Window window, bool immediate)
	{
		CheckBannerVisibility();
	}

	private void OnAllWindowsHide(bool immediate)
	{
		CheckBannerVisibility();
	}

	private bool canShowBanner
	{
		get
		{
			bool result = WindowsManager.shown || ScenesManager.fadeShown || !(ScenesManager.currentScene == SceneType.Level || ScenesManager.currentScene == SceneType.Puzzle);
			if (result)
			{
				result = Profile.isTutorialComplete;
			}
			if (result && WindowsManager.openedWindowsCount > 0 && WindowsManager.GetOpenedWindows()[0].type == WindowType.BottomHintDialog)
			{
				result = false;
			}
			if (result && CamerasManager.instance != null && CamerasManager.instance.zoomCamera.shown)
			{
				result = false;
			}
			return result;
		}
	}

	private IEnumerator CheckBannerVisibilityLoop()
	{
		while (true)
		{
			CheckBannerVisibility();

			yield return new WaitForSecondsRealtime(0.5f);
		}
	}

	private void CheckBannerVisibility()
	{
		if (canShowBanner)
		{
			ShowBanner();
		}
		else
		{
			HideBanner();
		}
	}

	private void OnPurchase(Product product)
	{
		PurchaseManager.OnPurchase -= OnPurchase;

		mHasPurchases = true;
		PlayerPrefs.SetInt(prefsKey, 1);
		HideBanner();
		DestroyBanner();
	}

	private void InitBanner()
	{
		banner = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);

		banner.OnAdLoaded += OnBannerLoaded;
		banner.OnAdFailedToLoad += OnBannerFailedToLoad;
		banner.OnAdOpening += OnBannerOpening;
		banner.OnAdClosed += OnBannerClosed;
		banner.OnAdLeavingApplication += OnBannerLeavingApplication;

		AdRequest request = new AdRequest.Builder().Build();

		banner.LoadAd(request);
	}

	private void OnBannerLoaded(object sender, System.EventArgs args)
	{
		mIsBannerLoaded = true;
		mIsBannerShown = true;
		if (canShowBanner)
		{
			if (OnBannerShow != null)
			{
				OnBannerShow();
			}
		}
		else
		{
			HideBanner();
		}
	}

	private void OnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	private void OnBannerOpening(object sender, System.EventArgs args)
	{
	}

	private void OnBannerClosed(object sender, System.EventArgs args)
	{
	}

	private void OnBannerLeavingApplication(object sender, System.EventArgs args)
	{
	}

	public static void ShowBanner()
	{
		if (!mIsBannerLoaded || mHasPurchases)
		{
			return;
		}

		if (mIsBannerShown)
		{
			return;
		}
		mIsBannerShown = true;

		if (banner != null)
		{
			banner.Show();
		}

		if (OnBannerShow != null)
		{
			OnBannerShow();
		}
	}

	public static void HideBanner()
	{
		if (!mIsBannerLoaded)
		{
			return;
		}

		if (!mIsBannerShown)
		{
			return;
		}
		mIsBannerShown = false;

		if (banner != null)
		{
			banner.Hide();
		}

		if (OnBannerHide != null)
		{
			OnBannerHide();
		}
	}

	private void DestroyBanner()
	{
		if (banner != null)
		{
			banner.OnAdLoaded -= OnBannerLoaded;
			banner.OnAdFailedToLoad -= OnBannerFailedToLoad;
			banner.OnAdOpening -= OnBannerOpening;
			banner.OnAdClosed -= OnBannerClosed;
			banner.OnAdLeavingApplication -= OnBannerLeavingApplication;

			banner.Destroy();
			banner = null;
		}
	}

	#endregion

	#region Interstitial

	#if UNITY_ANDROID
	private static string interstitialId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	#elif UNITY_IOS
	private static string interstitialId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
	#else
	private static string interstitialId = "unexpected_platform";
	#endif

	private static InterstitialAd interstitial;

	private static bool mIsInterstitialLoaded;
	public static bool isInterstitialLoaded
	{
		get
		{
			return mIsInterstitialLoaded;
		}
	}

	public static void ShowInterstitial()
	{
		if (mHasPurchases || interstitial != null)
		{
			if (OnInterstitialHide != null) OnInterstitialHide();
			return;
		}

		interstitial = new InterstitialAd(interstitialId);

		interstitial.OnAdLoaded += OnInterstitialLoaded;
		interstitial.OnAdFailedToLoad += OnInterstitialFailedToLoad;
		interstitial.OnAdOpening += OnInterstitialOpening;
		interstitial.OnAdClosed += OnInterstitialClosed;
		interstitial.OnAdLeavingApplication += OnInterstitialLeavingApplication;

		AdRequest request = new AdRequest.Builder().Build();

		interstitial.LoadAd(request);
	}

	private static void OnInterstitialLoaded(object sender, System.EventArgs args)
	{
		interstitial.Show();

		if (OnInterstitialShow != null)
		{
			OnInterstitialShow();
		}
	}

	private static void OnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		DestroyInterstitial();

		if (OnInterstitialHide != null)
		{
			OnInterstitialHide();
		}
	}

	private static void OnInterstitialOpening(object sender, System.EventArgs args)
	{
	}

	private static void OnInterstitialClosed(object sender, System.EventArgs args)
	{
		DestroyInterstitial();

		if (OnInterstitialHide != null)
		{
			OnInterstitialHide();
		}
	}

	private static void OnInterstitialLeavingApplication(object sender, System.EventArgs args)
	{
	}

	private static void DestroyInterstitial()
	{
		if (interstitial != null)
		{
			interstitial.OnAdLoaded -= OnInterstitialLoaded;
			interstitial.OnAdFailedToLoad -= OnInterstitialFailedToLoad;
			interstitial.OnAdOpening -= OnInterstitialOpening;
			interstitial.OnAdClosed -= OnInterstitialClosed;
			interstitial.OnAdLeavingApplication -= OnInterstitialLeavingApplication;
			interstitial.Destroy();
			interstitial = null;
		}
	}

	#endregion

	#region Rewarded

	#if UNITY_ANDROID
    private static string rewardedId = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
	#elif UNITY_IOS
	private static string rewardedId = "YOUR_IOS_REWARDED_AD_UNIT_ID";
	#else
	private static string rewardedId = "unexpected_platform";
	#endif

	private static RewardBasedVideoAd rewarded;

	public static void ShowRewarded()
	{
		if (rewarded != null)
		{
			return;
		}

		rewarded = RewardBasedVideoAd.Instance;

		rewarded.OnAdLoaded += OnRewardedLoaded;
		rewarded.OnAdFailedToLoad += OnRewardedFailedToLoad;
		rewarded.OnAdOpening += OnRewardedOpened;
		rewarded.OnAdStarted += OnRewardedStarted;
		rewarded.OnAdRewarded += OnRewardedRewarded;
		rewarded.OnAdClosed += OnRewardedClosed;
		rewarded.OnAdLeavingApplication += OnRewardedLeavingApplication;

		AdRequest request = new AdRequest.Builder().Build();

		rewarded.LoadAd(request, rewardedId);
	}

	private static void OnRewardedLoaded(object sender, System.EventArgs args)
	{
		rewarded.Show();
	}

	private static void OnRewardedFailedToLoad(object sender, System.EventArgs args)
	{
		DestroyRewarded();

		if (OnRewardedFailed != null)
		{
			OnRewardedFailed();
		}
	}

	private static void OnRewardedOpened(object sender, System.EventArgs args)
	{
	}

	private static void OnRewardedStarted(object sender, System.EventArgs args)
	{
	}

	private static void OnRewardedRewarded(object sender, System.EventArgs args)
	{
		if (OnRewardedShown != null)
		{
			OnRewardedShown();
		}
	}

	private static void OnRewardedClosed(object sender, System.EventArgs args)
	{
		DestroyRewarded();

		if (OnRewardedClose != null)
		{
			OnRewardedClose();
		}
	}

	private static void OnRewardedLeavingApplication(object sender, System.EventArgs args)
	{
	}

	private static void DestroyRewarded()
	{
		if (rewarded != null)
		{
			rewarded.OnAdLoaded -= OnRewardedLoaded;
			rewarded.OnAdFailedToLoad -= OnRewardedFailedToLoad;
			rewarded.OnAdOpening -= OnRewardedOpened;
			rewarded.OnAdStarted -= OnRewardedStarted;
			rewarded.OnAdRewarded -= OnRewardedRewarded;
			rewarded.OnAdClosed -= OnRewardedClosed;
			rewarded.OnAdLeavingApplication -= OnRewardedLeavingApplication;
			rewarded = null;
		}
	}

	#endregion
}
