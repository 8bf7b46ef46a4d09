/*
 * Describes one session event sent from the app. It holds device, user and partner details, GPS
 * and push status flags, and a layer, page, sub-page, action and event name locating the event.
 * EventIdentifiers carries the event's context, from order and load ids to outbound and inbound
 * legs of a round trip. Alf nests the filter choices in use, and PickupDate and DeliveryDate hold
 * min and max bounds. Members an event does not use stay null, false or 0, so one shape serves
 * many event kinds.
 */
using System;
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public class SessionRequest
    {
        public string deviceName { get; set; }
        public string sessionId { get; set; }
        public string userName { get; set; }
        public string partnerIdentifier { get; set; }
        public string partnerName { get; set; }
        public string phoneNumber { get; set; }
        public string language { get; set; }
        /// <summary>
        /// Plain bools, so an unreported status reads false.
        /// </summary>
        public bool gpsStatus { get; set; }
        public bool pushNotificationStatus { get; set; }

        public string layer { get; set; }
        public string page { get; set; }
        public string subPage { get; set; }
        public string action { get; set; }
        public string eventName { get; set; }
        public string versionNumber { get; set; }
        public string truckPlateNumber { get; set; }
        /// <summary>
        /// Null when the event has no extra context.
        /// </summary>
        public EventIdentifiers eventIdentifiers { get; set; }

    }

    public class EventIdentifiers 
    {
        /// <summary>
        /// Null unless the event includes filter choices.
        /// </summary>
        public Alf alf { get; set; }
        public string orderNumber { get; set; }
        public string loadIdentifier { get; set; }
        public bool isRewardRedeemed { get; set; }
        public string priceSourceCode { get; set; }
        public string filtersApplied { get; set; }
        public string EmailId { get; set; }
        public string transactionFlag { get; set; }
        /// <summary>
        /// Two independent dispatch flags; nothing here relates them.
        /// </summary>
        public bool isUpdateDispatchMandatory { get; set; }

        public bool isDispatchInfoIncomplete { get; set; }
        public string WtpEntityId { get; set; }
        public string HomeLocationName { get; set; }
        public string SavedSearchName { get; set; }
        public bool isSROfferApproval { get; set; }
        public bool IsFromReloads { get; set; }
        public bool IsRoundTrip { get; set; }
        public string RoundTripId { get; set; }
        public string RoundTripRating { get; set; }
        public string RoundTripRatingComment { get; set; }
        public bool IsRecommended { get; set; }
        /// <summary>
        /// An int, defaulting to 0 when no recommendation applies.
        /// </summary>
        public int RecommendationType { get; set; }
        /// <summary>
        /// A second order number, alongside orderNumber, for events that involve two orders.
        /// </summary>
        public string secondOrderNumber { get; set; }
        public string RoundTripFailureMessage { get; set; }
        public string RoundTripEquipment { get; set; }
        /// <summary>
        /// Outbound and inbound leg values are all strings, so distances and date-times arrive
        /// preformatted.
        /// </summary>
        public string OutboundOrigin { get; set; }
        public string OutboundDestination { get; set; }
        public string OutboundDistance { get; set; }
        public string OutboundPickupDatetime { get; set; }
        public string OutboundDeliveryDatetime { get; set; }
        public string InboundOrigin { get; set; }
        public string InboundDestination { get; set; }
        public string InboundDistance { get; set; }
        public string InboundPickupDatetime { get; set; }
        public string InboundDeliveryDatetime { get; set; }
        public string DeadheadBtwOutboundInbound { get; set; }
        public string TrailerPlateNumber { get; set; }

    }
    /// <summary>
    /// Filter choices in list and string form. Numeric limits such as weight and radii are strings
    /// here, unlike the numeric types in LoadSavedSearchFilter.
    /// </summary>
    public class Alf {

        public PickupDate pickupDate { get; set; }
        public DeliveryDate deliveryDate { get; set; }
        /// <summary>
        /// Reuses the PickupDate shape for the return leg.
        /// </summary>
        public PickupDate returnPickupDate { get; set; }
        public List<string> laneSearchOrigin { get; set; }
        public List<string> laneSearchDestination { get; set; }

        public List<string> status { get; set; }

        public List<string> equipmentCategory { get; set; }
        public List<string> additionalStops { get; set; }
        public List<string> availableDays { get; set; }

        public List<string> orderCommodity { get; set; }
        public bool isExcludeCommodity { get; set; }
        public List<string> equipmentSize { get; set; }
        public List<string> additionalAvailability { get; set; }
        public List<string> additionalRequirement { get; set; }
        public string weight { get; set; }
        public string tripLengthMin { get; set; }
        public string tripLengthMax { get; set; }
        public string pickupRadius { get; set; }
        public string deliveryRadius { get; set; }
        public string notifyHours { get; set; }
        /// <summary>
        /// A bool here, while LoadSavedSearchFilter.IsHotDeal is an int.
        /// </summary>
        public bool isHotDeal { get; set; }

    }
    
    /// <summary>
    /// The bounds are non-nullable DateTime values, so each reads DateTime.MinValue when unset.
    /// </summary>
    public class PickupDate
    {
        public DateTime min { get; set; }
        public DateTime max { get; set; }
    }

    /// <summary>
    /// Same shape as PickupDate, kept as a separate type.
    /// </summary>
    public class DeliveryDate
    {
        public DateTime min { get; set; }
        public DateTime max { get; set; }
    }
}
