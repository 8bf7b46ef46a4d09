using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Contracts;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// Whether a position can be taken now.
    /// </summary>
    public static class GetLocation
    {
        /// <summary>
        /// True when the device's location services are on.
        /// </summary>
        public static async Task<bool> GetReadinessToObtainLocation()
        {
            return !await CommonUtilities.IsGpsTrackingDisabled();
        }
    }
}
