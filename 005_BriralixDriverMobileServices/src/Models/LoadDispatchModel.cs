/*
 * Carries dispatch details for one load: the tracking choice, truck and trailer identity with
 * plates, the driver, the destination and the delivery status. It holds no logic. Many value types
 * are nullable, so a caller can leave a value unset instead of sending a default. Some times
 * appear both as DateTime or DateTimeOffset properties and as separate read-only date and time
 * strings.
 */
using System;

namespace Briralix.DriverMobile.Services.Models
{
    public class LoadDispatchModel
    {
        /// <summary>
        /// Null means the choice was not stated, which is distinct from false.
        /// </summary>
        public bool? UseDriverPhoneAsTracking { get; set; }
        public string TrackingPhoneNumber { get; set; }
        public string TrackingMethodCode { get; set; }
        public bool? IsTruckEmpty { get; set; }
        public string CurrentLocation { get; set; }
        /// <summary>
        /// Has only a getter, and this class declares no constructor, so callers cannot assign it
        /// the way they assign ETAToNextStop.
        /// </summary>
        public string ETAToNextStopTime { get; }
        public string ETAToNextStopDate { get; }
        public DateTime? ETAToNextStop { get; set; }
        /// <summary>
        /// Getter only, like the ETA strings; callers set TruckEmptyDateTime instead.
        /// </summary>
        public string TruckEmptyTime { get; }
        public string TruckEmptyDate { get; }
        public DateTime? TruckEmptyDateTime { get; set; }
        public string DeliveryLocation { get; set; }
        public string DeliveryStatus { get; set; }
        /// <summary>
        /// Unlike the other times here, this one keeps a UTC offset.
        /// </summary>
        public DateTimeOffset? DeliveryDate { get; set; }
        public string DestinationPostalCode { get; set; }
        public string DestinationCountryCode { get; set; }
        public string DestinationStateCode { get; set; }
        /// <summary>
        /// Nullable, so a missing driver is null rather than 0.
        /// </summary>
        public int? DriverId { get; set; }
        public string DriverName { get; set; }
        public string TripCode { get; set; }
        public string LoadNumber { get; set; }
        public string TruckNumber { get; set; }
        public string TruckPlate { get; set; }
        public string UpdatedBy { get; set; }
        public string TruckPlateCountry { get; set; }
        public string TrailerNumber { get; set; }
        public string TrailerPlate { get; set; }
        public string TrailerPlateCountry { get; set; }
        public string TrailerPlateState { get; set; }
        public string PhoneNumber { get; set; }
        public string DestinationCity { get; set; }

        public string TruckPlateState { get; set; }

        public string SourceApplicationCode { get; set; }
    }
}
