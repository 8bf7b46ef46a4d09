/*
 * Carries the partner identifier for a matches request.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class MyMatchesRequest
    {
        public string partnerIdentifier { get; set; }
    }
}
