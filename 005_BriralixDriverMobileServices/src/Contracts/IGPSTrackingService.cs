using System.Threading.Tasks;
using Xamarin.Essentials;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Services.Contracts
{
    ///<summary>
    /// <c> IGPSTrackingService</c>
    ///Define the method signatures for service interface methods
    ///</summary>
    public interface IGPSTrackingService
    {
        /// <summary>
        /// <c>LogGeoPing</c> Perform a geoping for the specified load
        /// </summary>
        Task<Location> LogGeoPing(string workOrderNumber, string address = null, string latitude = null, string longitude = null, bool isFromThirdParty = false);

        /// <summary>
        /// <c>LogGeoPingIfTrackingIsEnabled</c> Perform a geoping for the specified load if auto tracking is enabled
        /// </summary>
        Task<Location> LogGeoPingIfTrackingIsEnabled(string workOrderNumber, bool isFromThirdParty = false, string comments = null);
        /// <summary>
        /// The interval is given in seconds.
        /// </summary>
        void StartGeoPingWithInterval(double intervalSeconds);

        Task<AddressCompletion> GetCurrentAddress();

        /// <summary>
        /// Both flags default to false.
        /// </summary>
        void SendGeoPingForTheActiveLoads(bool isNAonly = false, bool isFromThirdParty = false);
    }
}
