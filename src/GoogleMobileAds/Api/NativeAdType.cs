namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This is the only member, and its value 0 is also the enum default.
    /// </summary>
    public enum NativeAdType
    {
        // Custom Native Template
        CustomTemplate = 0
    }
}
