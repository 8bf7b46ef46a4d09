using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// A truck the carrier posted, as QueryParametersHepler builds it from the requested load and
    /// turns it back into a load search.
    /// </summary>
    public partial class PostedTruckPresentationModel
    {
        public RequestedLoad ReqLoad { get; set; }
        public string VehicleType { get; set; }
        public string PickupDate { get; set; }
        public string DestinationDate { get; set; }
        public string TruckId { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }
    }
}
