namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Geofence helpers of the load search results page, which imports the class statically; it
    /// uses none of them yet.
    /// </summary>
    public static class GeofencingHelper
    {
    }
}
