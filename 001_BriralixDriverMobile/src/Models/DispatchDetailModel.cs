using System;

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
        public string SelectedDriverid { get; set; }
        public DateTime EmptyDate { get; set; }
        public DateTime EmptyTime { get; set; }
        public string EmptyLocation { get; set; }
    }
}
