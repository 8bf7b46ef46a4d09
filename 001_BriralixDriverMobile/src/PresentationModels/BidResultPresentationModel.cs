/*
 * Wraps one bid so the list can bind to it. Every display property is computed again from Bid on
 * each read and is formatted with the invariant culture. HasCounterOffer controls both the status
 * colour and whether the accept and reject buttons are visible. Each of the two commands navigates
 * to the confirmation page with the parameters that Answer builds when the button is pressed, and
 * the only difference between them is the answer text.
 */
using System.Globalization;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// One of the carrier's bids as CounterOfferPage's list shows it: the load, the bid, its status
    /// and, for an open counter offer, the accept and reject buttons (CounterOfferConfirmationPage).
    /// </summary>
    public class BidResultPresentationModel
    {
        public BidResult Bid { get; }

        public string BidStatusValue => Bid.status;
        /// <summary>
        /// Blue marks an open counter offer and grey marks every other status.
        /// </summary>
        public Color BidStatusColor => HasCounterOffer ? Color.FromHex("#0091EA") : Color.FromHex("#9E9E9E");
        public Color BidStatusTextColor => Color.FromHex("#333333");
        public string BidIndicator => "bid.png";
        public string OrderNumberText => $"{BindableBase.Translate("Order_Number_Small_Text")}: ";
        public string DisplayNumber => Bid.orderCode;
        public string PickupLocationText => $"{Bid.originCity}, {Bid.originStateCode}";
        public string DeliveryLocationText => $"{Bid.destinationCity}, {Bid.destinationStateCode}";
        /// <summary>
        /// Null when the bid has no pickup time. Otherwise it uses invariant English month
        /// abbreviations and a 24-hour clock, whatever the device language.
        /// </summary>
        public string PickUpTimeWindow => Bid.pickUpDateTime?.ToString("MMM dd HH:mm", CultureInfo.InvariantCulture);
        public string AppointmentPickupText => string.Empty;
        /// <summary>
        /// Only the OPENCO status counts as a counter offer the carrier can still answer.
        /// </summary>
        public bool HasCounterOffer => Bid.responseStatusId == (int)BidStatus.OPENCO;
        /// <summary>
        /// A missing counter offer shows as "$0.00". The "0.00" format has no thousands separator,
        /// so 1234.5 becomes "$1234.50".
        /// </summary>
        public string CounterOfferAmount => "$" + (Bid.counterOfferTransactionAmount ?? 0).ToString("0.00", CultureInfo.InvariantCulture);
        public string BidPlaced => "$" + Bid.offerTransactionAmount.ToString("0.00", CultureInfo.InvariantCulture);
        /// <summary>
        /// The buy price row appears only for a positive price.
        /// </summary>
        public bool IsPriceLayoutVisible => Bid.buyPrice > 0;
        public string BuyPrice => "$" + Bid.buyPrice.ToString("0.00", CultureInfo.InvariantCulture);
        public bool ISAcceptRejectButtonVisible => HasCounterOffer;
        public string AcceptText => "Accept";
        public string RejectText => "Reject";
        public bool BookNowVisible => false;

        public DelegateCommand CounterOfferAcceptCommand { get; }
        public DelegateCommand CounterOfferRejectCommand { get; }

        public BidResultPresentationModel(BidResult bid, INavigationService navigationService)
        {
            Bid = bid;
            // Answer runs inside the lambda, so the parameters come from Bid as it stands at the
            // moment of the press, not when the row was created.
            CounterOfferAcceptCommand = new DelegateCommand(async () => await navigationService.NavigateAsync("CounterOfferConfirmationPage", Answer("Accepted")));
            CounterOfferRejectCommand = new DelegateCommand(async () => await navigationService.NavigateAsync("CounterOfferConfirmationPage", Answer("Rejected")));
        }

        /// <summary>The keys CounterOfferConfirmationPageViewModel reads.</summary>
        public NavigationParameters Answer(string acceptOrReject)
        {
            // Nullable values are given defaults before sending: a missing counter offer becomes 0
            // and a missing manual-acceptance flag becomes false. The pickup month and day entries
            // are null when the bid has no pickup time.
            return new NavigationParameters
            {
                { "AcceptOrReject", acceptOrReject },
                { "CounterOfferAmount", Bid.counterOfferTransactionAmount ?? 0 },
                { "BuyPrice", Bid.buyPrice },
                { "BidPlaced", Bid.offerTransactionAmount },
                { "PickupLocationText", PickupLocationText },
                { "DeliveryLocationText", DeliveryLocationText },
                { "PickupDateMonthText", Bid.pickUpDateTime?.ToString("MMM", CultureInfo.InvariantCulture) },
                { "PickupDateDayText", Bid.pickUpDateTime?.ToString("dd", CultureInfo.InvariantCulture) },
                { "EquipmentValue", Bid.equipmentType },
                { "orderid", Bid.orderCode },
                { "tripcode", Bid.tripCode },
                { "loadrequirements", string.Empty },
                { "briralixContactEmail", Bid.BriralixContactEmail },
                { "briralixContactName", Bid.BriralixContactName },
                { "TripID", Bid.tripId },
                { "PRICESOURCECODE", Bid.PriceSourceCode },
                { "WtpEntityId", Bid.WtpEntityId },
                { "BidManulallyAcceptedBySR", Bid.IsManuallyAccepted ?? false }
            };
        }
    }
}
