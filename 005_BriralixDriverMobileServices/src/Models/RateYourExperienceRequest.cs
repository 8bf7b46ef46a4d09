/*
 * Carries a carrier name, email, subject and comments for an experience rating message.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class RateYourExperienceRequest
    {
        public string carrierName { get; set; }
        public string emailId { get; set; }
        public string subject { get; set; }
        public string comments { get; set; }
    }
}
