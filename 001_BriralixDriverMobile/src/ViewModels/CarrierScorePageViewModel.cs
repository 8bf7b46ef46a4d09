/*
 * Shows the current carrier's rating as ready-made text lines. On arrival it asks the brokerage
 * service for the rating over Range and stores it in Rating. It then announces every property as
 * changed, so each text is rebuilt from that rating. Each line is null until a rating arrives. The
 * measure lines go through Measure, which joins a translated label, the percentage and the counts.
 */
using System;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Prism.Navigation;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The carrier's score and the measures it is made of (on-time pickup and delivery, tracking,
    /// book to bounce), from the server's rating of the carrier.
    /// </summary>
    public class CarrierScorePageViewModel : BindableBase, INavigatedAware
    {
        private readonly IBrokerageService _brokerageService;

        public CarrierScorePageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _brokerageService = brokerageService;
        }

        /// <summary>The period the rating covers, as the server takes it.</summary>
        public string Range { get; set; } = "30";

        /// <summary>
        /// Set only by LoadScore, and stays null when the load fails, so every text below is then
        /// null.
        /// </summary>
        public CarrierRatingModel Rating { get; private set; }

        public string CarrierScoreText => Rating?.carrierScore?.ToString();
        /// <summary>
        /// The tier follows the translated label in upper case, so a tier of "gold" reads as the
        /// label and then GOLD.
        /// </summary>
        public string TierText => Rating == null ? null : $"{Translate("carrierTier")} {Rating.carrierTier?.ToUpper()}";
        public string OnTimePickupText => Measure("onTimePickup", Rating?.onTimePickupPercentage, Rating?.onTimePickupCount, Rating?.onTimePickupCountMissedCount);
        public string OnTimeDeliveryText => Measure("onTimeDelivery", Rating?.onTimeDeliveryPercentage, Rating?.onTimeDeliveryCount, Rating?.onTimeDeliveryMissedCount);
        public string TrackingStartedText => Measure("trackingStarted", Rating?.trackingStartedPercentage, Rating?.trackingStartedCount, Rating?.trackingStartedMissedCount);
        public string TrackingCompletedText => Measure("trackingCompleted", Rating?.trackingCompletedPercentage, Rating?.trackingCompletedCount, Rating?.trackingNotCompletedCount);
        public string BookToBounceText => Measure("bookToBounce", Rating?.bookToBouncePercentage, Rating?.bookToBounceCount, Rating?.bookToBounceMissedCount);
        public string LoadsText => Rating == null ? null : $"{Translate("assignedLoads")} {Rating.assignedLoadCount}, {Translate("completedLoads")} {Rating.completedLoadCount}";
        public string LastUpdatedText => Rating == null ? null : $"{Translate("lastUpdated")} {Rating.cubeLastUpdatedOn}";

        /// <summary>A measure's percentage with its counts; no percentage shows as "-".</summary>
        private static string Measure(string key, float? percentage, string count, string missed)
        {
            // Null only when both the count and the percentage are missing. For example, 92.5,
            // "40" and "3" give the label, then "92.5% (40 / 3", the translated word for missed
            // and a closing bracket. A missing percentage with counts puts "-" where the
            // percentage would be.
            return count == null && percentage == null ? null
                : $"{Translate(key)} {(percentage.HasValue ? percentage.Value + "%" : "-")} ({count} / {missed} {Translate("missed")})";
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                // An async void method cannot pass its failure back to its caller, so the failure
                // is caught here instead.
                await LoadScore();
            }
            catch (Exception)
            {
                // The page stays empty when the rating cannot be had.
            }
        }

        public async Task LoadScore()
        {
            // The current carrier comes from AppConfiguration, and the Range string is passed as
            // the period.
            Rating = await _brokerageService.GetCarrierRewards(AppConfiguration.CarrierCode, Range);
            // A null property name announces all properties at once, so every computed text above
            // is read again from the new Rating.
            RaisePropertyChanged(null);
        }
    }
}
