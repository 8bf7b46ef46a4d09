/*
 * Wraps Xamarin.Essentials lookups for the last known location, a fresh location, and the
 * locations matching an address.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Common.Contracts
{
    public interface IEssentialsGeoLocationService
    {
        Task<Xamarin.Essentials.Location> GetLastKnownLocation();
        Task<Xamarin.Essentials.Location> GetLocation();
        Task<IEnumerable<Xamarin.Essentials.Location>> GetLocationFromAddress(string address);
    }
}
