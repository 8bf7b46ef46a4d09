namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// The runtime permissions the app asks Android for.
    /// </summary>
    public static class PermissionsHelper
    {
        /// <summary>
        /// Location while in use, and from Android 10 also in the background (the third result).
        /// </summary>
        public static string[] PermissionsManually() => new[]
        {
            Android.Manifest.Permission.AccessFineLocation,
            Android.Manifest.Permission.AccessCoarseLocation,
            "android.permission.ACCESS_BACKGROUND_LOCATION"
        };
    }
}
