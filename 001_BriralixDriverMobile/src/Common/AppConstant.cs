namespace Briralix.DriverMobile.Common
{
    /// <summary>
    /// Names of the messages the pages send each other and of the navigation keys they share.
    /// </summary>
    public static class AppConstant
    {
        /// <summary>
        /// The map of a page was tapped; the message may carry the map's snapshot.
        /// </summary>
        public const string MapClickedMsg = "MapClickedMsg";

        /// <summary>
        /// The user moved or zoomed a map by hand.
        /// </summary>
        public const string UserChangedLocationMsg = "UserChangedLocationMsg";

        /// <summary>
        /// A page's layout has to be measured again.
        /// </summary>
        public const string UpdateLayoutMsg = "UpdateLayoutMsg";

        /// <summary>
        /// The device's location was switched on or off; the message carries whether it is on.
        /// </summary>
        public const string LocationStatusMsg = "LocationStatusMsg";

        /// <summary>
        /// Navigation key of the photo the camera took.
        /// </summary>
        public const string CameraCapturingMsg = "CameraCapturingMsg";

        /// <summary>
        /// Navigation key telling that the photo comes from the photo history.
        /// </summary>
        public const string FromPhotoHistory = "FromPhotoHistory";

        /// <summary>
        /// Navigation key telling that several proofs of delivery are taken.
        /// </summary>
        public const string MultiPoD = "MultiPoD";

        /// <summary>
        /// The section of a hold taken at a mile marker.
        /// </summary>
        public const string HoldAtMileMarker = "HoldAtMileMarker";
    }
}
