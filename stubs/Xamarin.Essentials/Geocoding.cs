// Stand-in for Xamarin.Essentials (device APIs): Geocoding. The phone stand-in has no address
// database and no geocoding service, so an address finds no locations (an empty list), as a
// device that cannot resolve it.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geocoding
    {
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address) =>
            Task.FromResult(Enumerable.Empty<Location>());
    }
}
