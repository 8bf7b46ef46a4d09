/*
 * Has the same shape as the load request model for pickup, delivery, equipment, weight, rate and
 * posting fields. Unlike RequestLoadsModal, it adds TruckId and TotalCount and has no SMS flag.
 * Nullable types mark values that may be absent.
 */
using System;
using Briralix.DriverMobile.Services;

namespace Briralix.DriverMobile.Services.Models
{
    public class RequestedLoad
    {
        public string PickUpCity { get; set; }
        public string PickUpState { get; set; }
        public int? PickUpRadius { get; set; }
        public string DeliveryCity { get; set; }
        public string DeliveryState { get; set; }
        public int? DeliveryRadius { get; set; }
        /// <summary>
        /// Non-nullable, so it reads DateTime.MinValue when unset, while PickUpEnd may be null.
        /// </summary>
        public DateTime PickUpStart { get; set; }
        public DateTime? PickUpEnd { get; set; }
        public string EquipmentCategory { get; set; }
        public int? MaxWeight { get; set; }
        public double? PickupLatitude { get; set; }
        public double? PickupLongitude { get; set; }
        public double? DeliveryLatitude { get; set; }
        public double? DeliveryLongitude { get; set; }
        public decimal? RatePerMile { get; set; }     

        public int? TruckId { get; set; }
        public bool? BlindPosting { get; set; }
        public string Notes { get; set; }
        public string CarrierId { get; set; }
        public string NotificationHours { get; set; }
        /// <summary>
        /// A plain int on each item, defaulting to 0.
        /// </summary>
        public int TotalCount { get; set; }
        public string CountryCode { get; set; }
        public bool IsAvailable { get; set; }
        public int? TruckPostingId { get; set; }
        /// <summary>
        /// Only push and email flags are present here.
        /// </summary>
        public bool IsPushNotification { get; set; }
        public bool IsEmail { get; set; }
        public int? TruckPostingNotificationId { get; set; }
    }
}
