/*
 * Carries carrier, contact, comments, support type and rep for escalating denied tracking. These
 * are the same first fields as SubmitFeedbackRequest.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class TrackingDeniedEscalationRequest
    {
        public string CarrierName { get; set; }
        public string EmailId { get; set; }
        public string PhoneNumber { get; set; }
        public string Comments { get; set; }
        public string SupportType { get; set; }
        public string CarrierRep { get; set; }
        public bool IsEurope { get; set; }
    }
}
