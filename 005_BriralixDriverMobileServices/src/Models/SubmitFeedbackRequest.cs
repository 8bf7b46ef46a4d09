/*
 * Carries a support feedback message with carrier and contact details, device and app versions,
 * and further MC number, plate, order and resolution strings.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class SubmitFeedbackRequest
    {
        public string CarrierName { get; set; }
        public string EmailId { get; set; }
        public string PhoneNumber { get; set; }
        public string Comments { get; set; }
        public string SupportType { get; set; }
        public string CarrierRep { get; set; }
        /// <summary>
        /// The only flag here, and it defaults to false.
        /// </summary>
        public bool IsEurope { get; set; }
        public string DeviceOSVersion { get; set; }
        public string DeviceModel { get; set; }
        public string AppVersion { get; set; }
        public string MCNumber { get; set; }
        public string TruckPlateNumber { get; set; }
        public string Resolution { get; set; }
        public string OrderNumber { get; set; }

    }
}
