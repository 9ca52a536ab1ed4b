/// <summary>
/// Holds event-name string constants for purchase start and finish, rewarded video and
/// interstitial-close notifications.
/// </summary>
public static class EventDefine {
    public const string PurchaseFinish = "PurchaseFinish";
    public const string PurchaseStart = "PurchaseStart";

    public const string VideoAdsRewarded = "VideoAdsRewarded";
    public const string InterstitialAdClosed = "InterstitialAdClosed";
}
