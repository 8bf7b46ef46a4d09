/*
 * Carries one assigned load's details as settable properties, with nested Accessorial,
 * ReferenceNumberDetail and Stop types describing the items of its three lists. The constructor
 * starts all three lists empty, so a new item can be enumerated or appended to without null
 * checks, though the public setters can still replace any list, null included. Nothing here
 * computes or validates any value.
 */
using System;
using System.Collections.Generic;
namespace Briralix.DriverMobile.Services.Dto.Brokerage
{
    public class AssignedLoadBrokerageDetailItem
    {
        public AssignedLoadBrokerageDetailItem()
        {
            Accessorials = new List<Accessorial>();
            ReferenceNumbers = new List<ReferenceNumberDetail>();
            Stops = new List<Stop>();
        }
        public class Accessorial
        {
            public string Name { get; set; }
            public decimal Amount { get; set; }
        }
        public class ReferenceNumberDetail
        {
            public string ReferenceNumberTypeName { get; set; }
            public string ReferenceNumber { get; set; }
        }
        public class Stop
        {
            /// <summary>
            /// The UTC and unsuffixed actual times are stored separately; nothing here converts one
            /// into the other or keeps them in step.
            /// </summary>
            public DateTime? ActualArrivalTimeUtc { get; set; }
            public DateTime? ActualDepartureTimeUtc { get; set; }
            /// <summary>
            /// Nothing here sorts Stops by this number, and an unset Sequence stays 0.
            /// </summary>
            public int Sequence { get; set; }
            public string StopTypeCode { get; set; }
            public string StopTypeName { get; set; }
            public decimal Latitude { get; set; }
            public decimal Longitude { get; set; }
            public string Address { get; set; }
            public string City { get; set; }
            public string StateCode { get; set; }
            public string PostalCode { get; set; }
            /// <summary>
            /// Unlike the actual times these are not nullable, so an unset schedule reads as
            /// DateTime.MinValue rather than null.
            /// </summary>
            public DateTime ScheduledArrivalEarlyTime { get; set; }
            public DateTime ScheduledArrivalLateTime { get; set; }
            public DateTime ScheduledDepartureEarlyTime { get; set; }
            public DateTime ScheduledDepartureLateTime { get; set; }
            public DateTime? ActualArrivalTime { get; set; }
            public DateTime? ActualDepartureTime { get; set; }
        }
        public string LoadIdentifier { get; set; }
        public string OrderNumber { get; set; }
        public string OrderStatus { get; set; }
        public DateTime ScheduledPickupEarlyTimeUtc { get; set; }
        public DateTime ScheduledPickupLateTimeUtc { get; set; }
        public DateTime ScheduledDeliveryEarlyTimeUtc { get; set; }
        public DateTime ScheduledDeliveryLateTimeUtc { get; set; }
        public string EquipmentType { get; set; }
        public string PayStatus { get; set; }
        public decimal Weight { get; set; }
        public string Notes { get; set; }
        public bool InsuranceRequired { get; set; }
        public string CarrierRepFirstName { get; set; }
        public string CarrierRepLastName { get; set; }
        public string CarrierRepPhoneNumber { get; set; }
        public string CarrierRepEmail { get; set; }
        /// <summary>
        /// Nullable, so null can differ from a zero amount; nothing here keeps paid and remaining
        /// consistent with each other or with Accessorials.
        /// </summary>
        public decimal? AmountPaid { get; set; }
        public decimal? AmountRemaining { get; set; }
        public List<Accessorial> Accessorials { get; set; }
        public List<ReferenceNumberDetail> ReferenceNumbers { get; set; }
        public List<Stop> Stops { get; set; }
    }
}
