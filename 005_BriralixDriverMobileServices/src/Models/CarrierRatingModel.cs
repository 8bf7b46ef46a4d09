/*
 * Carrier performance scorecard: percentages for on-time pickup, on-time delivery, tracking and
 * book-to-bounce, each paired with met and missed counts, plus load counts, an overall score, a
 * tier and a flag count.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class CarrierRatingModel
    {
        public string carrierName { get; set; }

        public string carrierCode { get; set; }

        /// <summary>
        /// Percentages are nullable floats, but every count except noOfFlags is a string, so counts
        /// must be parsed before any arithmetic.
        /// </summary>
        public float? onTimePickupPercentage { get; set; }

        public string onTimePickupCount { get; set; }

        public string onTimePickupCountMissedCount { get; set; }

        public float? onTimeDeliveryPercentage { get; set; }

        public string onTimeDeliveryCount { get; set; }

        public string onTimeDeliveryMissedCount { get; set; }

        public float? trackingStartedPercentage { get; set; }

        public string trackingStartedCount { get; set; }

        public string trackingStartedMissedCount { get; set; }

        public string trackingCompletedCount { get; set; }

        public float? trackingCompletedPercentage { get; set; }

        public string trackingNotCompletedCount { get; set; }

        public float? bookToBouncePercentage { get; set; }

        public string bookToBounceCount { get; set; }

        public string bookToBounceMissedCount { get; set; }

        public string deliveredOrderCount { get; set; }

        public string assignedLoadCount { get; set; }

        public string completedLoadCount { get; set; }

        public float? carrierScore { get; set; }

        /// <summary>
        /// The last-updated value is a string, not a date.
        /// </summary>
        public string cubeLastUpdatedOn { get; set; }

        public string carrierTier { get; set; }

        public int noOfFlags { get; set; }
    }
}
