/*
 * Request body for changing a user's preferred currency code.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class UpdateUserPreferenceRequest
    {
        public string username { get; set; }

        public string preferredCurrencyCode { get; set; }
    }
}
