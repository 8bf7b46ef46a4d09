/*
 * Request body carrying a user's name, phone, email and carrier id for a profile update.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class UpdateUserProfileRequest
    {
        public string firstName { get; set; }

        public string lastName { get; set; }

        public string phoneNumber { get; set; }

        public string emailId { get; set; }

        public string carrierId { get; set; }
    }
}
