/*
 * Places a bid on a load board load. OnNavigatedTo in the base class fills the load fields, and
 * ReadPageParameters adds the target price, the contact details and the validation flag. SubmitBid
 * checks the amount and the connection, then asks the server whether the load can still be booked.
 * It then sends the bid and, depending on the answer, returns to the board and opens the success
 * modal, returns and opens the failure pop-up, or shows an alert.
 */
using System;
using System.Globalization;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Places a bid on a load board load: the load card passes the load (BidBuyAction "Bid"), the
    /// carrier types an amount and comments, the bid goes to the server (SubmitBid) and the success
    /// pop-up shows; a load booked meanwhile gets the load board's failure pop-up.
    /// </summary>
    public class LoadBoardPlaceBidPageViewModel : LoadCardActionViewModel
    {
        public decimal Dmp { get; set; }
        /// <summary>
        /// Formatted with the invariant culture so the figure always uses a dot, for example a Dmp
        /// of 1500 shows "$1500.00" on any device language.
        /// </summary>
        public string DmpText => "$" + Dmp.ToString("0.00", CultureInfo.InvariantCulture);
        public string BriralixContactName { get; set; }
        public string BriralixContactPhone { get; set; }
        public bool IsValidationRequired { get; set; }

        string bidAmount;
        public string BidAmount
        {
            get { return bidAmount; }
            set { SetProperty(ref bidAmount, value); }
        }

        string comments;
        public string Comments
        {
            get { return comments; }
            set { SetProperty(ref comments, value); }
        }

        bool isAmountErrorVisible;
        public bool IsAmountErrorVisible
        {
            get { return isAmountErrorVisible; }
            set { SetProperty(ref isAmountErrorVisible, value); }
        }

        /// <summary>The server's answer to the last bid (null until one is sent).</summary>
        public TenderResponse Response { get; private set; }

        /// <summary>The load board is told which page it is back from (LoadSearchResultsPageViewModel reads PageName).</summary>
        static NavigationParameters BackToBoard => new NavigationParameters { { "PageName", "LoadBoardPlaceBidPage" } };

        public DelegateCommand SubmitBidCommand { get; }

        public LoadBoardPlaceBidPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService)
            : base(navigationService, brokerageService, pageDialogService, "Place_Bid_Text")
        {
            SubmitBidCommand = new DelegateCommand(async () => await SubmitBid());
        }

        /// <summary>
        /// An amount that is not a positive number shows the error under the field and sends nothing.
        /// </summary>
        public async System.Threading.Tasks.Task SubmitBid()
        {
            // Parsed in the device culture with thousands separators allowed: in en-US, "1,250.50"
            // becomes 1250.50, while "abc", "0" or "-5" show the error and send nothing.
            if (!decimal.TryParse(BidAmount, NumberStyles.Number, CultureInfo.CurrentCulture, out var amount) || amount <= 0)
            {
                IsAmountErrorVisible = true;
                return;
            }
            IsAmountErrorVisible = false;
            // The amount is checked before the connection, so a bad amount shows its field error
            // even when offline.
            if (!App.IsInternetOn())
            {
                await dialogService.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return;
            }
            // The loading page stays up across the availability check and the submit; each path
            // below hides it before any dialog or navigation.
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // A load booked since the card was shown is not bid on.
            if (!await _brokerageService.GetTripDetails(LoadId))
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                // Leaves the bid page first so that the failure pop-up opens over the load board,
                // and the board is told it is coming back from this page.
                await _navigationService.GoBackAsync(BackToBoard);
                await _navigationService.NavigateAsync("LoadBoardPopUpsPage", new NavigationParameters { { "Buynowfailure", true }, { "DisplayNumber", DisplayNumber } });
                return;
            }
            // Only the amount and the comments come from this page; the other fields come from the
            // load card's parameters and from the signed-in carrier and driver in
            // AppConfiguration.
            var request = new SubmittingBidRequest
            {
                loadId = LoadId,
                orderId = DisplayNumber,
                amount = amount,
                dmp = Dmp,
                comments = Comments,
                carrierId = AppConfiguration.CarrierCode,
                carrierName = AppConfiguration.CarrierName,
                email = AppConfiguration.User?.name,
                briralixContactEmail = BriralixContactEmail,
                salesRepName = BriralixContactName,
                driverName = AppConfiguration.DriverUsername,
                phoneNumber = AppConfiguration.DriverPhoneNumber,
                isEligible = IsEligible,
                transactionFlag = "BID",
                wtpEntityId = WtpEntityId
            };
            // Kept on the view model so the last server answer can be read after the call.
            Response = await _brokerageService.SubmitBid(request);
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            // A null answer means no usable reply, and it shows the generic server error.
            if (Response == null)
            {
                await dialogService.DisplayAlertAsync(Translate("error"), Translate("Server_Error_Description_Text") + " carriersupport@company.example", "OK");
            }
            else if (Response.ErrorType == ErrorTypes.None)
            {
                // The success modal is told that this was a bid, for which order, whether
                // validation is required and which representative's number to show.
                var parameters = new NavigationParameters
                {
                    { "BidBuyAction", "Bid" },
                    { "DisplayNumber", DisplayNumber },
                    { "IsValidationRequired", IsValidationRequired },
                    { "BRIRALIX_REP_CONTACTNUMBER", BriralixContactPhone }
                };
                await _navigationService.GoBackAsync(BackToBoard);
                await _navigationService.NavigateAsync("PlaceBidSuccessModal", parameters);
            }
            else
            {
                // Any error type other than None shows the already-placed warning and leaves the
                // page open.
                await dialogService.DisplayAlertAsync("Warning", "A bid has already been placed for this load.", "OK");
            }
        }

        protected override void ReadPageParameters(NavigationParameters parameters)
        {
            // A missing dmp becomes 0, which DmpText shows as "$0.00".
            Dmp = parameters.GetValue<decimal?>("dmp") ?? 0;
            BriralixContactName = parameters.GetValue<string>("briralixContactName");
            BriralixContactPhone = parameters.GetValue<string>("BRIRALIX_REP_CONTACTNUMBER");
            // Reads the flag only if it was passed, so its absence means false.
            IsValidationRequired = parameters.ContainsKey("IsValidationRequired") && parameters.GetValue<bool>("IsValidationRequired");
        }
    }
}
