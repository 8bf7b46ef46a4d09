namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// Consolidated Trip Order model
    /// </summary>
    public struct ConsolidatedTripOrderCode
    {
        /// <summary>
        /// Gets the trip code.
        /// </summary>
        public string TripCode { get; set; }

        /// <summary>
        /// Gets the order code.
        /// </summary>
        public string OrderCode { get; set; }
    }
}
