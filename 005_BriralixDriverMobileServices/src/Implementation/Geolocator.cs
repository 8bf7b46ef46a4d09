/*
 * Reports whether the GPS can be queried, treating any exception from the geolocation plugin as
 * unavailable.
 */
using Plugin.Geolocator;
using Briralix.DriverMobile.Common.Contracts;
namespace Briralix.DriverMobile.Services.Implementation
{
    public class Geolocator : IGeolocatorService
    {
        public bool CanPingGPS()
        {
            try
            {
                // True only when geolocation is both supported on the device and currently
                // enabled.
                return CrossGeolocator.Current.IsGeolocationAvailable && CrossGeolocator.Current.IsGeolocationEnabled;
            }
            catch (System.Exception ex)
            {
                var message = ex.Message;
            }

            return false;
        }


    }
}
