using System;
using Briralix.DriverMobile.PresentationModels;

namespace Briralix.DriverMobile.Models
{
    /// <summary>
    /// The dispatch of a load to a driver, handed between My Loads, the move details and the
    /// dispatch pages under the "Dispatch Buy Now" key.
    /// </summary>
    public class DispatchDetailModel
    {
        public string PickUpTime { get; set; }
        public string OrderId { get; set; }
        public bool IsEditDispatch { get; set; }
        public bool IsAssignedToDriver { get; set; }
        public string Name { get; set; }
        public int SelectedDriverid { get; set; }
        public int SelectedDriverPartnerID { get; set; }
        public string SelectedDriverEmail { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsTruckEmpty { get; set; }
        // The round trip's second load and the recommendation of each load.
        public string SecondOrderId { get; set; }
        public string SecondPickUpTime { get; set; }
        public bool IsFirstLoadRecommended { get; set; }
        public int FirstLoadRecommendationType { get; set; }
        public bool IsSecondLoadRecommended { get; set; }
        public int SecondLoadRecommendationType { get; set; }
        public LoadSearchResultPresentationModel FirstLoad { get; set; }
        public LoadSearchResultPresentationModel SecondLoad { get; set; }
        public DateTime EmptyDate { get; set; }
        public DateTime EmptyTime { get; set; }
        public string EmptyLocation { get; set; }
    }
}
