/*
 * One stop of a move. It is held in MoveDetail.services and stored inside that load's text blob
 * rather than in a table of its own. Besides address, appointment window and ids, it carries
 * per-stop pending and offline check-call values. Its getters build display strings from the
 * address parts on each read.
 */
namespace Briralix.DriverMobile.Services.Dto.Loads
{
    using System;
    using System.Collections.Generic;
    using SQLite;

    public class MoveService
    {
        public int sequence { get; set; }

        public string addressLine1 { get; set; }

        public string addressSite { get; set; }

        public string addressLine2 { get; set; }

        public string city { get; set; }

        public string state { get; set; }

        public string postalCode { get; set; }

        public string country { get; set; }

        public string latitude { get; set; }

        public string longitude { get; set; }

        public string serviceType { get; set; }

        public string appointmentWindowStart { get; set; }

        public string appointmentWindowEnd { get; set; }

        public string actualArrival { get; set; }

        public string actualDeparture { get; set; }

        public List<object> serviceNotes { get; set; }

        public string customerOrderNumber { get; set; }

        /// <summary>
        /// Joined on each read. With addressLine1 "12 Main St", addressLine2 empty, city
        /// "Springfield", state "IL" and postalCode "62701", it gives "12 Main St, Springfield, IL
        /// 62701". With addressLine2 "Suite 4", it gives "12 Main St, Suite 4, Springfield, IL
        /// 62701".
        /// </summary>
        public string CompleteAddressText
        {
            get
            {
                return this.addressLine1 + (string.IsNullOrEmpty(addressLine2) ? string.Empty : ", " + this.addressLine2) + ", " + this.city + ", " + this.state + " " + this.postalCode;
            }
        }

        public string AddressLine
        {
            get
            {
                return this.addressLine1 + (string.IsNullOrEmpty(addressLine2) ? string.Empty : ", " + this.addressLine2);
            }
        }

        public string AddressCityState
        {
            get
            {
                // A null city or state concatenates as empty, so city null and state "IL" give ",
                // IL 62701".
                return this.city + ", " + this.state + " " + this.postalCode;
            }
        }

        public string AddressCityCountry
        {
            get
            {
                // A null country becomes empty. City "Lyon", country null and postal "69001" give
                // "Lyon,  69001", with two spaces.
                return this.city + ", " + (this.country == null ? "" : this.country) + " " + this.postalCode;
            }
        }

        public string IanaTimeZone { get; set; }

        public string TimeZoneCode { get; set; }

        public System.Nullable<long> loadStopId { get; set; }

        public bool isArrivalCheckCallPending { get; set; }

        public bool isDepartureCheckCallPending { get; set; }

        public bool arrivedAtStopPendingOffline { get; set; }

        public string commentsArrivalOffline { get; set; }

        /// <summary>
        /// These offline times are non-nullable, so unset values read as DateTime.MinValue.
        /// </summary>
        public DateTime actualArrivalTimeOffline { get; set; }

        public DateTime actualDepartureTimeOffline { get; set; }

        public DateTime departedOriginETAOffline { get; set; }

        public string billOfLadingNumberOffline { get; set; }

        public int? quantityOffline { get; set; }

        public int? weightOffline { get; set; }

        public bool departedStopPendingOffline { get; set; }

        public string commentsDepartureOffline { get; set; }

        public DateTime departedDestinationETAOffline { get; set; }

        /// <summary>
        /// Lists of nullable ids, unlike the List&lt;long&gt; of stop line item ids on Freight.
        /// </summary>
        public List<long?> stopLineItemIds { get; set; }

        public List<long?> tripNoteIds { get; set; }

        public long? loadStopLineItemId { get; set; }

        public long? serviceId { get; set; }

        public int? consolidatedServiceId { get; set; }

        public string serviceCoordinateKey { get; set; }

        public int? mappingId { get; set; }

    }
}
