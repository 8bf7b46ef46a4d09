using System;
using System.Globalization;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// A load's details as the load pages show them; here the delivery end that the reload search
    /// (QueryParametersHepler) starts from, and the pickup and dispatch threshold the round-trip
    /// summary reads.
    /// </summary>
    public partial class LoadDetailsPresentationModel
    {
        public string deliveryWindowStart { get; set; }
        public string deliveryWindowEnd { get; set; }
        public string deliveryCity { get; set; }
        public string deliveryState { get; set; }
        public double? deliveryLatitude { get; set; }
        public double? deliveryLongitude { get; set; }
        public string loadIdentifier { get; set; }
        public string pickupWindowStart { get; set; }
        public string pickupWindowEnd { get; set; }
        public int? thresholdTime { get; set; }

        public LoadDetailsPresentationModel()
        {
        }

        public LoadDetailsPresentationModel(LoadSearchResult load, ICredentialsService credentialsService)
        {
            loadIdentifier = load.loadIdentifier;
            pickupWindowStart = load.pickupWindowStart;
            pickupWindowEnd = load.pickupWindowEnd;
            deliveryWindowStart = load.deliveryWindowStart;
            deliveryWindowEnd = load.deliveryWindowEnd;
            deliveryCity = load.deliveryCity;
            deliveryState = load.deliveryState;
            thresholdTime = load.thresholdTime;
        }

        public string PickUpTimeWindow => CommonUtilities.SetPickupDateTime(pickupWindowStart, pickupWindowEnd);

        /// <summary>
        /// True when the pickup starts within the load's dispatch threshold (hours from now), so
        /// the driver's dispatch must be given before booking.
        /// </summary>
        public bool CheckLoadIsInThresholdLimitTime()
        {
            if (thresholdTime == null || !DateTime.TryParse(pickupWindowStart, CultureInfo.InvariantCulture, DateTimeStyles.None, out var pickup))
                return false;
            return pickup - DateTime.Now <= TimeSpan.FromHours(thresholdTime.Value);
        }

        public string GetDispatchValidationText(bool isWithinThresholdTime)
        {
            return TranslateExtension.GetTranslation(isWithinThresholdTime ? "dispatchRequired" : "dispatchBusinessHours", TranslateExtension.CultureInfo);
        }
    }
}
