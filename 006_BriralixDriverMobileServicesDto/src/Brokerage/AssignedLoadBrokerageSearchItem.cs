/*
 * Carries one assigned brokerage load as a search returns it, with plain settable properties and
 * no logic.
 */
using System;

namespace Briralix.DriverMobile.Services.Dto.Brokerage
{
    /// <summary>
    /// One assigned brokerage load as a search lists it: the order, its schedule and its two ends.
    /// </summary>
    public class AssignedLoadBrokerageSearchItem
    {
        public string LoadIdentifier { get; set; }
        public string OrderNumber { get; set; }
        public string OrderStatus { get; set; }
        public string PayStatus { get; set; }
        public string EquipmentTypeName { get; set; }
        public string MoveType { get; set; }
        /// <summary>
        /// Pickup and delivery each form a window of early and late times; as non-nullable DateTime
        /// values, any left unset stay DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ScheduledPickupEarlyTimeUtc { get; set; }
        public DateTime ScheduledPickupLateTimeUtc { get; set; }
        public DateTime ScheduledDeliveryEarlyTimeUtc { get; set; }
        public DateTime ScheduledDeliveryLateTimeUtc { get; set; }
        /// <summary>
        /// Each end of the load is given as address, city, state and postal code, all as strings.
        /// </summary>
        public string OriginAddress { get; set; }
        public string OriginCity { get; set; }
        public string OriginState { get; set; }
        public string OriginPostalCode { get; set; }
        public string DestinationAddress { get; set; }
        public string DestinationCity { get; set; }
        public string DestinationState { get; set; }
        public string DestinationPostalCode { get; set; }
    }
}
