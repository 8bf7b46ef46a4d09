/*
 * Carries sign-up details for an email: the contact's name, carrier, email, phone, operating
 * authority and MC number, plus sender address and subject. Every member is a string.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class SignUpEmailRequest
    {

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CarrierName { get; set; }
        public string EmailId { get; set; }
        public string PhoneNumber { get; set; }
        public string BRIRALIXUser { get; set; }
        public string OperatingAuthority { get; set; }
        public string FromEmailAddress { get; set; }
        public string Subject { get; set; }
        public string MCNumber { get; set; }
        public string FoundDriveBRIRALIX { get; set; }
    }
}
