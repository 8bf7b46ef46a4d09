/*
 * Request body for assigning a trip to a driver. It carries the trip, order and carrier codes, the
 * driver's contact details, truck and trailer plates, ETA and empty-truck details, and tracking
 * and notification settings. It holds data only and checks none of its values.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class AssignMoveToDriverRequest
    {
        public string tripCode { set; get; }
        public string carrierProNumber { set; get; }
        public string driverPhoneNumber { set; get; }
        public string driverName { set; get; }

        /// <summary>
        /// Truck and Trailer are nested types with the same four fields. The request holds one of
        /// each through its truck and trailer properties, which stay null until set.
        /// </summary>
        public class Truck
        {
            public string number { get; set; }
            public string plateNumber { get; set; }
            public string plateState { get; set; }

            public string plateCountry { get; set; }
        }

        public class Trailer
        {
            public string number { get; set; }
            public string plateNumber { get; set; }
            public string plateState { get; set; }
            public string plateCountry { get; set; }
        }

        public string truckLicenseCountry { get; set; }
        public string trailerLicenseCountry { get; set; }

        public string respondedBy { get; set; }
        public string carrierCode { get; set; }
        public string tripId { get; set; }
        public string orderCode { get; set; }
        /// <summary>
        /// These bools and ints default to false and 0 when unset, so an unset value looks the same
        /// as an explicit false or zero.
        /// </summary>
        public bool isTracking { get; set; }

        public string emailRecipients { get; set; }
        public string emailSubject { get; set; }
        public int frequency { get; set; }
        public int driverId { get; set; }
        public int driverPartnerId { get; set; }

        public bool isNewDriverPhoneNumber { get; set; }
        public string newDriverPhoneNumberFieldCode { get; set; }
        public string notifyMail { get; set; }
        /// <summary>
        /// Mobile numbers to notify go in an array, while notifyMail is a single string.
        /// </summary>
        public string[] notifyMobileNumbers { get; set; }

        public string origin { get; set; }

        public string destination { get; set; }
        /// <summary>
        /// Dates and times are plain strings split into date and time parts, so their format is set
        /// by the caller, not by this type.
        /// </summary>
        public string loadDate { get; set; }
        public Truck truck { get; set; }
        public Trailer trailer { get; set; }
        public string etaToNextStopDate { get; set; }
        public string etaToNextStopTime { get; set; }
        public string truckCurrentLocation { get; set; }
        public string deliveryLocation { get; set; }
        public string truckEmptyDate { get; set; }
        public string truckEmptyTime { get; set; }

        /// <summary>
        /// IsTruckEmpty is nullable, so null can leave the state unstated, unlike the other bools.
        /// </summary>
        public bool? IsTruckEmpty { get; set; }
        public bool shouldSendPushNotification { get; set; }
    }
}
