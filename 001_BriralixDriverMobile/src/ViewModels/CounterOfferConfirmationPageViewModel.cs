/*
 * Drives a modal that confirms acceptance or rejection of a counteroffer, then submits that
 * choice. OnNavigatingTo copies the load details from the navigation parameters and calls
 * SetCounterOfferDetails to choose the icon, title and colour. OnNavigatedTo then reads the flag
 * for manual approval by the sales rep. The confirm command checks connectivity, fetches trip
 * details, fills in any missing driver profile data, builds and submits a SubmittingBidRequest,
 * and runs follow-up work depending on the response. It closes the modal on every outcome except a
 * trip-details failure. The request is built entirely from fields set during navigation, so those
 * parameters must arrive before confirm is used.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;
namespace Briralix.DriverMobile.ViewModels
{
    public class CounterOfferConfirmationPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {

        /// <summary>
        /// These two colours are assigned to OfferTextColor by SetCounterOfferDetails. The white
        /// default applies until that method runs.
        /// </summary>
        const string ACCEPT_TEXT_COLOR = "#66bb6a";
        const string REJECT_TEXT_COLOR = "#b10000";

        public INavigationService _navigationService;

        public IBrokerageService _brokerageService;
        private ICredentialsService _credentialsService;
        public string IsAcceptOrReject { get; set; }

        public string AcceptOrRejectIcon { get; set; }
        public bool AcceptConfirmationMessage { get; set; }
        public string TitleText { get; set; }
        public string CounterOfferAmount { get; set; }
        public string BuyPrice { get; set; }
        public string BidPlaced { get; set; }
        public string PickupLocationText { get; set; }
        public string DeliveryLocationText { get; set; }
        public string PickupDateMonthText { get; set; }
        public string EquipmentValue { get; set; }
        public string PickupDateDayText { get; set; }
        public string Orderid { get; set; }
        public string tripCode { get; set; }
        public string TripId { get; set; }
        public string LoadRequirements { get; set; }
        /// <summary>
        /// Holds the raw counteroffer value from the "CounterOfferAmount" parameter. It feeds both
        /// the "$" display string and the request amount, which is converted with the invariant
        /// culture.
        /// </summary>
        public double counterOfferTransactionAmount { get; set; }
        public string LoadRequirementsText { get { return "LOAD REQUIREMENTS"; } }
        public string BriralixContactEmail { get; set; }
        public string BriralixContactName { get; set; }
        /// <summary>
        /// BuyPrice already holds the two-decimal string made in OnNavigatingTo, so this getter
        /// only prefixes "$". Because the getter is computed, OnNavigatingTo raises its
        /// notification explicitly.
        /// </summary>
        public string BuyPriceValue { get { return "$" + BuyPrice; } }
        public string BidPlacedValue { get { return "$" + BidPlaced; } }
        public string OfferTextColor { get; set; } = "#ffffff";

        public ICommand CounterOfferCancelCommand { get; set; }
        public ICommand CounterOfferConfirmCommand { get; set; }
        public string ConfirmIcon { get; set; } = "confirm_large";
        public string CancelIcon { get; set; } = "cancel_large";
        public string PriceSourceCode { get; set; }
        public string WtpEntityId { get; set; }
        #region CommonText
        /// <summary>
        /// Looks up the key in the resources for TranslateExtension.CultureInfo. The translated
        /// label properties below all go through this method, and some of them upper-case the
        /// result.
        /// </summary>
        public static string Translate(string key)
        {
            return key.GetTranslation(TranslateExtension.CultureInfo);
        }
        public string OrderNumberText { get { return $"{Translate("Order_Number_Small_Text")}: "; } }
        public string PickupText { get { return Translate("Dashboard_Pickup"); } }
        public string EquipmentText { get { return Translate("Account_Equipment_Text").ToUpper(); } }
        public string CancelText { get { return Translate("btnCancel").ToUpper(); } }
        public string ConfirmText { get { return Translate("Confirm_Text").ToUpper(); } }
        public string SelectToSendConfirmationEmailText { get { return Translate("Select_To_Send_Confirmation_Email_Text").ToUpper(); } }
        public string PriceText { get { return "Price:"; } }
        public string PlacedBidText { get { return "Placed Bid:"; } }
        public string CounterOfferText { get { return "COUNTER OFFER:"; } }

        public string Accept_text { get { return "Accept"; } }
        public string Reject_text { get { return "Reject"; } }
        /// <summary>
        /// Stays false unless OnNavigatedTo finds "BidManulallyAcceptedBySR". It is sent as
        /// IsManuallyAccepted and also adds a second analytics event.
        /// </summary>
        private bool isManuallyAccepted { get; set; }

        #endregion
        // =============== Constructors =============== 

        public CounterOfferConfirmationPageViewModel(INavigationService navigationService,
          IBrokerageService brokerageService, IPageDialogService pageDialogService, ICredentialsService credentialsService) : base(navigationService)
          
        {
            _brokerageService = brokerageService;
            _navigationService = navigationService;
            dialogService = pageDialogService;
            _credentialsService = credentialsService;
            CounterOfferCancelCommand = new Command(OnCancelCommand);
            CounterOfferConfirmCommand = new Command(OnConfirmCommandAsync);
            // Only culture display names exactly equal to "Spanish", "French" or "Polish" switch
            // to localised button images. Every other name keeps the default images.
            switch (TranslateExtension.CultureInfo.DisplayName)
            {
                case "Spanish":
                    ConfirmIcon = "confirm_large_es";
                    CancelIcon = "cancel_large_es";
                    break;
                case "French":
                    ConfirmIcon = "confirm_large_fr";
                    CancelIcon = "cancel_large_fr";
                    break;
                case "Polish":
                    ConfirmIcon = "confirm_large_po";
                    CancelIcon = "cancel_large_po";
                    break;
                default:
                    ConfirmIcon = "confirm_large";
                    CancelIcon = "cancel_large";
                    break;
            }
        }
        /// <summary>
        /// Only an exact, case-sensitive "Accepted" selects the accept icon, title and green
        /// colour. Any other string gets the reject styling. A null argument would throw here.
        /// </summary>
        public void SetCounterOfferDetails(string AcceptOrReject)
        {
            // The double is formatted with the current culture. For example, 1500.5 becomes
            // "$1500.5" under a culture that uses "." as the decimal separator.
            CounterOfferAmount = string.Format("${0}", counterOfferTransactionAmount);
            if (AcceptOrReject.Equals("Accepted"))
            {
                AcceptOrRejectIcon = "counteroffer_accept_icon";
                AcceptConfirmationMessage = true;
                TitleText = Accept_text;
                OfferTextColor = ACCEPT_TEXT_COLOR;
            }
            else
            {
                AcceptOrRejectIcon = "counteroffer_reject_icon";
                AcceptConfirmationMessage = false;
                TitleText = Reject_text;
                OfferTextColor = REJECT_TEXT_COLOR;
            }
            // The properties set above are plain auto-properties, so each bound value is refreshed
            // by raising its change by name.
            OnPropertyChanged("CounterOfferAmount");
            OnPropertyChanged("AcceptOrRejectIcon");
            OnPropertyChanged("AcceptConfirmationMessage");
            OnPropertyChanged("TitleText");
            OnPropertyChanged("OfferTextColor");
        }
        #region ICommands

        /// <summary>
        /// Cancels the action and closes this modal.
        /// </summary>
        public void OnCancelCommand()
        {
            // GoBackAsync is not awaited, so the method returns before the modal has closed.
            _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Submits the counter offer response and closes modal.
        /// </summary>
        public async void OnConfirmCommandAsync()
        {
            // This first connectivity check runs before the loader is shown, so the exit only
            // closes the modal and alerts.
            if (!App.IsInternetOn())
            {
                await _navigationService.GoBackAsync();
                await dialogService.DisplayAlertAsync(Translate("error"), "Sorry, we can't perform that action. Please check your network connection.", Translate("Dismiss_Text"));
                return;
            }
            // Once the loader is shown, every exit path below hides it before navigating away.
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // Connectivity is checked again after the loader appears. Each failing check closes
            // the modal first and then shows the alert.
            if (!App.IsInternetOn())
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                await _navigationService.GoBackAsync();
                await dialogService.DisplayAlertAsync(Translate("error"), "Sorry, we can't perform that action. Please check your network connection.", Translate("Dismiss_Text"));
                return;
            }
            // GetTripDetails reports success as a bool. False skips submission entirely and goes
            // to the popup page in the final else branch.
            var isGetTripDetailsSuccess = await _brokerageService.GetTripDetails(TripId);
            if (isGetTripDetailsSuccess)
            {
                // A third connectivity check, made after the trip-details call and before the
                // profile fetch and submission.
                if (!App.IsInternetOn())
                {
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    await _navigationService.GoBackAsync();
                    await dialogService.DisplayAlertAsync(Translate("error"), "Sorry, we can't perform that action. Please check your network connection.", Translate("Dismiss_Text"));
                    return;
                }
                #region Set WTP Request
                // The profile is fetched only when the cached driver name or phone is empty. Its
                // values are written back to AppConfiguration, so later confirmations skip this
                // call. The name becomes "UnAvailable" when the first or last name is null, and
                // the phone becomes empty when it is null. A null response leaves both values
                // unchanged.
                if (string.IsNullOrEmpty(AppConfiguration.DriverUsername) || string.IsNullOrEmpty(AppConfiguration.DriverPhoneNumber))
                {
                    var userProfileresponse = await _brokerageService.GetUserProfile(Common.AppConfiguration.User.name, _credentialsService.BearerToken);
                    if (userProfileresponse != null)
                    {
                        Common.AppConfiguration.UserPreference = userProfileresponse.userPreference;
                        Common.AppConfiguration.DriverUsername = userProfileresponse.userPreference.firstName != null && userProfileresponse.userPreference.lastName != null ? (userProfileresponse.userPreference.firstName + " " + userProfileresponse.userPreference.lastName) : "UnAvailable";
                        Common.AppConfiguration.DriverPhoneNumber = userProfileresponse.userPreference.phoneNumber != null ? userProfileresponse.userPreference.phoneNumber : string.Empty;
                    }
                }
                // The index reads are guarded by the count: an empty result gives two empty
                // strings, and a single part gives an empty last name. Both parts go into the
                // comments text.
                var driverName = Common.Helpers.CommonUtilities.GetFirstAndLastName(Common.AppConfiguration.DriverUsername);
                var firstName = driverName.Count > 0 ? driverName[0] : string.Empty;
                var lastName = driverName.Count > 1 ? driverName[1] : string.Empty;
                // The amount comes from the double through the invariant culture. dmp parses the
                // formatted BuyPrice with the current culture and falls back to zero when it is
                // null or empty, and decimal.Parse throws on a string that culture cannot read.
                // offerStatus carries the raw accept or reject string, while tenderStatus and
                // transactionFlag are fixed values.
                var request = new SubmittingBidRequest()
                {
                    loadId = tripCode,
                    amount = Convert.ToDecimal(counterOfferTransactionAmount, System.Globalization.CultureInfo.InvariantCulture),
                    dmp = !String.IsNullOrEmpty(BuyPrice) ? decimal.Parse(BuyPrice, System.Globalization.CultureInfo.CurrentCulture) : decimal.Zero,
                    briralixContactEmail = BriralixContactEmail,
                    comments = "Submitted via DriveBRIRALIX : " + firstName + " " + lastName + ", " + AppConfiguration.DriverPhoneNumber,
                    carrierId = AppConfiguration.CarrierCode,
                    orderId = Orderid,
                    email = Common.AppConfiguration.User.name,
                    isEligible = true,
                    carrierName = Common.AppConfiguration.CarrierName,
                    isEurope = true,
                    tenderStatus = "CounterOffer",
                    offerStatus = IsAcceptOrReject,
                    driverName = Common.AppConfiguration.DriverUsername,
                    phoneNumber = Common.AppConfiguration.DriverPhoneNumber,
                    salesRepName = BriralixContactName,
                    transactionFlag = "BID",
                    priceSourceCode = PriceSourceCode,
                    wtpEntityId = WtpEntityId,
                    IsManuallyAccepted = isManuallyAccepted
                };
                #endregion
                #region Submit WTP Call
                // The result is either null or a response object. Its ErrorType selects one of the
                // three branches below.
                var isBidAcceptedByBroker = await _brokerageService.SubmitBid(request);
                #endregion
                #region Submit WTP Response
                // A null response is treated as a server error: the loader is hidden, the modal
                // closes, and a support alert is shown.
                if (isBidAcceptedByBroker == null)
                {
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    await _navigationService.GoBackAsync();
                    await dialogService.DisplayAlertAsync(Translate("error"), Translate("Server_Error_Description_Text") + " carriersupport@company.example", "OK");
                }
                else if (isBidAcceptedByBroker.ErrorType == ErrorTypes.None)
                {
                    // The tender is looked up by the CreatedId from the response. When its status
                    // equals Expired, the analytics, rating flag and loyalty steps are skipped,
                    // but the navigation to the result page below still happens.
                    var loadStatus = await _brokerageService.GetTenderStatus(isBidAcceptedByBroker.CreatedId);
                    if ((int)TenderStatus.Expired != loadStatus)
                    {
                        #region Analytics
                        var analyticIdentifiers = new EventIdentifiers()
                        {
                            orderNumber = Orderid,
                            WtpEntityId = WtpEntityId
                        };
                        // This event is sent with the same name and action for every successful
                        // submission, whether the offer was accepted or rejected.
                        AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "Counter Offer Reject", "Reject", "Submit", null, analyticIdentifiers);
                        if (isManuallyAccepted)
                        {
                            var srApprovedEventIdentifiers = new EventIdentifiers()
                            {
                                orderNumber = Orderid,
                                isSROfferApproval = isManuallyAccepted
                            };
                            // This second event is added only when the sales rep approved the
                            // offer manually.
                            AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "SR Offer Approved", "Reject", "Submit", null, srApprovedEventIdentifiers);
                        }
                        #endregion
                        // The check is case-insensitive. An accepted offer sets the flag that asks
                        // for an experience rating.
                        if (string.Equals(IsAcceptOrReject,"Accepted",StringComparison.OrdinalIgnoreCase))
                        {
                            Common.AppConfiguration.ShowRateYourExperience = true;
                        }
                        else
                        {
                            #region Reject Redeemed Points
                            // Substring(2) drops the first two characters of tripCode; for
                            // example, "AB12345" gives "12345". This requires tripCode to be
                            // non-null and at least two characters long. The same shortened code
                            // is used for both the check and the reversal.
                            bool hasLoyaltyPointsRedeemed = await _brokerageService.CheckLoyaltyRedemption(Common.AppConfiguration.CarrierCode, tripCode.Substring(2));

                            if (hasLoyaltyPointsRedeemed)
                            {
                                //Reverse Rewards Redemption
                                await _brokerageService.ReverseLoyaltyRedemption(Common.AppConfiguration.CarrierCode, tripCode.Substring(2));
                            }

                            #endregion
                        }
                    }
                    // The order of steps is: hide the loader, close the modal, then open the
                    // result page. The "AcceptOrReject" and "orderid" parameters are the ones
                    // CounterOfferAcceptRejectConfirmationPageViewModel reads in OnNavigatedTo.
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    NavigationParameters navParams = new NavigationParameters();
                    navParams.Add("AcceptOrReject", IsAcceptOrReject);
                    navParams.Add("orderid", Orderid);
                    await _navigationService.GoBackAsync();
                    await _navigationService.NavigateAsync(PageNames.CounterOfferAcceptRejectConfirmationPage, navParams);
                }
                else
                {
                    // Any error type other than None lands here, and the warning always says that
                    // a bid already exists.
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    await _navigationService.GoBackAsync();
                    await dialogService.DisplayAlertAsync("Warning", "A bid has already been placed for this load.", "OK");
                }
                #endregion
            }
            else
            {
                // When trip details fail, the code navigates to the popup page with two failure
                // flags and does not call GoBackAsync first.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                NavigationParameters navParams = new NavigationParameters();
                navParams.Add("CounterOfferAcceptConfirmationPage", true);
                navParams.Add("Buynowfailure", true);
                await _navigationService.NavigateAsync("LoadBoardPopUpsPage", navParams);
            }
        }

        #endregion
        #region INavigatedAware implementation

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Prism calls this after OnNavigatingTo, so the manual-approval flag is read separately
        /// from the main parameter load.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("BidManulallyAcceptedBySR")) 
            {
                isManuallyAccepted = parameters.GetValue<bool>("BidManulallyAcceptedBySR"); 
            } 
        }

        /// <summary>
        /// All the load details are read only when "AcceptOrReject" is present. BuyPrice and
        /// BidPlaced are converted from double to decimal with the invariant culture and then
        /// formatted to two decimals. SetCounterOfferDetails runs before the notifications so that
        /// its own fields are set first.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("AcceptOrReject"))
            {
                IsAcceptOrReject = parameters.GetValue<string>("AcceptOrReject");
                counterOfferTransactionAmount = parameters.GetValue<double>("CounterOfferAmount");
                BuyPrice = CommonUtilities.GetFormattedAmountToTwoDecimalPlaces(Convert.ToDecimal(parameters.GetValue<double>("BuyPrice"), System.Globalization.CultureInfo.InvariantCulture));
                BidPlaced = CommonUtilities.GetFormattedAmountToTwoDecimalPlaces(Convert.ToDecimal(parameters.GetValue<double>("BidPlaced"), System.Globalization.CultureInfo.InvariantCulture));
                PickupLocationText = parameters.GetValue<string>("PickupLocationText");
                DeliveryLocationText = parameters.GetValue<string>("DeliveryLocationText");
                PickupDateMonthText = parameters.GetValue<string>("PickupDateMonthText");
                EquipmentValue = parameters.GetValue<string>("EquipmentValue");
                PickupDateDayText = parameters.GetValue<string>("PickupDateDayText");
                Orderid = parameters.GetValue<string>("orderid");
                tripCode = parameters.GetValue<string>("tripcode");
                LoadRequirements = parameters.GetValue<string>("loadrequirements");
                BriralixContactEmail= parameters.GetValue<string>("briralixContactEmail");
                BriralixContactName = parameters.GetValue<string>("briralixContactName");
                TripId = parameters.GetValue<string>("TripID");
                SetCounterOfferDetails(IsAcceptOrReject);
                OnPropertyChanged("IsAcceptOrReject");
                OnPropertyChanged("counterOfferTransactionAmount");
                OnPropertyChanged("BuyPrice");
                OnPropertyChanged("BidPlaced");
                OnPropertyChanged("PickupLocationText");
                OnPropertyChanged("DeliveryLocationText");
                OnPropertyChanged("PickupDateMonthText");
                OnPropertyChanged("EquipmentValue");
                OnPropertyChanged("PickupDateDayText");
                OnPropertyChanged("Orderid");
                // These computed getters depend on BuyPrice and BidPlaced, so their changes are
                // raised explicitly to refresh the "$" values.
                OnPropertyChanged("BuyPriceValue");
                OnPropertyChanged("BidPlacedValue");
                OnPropertyChanged("tripCode");
                OnPropertyChanged("LoadRequirements");
            }
            // The price source code and the entity id are read whether or not "AcceptOrReject" is
            // present. Each keeps its earlier value when its key is absent.
            if (parameters.ContainsKey("PRICESOURCECODE"))
            {
                PriceSourceCode = parameters.GetValue<string>("PRICESOURCECODE");
            }
            if (parameters.ContainsKey("WtpEntityId"))
            {
                WtpEntityId = parameters.GetValue<string>("WtpEntityId");
            }
        }

        #endregion

    }
}
