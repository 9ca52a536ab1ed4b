/*
 * Wraps the Google Mobile Ads SDK for banner, interstitial and rewarded video ads, with Unity Ads
 * as a second source for rewarded video. Start calls Init, which starts the SDK, loads a banner
 * and an interstitial unless the remove-ads purchase is owned, and hooks the shared rewarded-video
 * singleton. A successful purchase event hides the banner. Closing an interstitial reloads it and
 * stores the close time in PlayerPrefs. Rewards from either network are announced through
 * EventCtrl as "VideoAdsRewarded", and the flag passed to ShowRewardVideo decides whether another
 * rewarded ad is requested after the current one ends.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using Object = UnityEngine.Object;

public class AdCtrl : MonoBehaviour
{
    /// <summary>
    /// These ids are not serialized, so other code must assign them before Start runs Init, which
    /// reads App_Id and the banner and interstitial ids.
    /// </summary>
    [NonSerialized]
    public string App_Id = string.Empty;
    [NonSerialized]
    public string Id_Banner = string.Empty;
    [NonSerialized]
    public string Id_Interstitial = string.Empty;
    [NonSerialized]
    public string Id_Reward = string.Empty;

    InterstitialAd interstitial = null;
    BannerView bannerView = null;
    RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Kept from the last ShowRewardVideo call because the close and result callbacks fire later
    /// and need it to decide whether to reload.
    /// </summary>
    bool isAutoLoadRewardAfterClose;

    
    public static AdCtrl Instance
    { get; private set; }
    public bool bannerShowing
    { get; private set; }
    
    const string KeyLastShowInterstitialTimeTicks = "AdCtrl_KeyLastShowInterstitialTimeTicks";
    void Awake()
    {
        // Set in Awake so other components can reach it from their Start.
        Instance = this;        
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }
    void OnEnable()
    {
        // EventCtrl.Instance must already exist when this component is enabled, since OnEnable
        // runs right after this Awake.
        EventCtrl.Instance.AddListener("PurchaseFinish", OnPurchaseFinish);
    }
    void OnDisable()
    {
        EventCtrl.Instance.RemoveListener("PurchaseFinish", OnPurchaseFinish);
    }
    void OnPurchaseFinish(object sender, object data)
    {
        Purchaser.PurchaseFinishEventData purchaseFinishEventData = (Purchaser.PurchaseFinishEventData)data;
        if (purchaseFinishEventData.success)
        {
            HideBanner();
        }
    }

    void Init()
    {
        MobileAds.SetiOSAppPauseOnBackground(true);        

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(App_Id);

        // With the remove-ads purchase, bannerView and interstitial stay null, which ShowBanner,
        // HideBanner and IsInterstitialLoaded treat as nothing to show.
        if (!Purchaser.Instance.IsBoughtRemoveAds())
        {
            LoadBanner();
            LoadInterstitial();
        }
        
        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // AdMob reward and close events feed the same flow that Options_ResultCallback uses for
        // Unity Ads.
        this.rewardBasedVideo.OnAdRewarded += HandleVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += HandleRewardVideoClosed;
    }
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }


    #region Banner
    //-------------------------------------------------
    // Banner
    void LoadBanner()
    {
        //create bannerView
        if (this.bannerView != null)
        {
            // The earlier view is destroyed so that only one native banner exists at a time.
            this.bannerView.Destroy();
        }
        this.bannerView = new BannerView(Id_Banner, AdSize.SmartBanner, AdPosition.Bottom);

        // Load a banner ad.
        this.bannerView.LoadAd(this.CreateAdRequest());
    }

    public void ShowBanner()
    {
        if (bannerView == null)
        {
            return;
        }
        if (Purchaser.Instance.IsBoughtRemoveAds())
        {
            return;
        }
        bannerView.Show();

        // bannerShowing only tracks Show and Hide calls made here, not whether the ad has finished
        // loading.
        bannerShowing = true;
    }

    /// <summary>
    /// Hides the banner.
    /// </summary>
    public void HideBanner()
    {
        if (bannerView == null)
        {
            return;
        }
        bannerView.Hide();

        bannerShowing = false;
    }
    
    #endregion

    #region interstitial
    //-------------------------------------------------
    // Interstitial
    public bool IsInterstitialLoaded()
    {
        // The null check comes first because interstitial stays null until LoadInterstitial has
        // run.
        return interstitial != null && interstitial.IsLoaded();
    }

    public void ShowInterstitial()
    {
        if (Purchaser.Instance.IsBoughtRemoveAds())
        {
            return;
        }
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public double GetTimeFromLastShowInterstitial()
    {
        long lastShowInterstitialTime = 0;
        // If the key is missing or the value cannot be parsed, the time stays 0, so the result is
        // the number of seconds since year 1.
        long.TryParse(PlayerPrefs.GetString(KeyLastShowInterstitialTimeTicks, "0"), out lastShowInterstitialTime);
        long passTicks = System.DateTime.Now.Ticks - lastShowInterstitialTime;
        // One tick is 100 ns, so a stored value 300,000,000 ticks behind DateTime.Now gives 30
        // seconds.
        return new TimeSpan(passTicks).TotalSeconds;
    }

    public void ShowInterstitialDelay(float delayTime)
    {
        // The remove-ads and loaded checks run only when ShowInterstitial executes, not when the
        // delay is scheduled.
        ActionUtil.RunAction(this, delayTime, () => {
            ShowInterstitial();
        });
    }

    public void LoadInterstitial()
    {
        if (Purchaser.Instance.IsBoughtRemoveAds())
        {
            return;
        }
        if (interstitial != null)
        {
            // The previous ad is released before a fresh one is requested, and the close handler
            // is attached to each new instance.
            interstitial.Destroy();
        }
        this.interstitial = new InterstitialAd(this.Id_Interstitial);
        this.interstitial.OnAdClosed += this.HandleOnInterstitialAdClosed;
        this.interstitial.LoadAd(this.CreateAdRequest());
    }

    void HandleOnInterstitialAdClosed(object sender, EventArgs args)
    {
        // Reloading right after the close keeps an interstitial ready for the next
        // ShowInterstitial.
        LoadInterstitial();

        PlayerPrefs.SetString(KeyLastShowInterstitialTimeTicks, System.DateTime.Now.Ticks.ToString());

        EventCtrl.Instance.TriggerEvent("InterstitialAdClosed", null, null);
    }
    #endregion
    #region rewarded
    //-------------------------------------------------
    // Reward based video ad.
    /// <summary>
    /// Start loading reward ad.
    /// </summary>
    public void LoadRewarded()
    {        
        this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), Id_Reward);
        Debug.Log("load Admob Reward");
    }

    public bool IsRewardedVideoAvaiable()
    {
        // Either source being ready counts. Unity Ads is checked first here, while ShowRewardVideo
        // tries AdMob first.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            return true;
        }
        else if (rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        return false;
    }

    public void ShowRewardVideo(bool _isAutoLoadRewardAfterClose)
    {
        isAutoLoadRewardAfterClose = _isAutoLoadRewardAfterClose;
        // AdMob is used when loaded. Otherwise the Unity Ads "rewardedVideo" placement is shown
        // with a result callback.
        if (rewardBasedVideo.IsLoaded())
        {            
            this.rewardBasedVideo.Show();
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = Options_ResultCallback };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    void Options_ResultCallback(ShowResult obj)
    {
        // Only a finished view grants the reward. Skipped or failed results still reach the reload
        // check below.
        if (obj == ShowResult.Finished)
        {
            EventCtrl.Instance.TriggerEvent("VideoAdsRewarded", null, null);
        }

        if (isAutoLoadRewardAfterClose)
        {
            LoadRewarded();
        }
    }

    void HandleVideoRewarded(object sender, Reward args)
    {
        // Raises the same event as the Unity Ads path, so listeners need not know which network
        // paid out.
        EventCtrl.Instance.TriggerEvent("VideoAdsRewarded", null, null);        
    }

    void HandleRewardVideoClosed(object sender, EventArgs e)
    {
        if (isAutoLoadRewardAfterClose)
        {
            LoadRewarded();
        }
    }
    #endregion


}
