namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies what type of native ad to load for publishers
    /// that have multiple ad template formats.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Only member, so it has value 0.
        /// </summary>
        CustomTemplate
    }
}
