// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network here. Ads load at
// once, showing prints what is shown, and closing raises the events the SDK raises.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>No SDK to start here: the calls do nothing.</summary>
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>As the SDK does, a loaded banner shows at once.</summary>
        public void LoadAd(AdRequest request) => Show();
        public void Show() => Host.Print("Ad: banner shown " + adUnitId);
        public void Hide() => Host.Print("Ad: banner hidden " + adUnitId);
        public void Destroy() => Host.Print("Ad: banner destroyed " + adUnitId);
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        /// <summary>Shown and closed at once.</summary>
        public void Show()
        {
            Host.Print("Ad: interstitial shown " + adUnitId);
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        /// <summary>Watched to the end at once: rewards, then closes.</summary>
        public void Show()
        {
            Host.Print("Ad: rewarded video shown");
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
