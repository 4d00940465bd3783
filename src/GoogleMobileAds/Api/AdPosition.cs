using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Constants that specify the location of an ad within a container.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values are set explicitly; other code may depend on these numbers.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }
}
