using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Services
{
    /// <summary>
    /// The carrier's rewards programme, as the load board reads it.
    /// </summary>
    public interface ICarrierLoyaltyService
    {
        /// <summary>
        /// The carrier's loyalty record, with whether its terms and conditions are accepted.
        /// </summary>
        Task<CarrierLoyaltyModel> GetTermsAndConditionsAcceptance(string deviceId, string carrierCode);
    }

    /// <summary>
    /// Reads the carrier's loyalty record from the brokerage server.
    /// </summary>
    public class CarrierLoyaltyService : ICarrierLoyaltyService
    {
        private readonly IBrokerageService _brokerageService;

        public CarrierLoyaltyService(IBrokerageService brokerageService)
        {
            _brokerageService = brokerageService;
        }

        public Task<CarrierLoyaltyModel> GetTermsAndConditionsAcceptance(string deviceId, string carrierCode)
        {
            return _brokerageService.CarrierLoyalty(carrierCode);
        }
    }
}
