namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Constants that specify gender choices.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Values are fixed explicitly, so the numbers stay the same.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
