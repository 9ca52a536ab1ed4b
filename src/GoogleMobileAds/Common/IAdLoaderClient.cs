using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd returns nothing, so outcomes are reported only through the two events.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Load a specific type of ad.
        void LoadAd(AdRequest request);

        // Raised when the ad failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when the CustomNativeTemplate has loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }
}
