// Stand-in for Google Mobile Ads: loads succeed on the next frame; a shown ad opens at once and closes on the next frame.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public abstract class AdEvents
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// OnAdFailedToLoad and OnAdLeavingApplication are never raised in this stub; the SDK
        /// raises them when a load fails or a click leaves the app.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        internal void Load()
        {
            AdsRunner.NextFrame(Loaded);
        }

        internal virtual void Loaded()
        {
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        internal void Open()
        {
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            AdsRunner.NextFrame(Finish);
        }

        internal virtual void Finish()
        {
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class BannerView : AdEvents
    {
        public bool visible;

        /// <summary>
        /// The ad unit id, size and position are ignored; nothing is drawn, and only the visible
        /// flag changes.
        /// </summary>
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        internal override void Loaded()
        {
            visible = true;
            base.Loaded();
        }

        public void Show()
        {
            visible = true;
        }

        public void Hide()
        {
            visible = false;
        }

        public void Destroy()
        {
            visible = false;
        }
    }

    public class InterstitialAd : AdEvents
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Show()
        {
            Open();
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd : AdEvents
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        public void Show()
        {
            Open();
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
        }

        internal override void Finish()
        {
            // Every shown video pays its reward here, whereas the SDK rewards only a video the
            // user watched up to the reward point.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            base.Finish();
        }
    }

    internal class AdsRunner : MonoBehaviour
    {
        private static AdsRunner runner;

        public static void NextFrame(Action action)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("GoogleMobileAds");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<AdsRunner>();
            }
            runner.StartCoroutine(Later(action));
        }

        private static IEnumerator Later(Action action)
        {
            yield return null;
            action();
        }
    }
}
