using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Briralix.DriverMobile.Common.Contracts;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Wraps the Xamarin.Essentials geolocation and geocoding calls so that every failure becomes a
    /// null result and no exception reaches the caller.
    /// </summary>
    public class EssentialsGeoLocationService : IEssentialsGeoLocationService
    {

        /// <summary>
        /// get last known location
        /// </summary>
        /// <returns>last known location</returns>
        public async Task<Location> GetLastKnownLocation()
        {
            // Returns the position the platform has cached without starting a new fix. That
            // position may be old, or null if the device has never had one.
            try
            {
                return await Geolocation.GetLastKnownLocationAsync();
            }
            catch (Exception ex)
            {
                // Unable to get	location
            }

            // Null means either "no cached position" or "the call threw", for example because
            // permission was refused; the caller cannot tell which.
            return null;
        }

        public async Task<Location> GetLocation()
        {
            try
            {
                // Uses medium accuracy and a five-second timeout, so the call gives up after about
                // five seconds instead of waiting for a precise fix.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(5));
                return await Geolocation.GetLocationAsync(request);
            }
            catch (Exception ex)
            {
                // Unable to get	location
            }

            // Null covers a timeout, a refused permission, location being switched off and any
            // other exception alike.
            return null;
        }

        /// <summary>
        /// Get lat and lon using address
        /// </summary>
        /// <param name="address">address</param>
        public async Task<IEnumerable<Location>> GetLocationFromAddress(string address)
        {
            try
            {
                // A null address returns null without calling the geocoder. An empty or blank
                // string is still passed through.
                if (address == null)
                    return null;
                var locations = await Geocoding.GetLocationsAsync(address);
                if (locations != null)
                    return locations;
                else
                    return null;
            }
            catch (Exception ex)
            {
                // Handle exception that may have occurred in geocoding.
            }
            // Every failure yields null rather than an empty sequence, so callers must check for
            // null before enumerating.
            return null;
        }
    }
}
