/*
 * Describes a driver's truck posting and its notification settings. It holds pickup and delivery
 * cities and states with radii and coordinates, a pickup window, equipment, weight and rate
 * limits, and a separate flag for each notification channel. Nullable types mark the values a
 * caller may leave out.
 */
using System;
using Briralix.DriverMobile.Services;

namespace Briralix.DriverMobile.Services.Models
{
    public class RequestLoadsModal
    {
        public string CountryCode { get; set; }
        public bool IsAvailable { get; set; }
        public string DriverUserName { get; set; }
        public string PickUpCity { get; set; }
        public string PickUpState { get; set; }
        public int? PickUpRadius { get; set; }
        public string DeliveryCity { get; set; }
        public string DeliveryState { get; set; }
        public int? DeliveryRadius { get; set; }
        /// <summary>
        /// The only non-nullable date, so it reads DateTime.MinValue when unset. PickUpEnd can stay
        /// null for an open-ended window.
        /// </summary>
        public DateTime PickUpStart { get; set; }
        public DateTime? PickUpEnd { get; set; }
        public string EquipmentCategory { get; set; }
        public double? PickupLatitude { get; set; }
        public double? PickupLongitude { get; set; }
        public double? DeliveryLatitude { get; set; }
        public double? DeliveryLongitude { get; set; }
        public int? MaxWeight { get; set; }
        public decimal? RatePerMile { get; set; }
        public bool? BlindPosting { get; set; }
        public string Notes { get; set; }
        public string CarrierId { get; set; }
        /// <summary>
        /// Held as a string, not a number, so its format is not checked here.
        /// </summary>
        public string NotificationHours { get; set; }

        public int? TruckPostingId { get; set; }
        /// <summary>
        /// Each channel is its own flag, so any combination, including none, can be set.
        /// </summary>
        public bool IsEmail { get; set; }
        public bool IsSms { get; set; }
        public bool IsPushNotification { get; set; }
        public int? TruckPostingNotificationId { get; set; }
    }
}
