/*
 * Points to a rate confirmation document by file id, with its name and its order and trip codes.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class RateConfirmationDocumentDetails
    {
        public string DocumentName { get; set; }
        public string FileId { get; set; }
        public string OrderCode { get; set; }

        public string TripCode { get; set; }
    }
}
