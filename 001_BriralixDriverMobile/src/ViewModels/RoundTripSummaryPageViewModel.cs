/*
 * Backs a page that sums up a round trip made of two loads, an outbound one and an inbound one. It
 * lets the user open either load's details, enter driver dispatch data once for both, and book the
 * pair. OnNavigatedTo reads the two loads from the navigation parameters, builds a
 * LoadDetailsPresentationModel for each, and copies their route text into flat properties for the
 * view. It also saves and restores dispatch data in Preferences, keyed by the pair of display
 * numbers. BookRoundTripCommand checks both trips, may apply rewards credits, buys the outbound
 * load, and buys the inbound load only if the outbound purchase succeeded. All commands depend on
 * FirstLoad, SecondLoad and their presentation models, which OnNavigatedTo must have filled first.
 */
using System;
using System.Diagnostics;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Services;
using System.Collections.Generic;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Briralix.DriverMobile.PresentationModels.LoadSearchResultPresentationModel;
using System.Threading.Tasks;
using System.Globalization;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Prism calls OnNavigatedTo and OnNavigatedFrom through INavigatedAware, and the base class
    /// receives the navigation service in its constructor. Most bound values are plain
    /// auto-properties, so the view sees a change only where the code calls OnPropertyChanged by
    /// name. FirstLoad, SecondLoad, DispatchRequiredMessage and IsErrorForDispatchDetailsVisible go
    /// through SetProperty and notify on their own.
    /// </summary>
    public class RoundTripSummaryPageViewModel : BindableBase, INavigatedAware
    {
        /// <summary>
        /// Every remote call in this class goes through _brokerageService, including log upload and
        /// analytics. _credentialsService is handed to each LoadDetailsPresentationModel.
        /// </summary>
        INavigationService _navigationService;
        IBrokerageService _brokerageService;
        private ICredentialsService _credentialsService;
        /// <summary>
        /// _FirstLoad holds the outbound leg and _SecondLoad the inbound leg. The view-details
        /// command marks them "OUTBOUND SELECTED" and "INBOUND SELECTED", and analytics tag them
        /// outbound and inbound.
        /// </summary>
        private LoadSearchResultPresentationModel _FirstLoad;
        private LoadSearchResultPresentationModel _SecondLoad;
        /// <summary>
        /// Set from FirstLoad.DisplayNumber in OnNavigatedTo. Its setter raises nothing, so the
        /// view is told later by an explicit OnPropertyChanged call.
        /// </summary>
        public string FirstLoadDisplayNumber { get; set; }

        public LoadDetailsPresentationModel PresentationModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Built in OnNavigatedTo from FirstLoad and SecondLoad. Their loadIdentifier, with the
        /// first two characters dropped by Substring(2), is the trip code sent for redemption,
        /// reversal and driver dispatch. For example, "AB123" becomes "123". An identifier shorter
        /// than two characters makes Substring throw.
        /// </summary>
        public LoadDetailsPresentationModel FirstPresentationModel { get; private set; }
        public LoadDetailsPresentationModel SecondPresentationModel { get; private set; }
        /// <summary>
        /// These copies of the two loads' pickup and delivery text, times and display numbers are
        /// set together in OnNavigatedTo. They are announced there one by one, because these
        /// setters raise no notification.
        /// </summary>
        public string FirstLoadOriginAddress { get; set; }
        public string FirstLoadOriginTime { get; set; }
        public string FirstLoadDestinationAddress { get; set; }
        public string FirstLoadDestinationTime { get; set; }
        public string SecondLoadDisplayNumber { get; set; }
        public string SecondLoadOriginAddress { get; set; }
        public string SecondLoadOriginTime { get; set; }
        public string SecondLoadDestinationAddress { get; set; }
        public string SecondLoadDestinationTime { get; set; }
        /// <summary>
        /// Set in OnNavigatedTo to the inverse of IsLoadWithinThresholdTime and forwarded to
        /// AddDispatchPage.
        /// </summary>
        public bool IsLoadProcessingWithinBusinessTimings { get; set; }
        /// <summary>
        /// LoyaltyCreditAmount is the amount passed to ApplyLoyaltyRedemption at booking.
        /// CheckLoyaltyRedemption resets it to 0 and then fills it from the service.
        /// TotalLoyaltyBonus holds the remaining credits as a whole number, which RedeemCommand
        /// shifts and writes into RemainingTotalCreditValueText.
        /// </summary>
        public int LoyaltyCreditAmount { get; set; }
        private int TotalLoyaltyBonus { get; set; }

        /// <summary>
        /// These labels are fixed texts, so the view binds them once with no notification needed.
        /// </summary>
        public string RedeemCheckText { get { return "Apply Rewards Bonus"; } }
        public string RemainingTotalCreditsText { get { return "Remaining total credits"; } }
        public string RemainingTotalCreditValueText { get; set; }
        public string PriceRegularText { get { return "Price"; } }
        public string RewardsCreditText { get { return "Rewards Bonus"; } }
        public string DMP { get; set; }
        public bool ShowRedemptionCredits { get; set; }
        /// <summary>
        /// Label text comes from the inherited Translate lookup, using the resource key exactly as
        /// written.
        /// </summary>
        public string ApplyCarrierRewardText { get { return Translate("wouldyoulik6818"); } }
        public bool ShowRewardsExpiry { get; set; }
        public string ExpiryAmount { get; set; }
        public string ExpiryDate { get; set; }
        public bool IsRedemptionOpted { get; set; }
        /// <summary>
        /// Starts true, and this class never assigns it. It still gates whether rewards credits are
        /// shown and whether they are applied when booking.
        /// </summary>
        public bool IsEligible { get; set; } = true;
        public string TotalPriceLabelText { get { return Translate("totalPrice132"); } }
        public decimal LoadMaxPayAmount { get; set; }
        /// <summary>
        /// Together these two image paths are the checked state. RedeemCommand,
        /// BookRoundTripCommand and CheckLoyaltyRedemption decide whether credits are chosen by
        /// comparing RewardsImageSource to CheckboxSelectedImage with exact string equality.
        /// Changing either path changes that test.
        /// </summary>
        private string CheckboxSelectedImage = "resource://Briralix.DriverMobile.Resources.checkbox_selected.svg";
        private string CheckboxUnselectedImage = "resource://Briralix.DriverMobile.Resources.checkbox_unselected.svg";
        public string RedeemCreditAmountText { get; set; } = "$";
        /// <summary>
        /// Starts true. CheckLoyaltyRedemption sets it to false only when the service reports a
        /// redemption already on this trip. While it is false, booking neither records terms
        /// acceptance nor applies credits.
        /// </summary>
        public bool IsRedemptionAlreadyApplied { get; set; } = true;
        /// <summary>
        /// Starts equal to CheckboxUnselectedImage, so the rewards box begins unticked and
        /// IsRedemptionOpted stays false until the first tap.
        /// </summary>
        public string RewardsImageSource { get; set; } = "resource://Briralix.DriverMobile.Resources.checkbox_unselected.svg";
        public string RedeemCheckTextColor { get; set; } = "#333333";
        public string DisableTextColor { get; set; } = "#9e9e9e";
        /// <summary>
        /// Computed once, when the instance is created, as the inverse of the stored terms flag. It
        /// is not recomputed when the booking flow later refreshes that flag.
        /// </summary>
        public bool IsRewardsTermsAccepted { get; set; } = !AppConfiguration.HasAcceptedTermsAndConditionsCarrierRewards;
        public string TotalPriceText { get; set; } = "$";
        /// <summary>
        /// Sent back under "CurrentSelectedTab" on back navigation. OnNavigatedTo sets it to
        /// "outbound" or "inbound" from the TO_BACK_BUTTON parameter.
        /// </summary>
        public string CurrentSelectedTab { get; set; }
        /// <summary>
        /// CheckLoyaltyRedemption compares this value with "CounterOfferPage" only when no earlier
        /// redemption exists. Any other value, such as this default, lets the credits show.
        /// </summary>
        public string FromPageNameForKeyStone { get; set; } = "Available loads";
        /// <summary>
        /// TruckStatus and DispatchDetailsText keep these defaults until an edited dispatch is
        /// loaded. Both loading steps in OnNavigatedTo then replace them.
        /// </summary>
        public string TruckStatus { get; set; } = "No empty truck available";
        public string DispatchDetailsText { get; set; } = "ADD DRIVER DISPATCH";
        /// <summary>
        /// Assigned in OnNavigatedTo from the navigation list. SetProperty raises the change for
        /// the view.
        /// </summary>
        public LoadSearchResultPresentationModel FirstLoad
        {
            get { return _FirstLoad; }
            set { SetProperty(ref _FirstLoad, value); }
        }
        public LoadSearchResultPresentationModel SecondLoad
        {
            get { return _SecondLoad; }
            set { SetProperty(ref _SecondLoad, value); }
        }


        #region Private variables
        /// <summary>
        /// Backing fields for the two properties below, whose setters notify the view through
        /// SetProperty.
        /// </summary>
        private string _DispatchRequiredMessage;
        private bool _IsErrorForDispatchDetailsVisible;
        #endregion Private variables      

        #region Public properties
        /// <summary>
        /// Text produced by FirstPresentationModel.GetDispatchValidationText for the first load's
        /// threshold result.
        /// </summary>
        public string DispatchRequiredMessage
        {
            get { return _DispatchRequiredMessage; }
            set { SetProperty(ref _DispatchRequiredMessage, value); }
        }
        /// <summary>
        /// Set to true when booking is tapped with no driver name. Set back to false when booking
        /// goes ahead or an edited dispatch is loaded.
        /// </summary>
        public bool IsErrorForDispatchDetailsVisible
        {
            get { return _IsErrorForDispatchDetailsVisible; }
            set { SetProperty(ref _IsErrorForDispatchDetailsVisible, value); }
        }

        #endregion Public properties

        /// <summary>
        /// Only stores the injected services and sets the title. No load data exists until
        /// OnNavigatedTo runs.
        /// </summary>
        public RoundTripSummaryPageViewModel(INavigationService navigationService, IBrokerageService brokerageService
            , ICredentialsService credentialsService)
          : base(navigationService)
        {
            _brokerageService = brokerageService;
            _navigationService = navigationService;
            _credentialsService = credentialsService;
            NavigationTitle = "Book Round-Trip";
        }

        /// <summary>
        /// Sets up the navigation bar through inherited members, then warns if the device network
        /// service reports no connection. The warning is only shown: the method carries on and
        /// nothing is cleared. Any exception, including a failed dependency lookup, goes to App
        /// Center Crashes with its message and stack trace, and a text copy is sent through
        /// SendLogs.
        /// </summary>
        public async Task SetupUI()
        {
            try
            {
                CheckGPSTracking();
                CheckBackButtonVisibility();
                // BackButtonVisible is set after CheckBackButtonVisibility, so it ends up true
                // whatever that call left. It is then announced by name because the setter does
                // not notify.
                BackButtonVisible = true;
                OnPropertyChanged("BackButtonVisible");
                IsLeft_BarButton_Text_Visible = false;
                Navigation_Title_FontAttributes = FontAttributes.Bold;
                Navigation_TitlteBar_FontSize = "18";
                IsNavigationBar_BottomLine_Visible = false;

                if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                {
                    // The alert is awaited, so a SetupUI call finishes only after the user
                    // dismisses it.
                    await App.Current.MainPage.DisplayAlert(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                }


            }
            catch (Exception er)
            {
                Dictionary<string, string> errors = new Dictionary<string, string> {
                                               { "Error Message", er.Message },
                                               { "Error StackTrace", er.StackTrace.ToString() },
                                               { "Page Name" , "Posted Truck Page" }
                                           };

                // Crashes.TrackError stores the exception with these properties in App Center.
                // SendLogs sends the same details through the brokerage service.
                Crashes.TrackError(er, errors);
                await _brokerageService.SendLogs("Exception for Posted Truck page : " + er.Message + " " + er.StackTrace.ToString() + "");
            }
        }
        #region Delegate Commands
        /// <summary>
        /// Every read of this property builds a new DelegateCommand. The tick state lives in
        /// RewardsImageSource, so separate instances all act on the same state.
        /// </summary>
        public DelegateCommand RedeemCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Flips between the two paths. Any value other than CheckboxSelectedImage,
                    // including the starting unticked path, flips to ticked.
                    this.RewardsImageSource = RewardsImageSource.Equals(CheckboxSelectedImage) ? CheckboxUnselectedImage : CheckboxSelectedImage;
                    OnPropertyChanged("RewardsImageSource");
                    // IsRedemptionOpted is derived from the image after the flip, so the flag and
                    // the picture cannot drift apart.
                    var isRedemptionOpted = RewardsImageSource.Equals(CheckboxSelectedImage);
                    IsRedemptionOpted = isRedemptionOpted;
                    OnPropertyChanged("IsRedemptionOpted");
                    // Each tap moves TotalLoyaltyBonus by a fixed 50, based on the new image
                    // state: ticking subtracts and unticking adds. Starting from 300, a tick shows
                    // "$300" → "$250", and a second tap goes back to "$300". The literal path here
                    // must stay identical to CheckboxSelectedImage, or the tick would add instead of
                    // subtract.
                    TotalLoyaltyBonus = RewardsImageSource.Equals("resource://Briralix.DriverMobile.Resources.checkbox_selected.svg") ? TotalLoyaltyBonus - 50 : TotalLoyaltyBonus + 50;
                    this.RemainingTotalCreditValueText = $"${TotalLoyaltyBonus}";
                    OnPropertyChanged("RemainingTotalCreditValueText");
                });
            }
        }

        /// <summary>
        /// Holds the driver dispatch for both legs. It is created by AddEditDriverDispatch,
        /// replaced by a model returned under "Dispatch Buy Now", or rebuilt from the "DispathData"
        /// preference. Its IsEditDispatch flag decides whether booking sends driver data and
        /// whether the page shows the edit state.
        /// </summary>
        public DispatchDetailModel DispatchDetailPresentationModel
        {
            get;
            set;
        }
        /// <summary>
        /// Pickup time windows of the first and second load, copied from their presentation models
        /// in OnNavigatedTo and used to seed a new dispatch model.
        /// </summary>
        public string PickupDateTime { get; set; }
        public string SecondDateTime { get; set; }
        public string DeliverDateTime { get; set; }

        /// <summary>
        /// Opens AddDispatchPage for both legs at once. On the first tap, with no dispatch model
        /// yet and both loads set, it creates a DispatchDetailModel with both order numbers, pickup
        /// windows, recommendation data and IsEditDispatch false. Later taps pass the existing
        /// model, so earlier entries come back to the dispatch page. It then logs an outbound and
        /// an inbound analytics event, labelled "Edit" or "Add" according to IsEditDispatch, and
        /// navigates.
        /// </summary>
        public DelegateCommand AddEditDriverDispatch
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    var navparams = new NavigationParameters();
                    // If either load is null, no model is created. The lines below still read
                    // FirstPresentationModel, FirstLoad and the dispatch model, so this command
                    // needs OnNavigatedTo to have set both loads.
                    if (DispatchDetailPresentationModel == null && FirstLoad != null && SecondLoad != null)
                    {
                        DispatchDetailPresentationModel = new DispatchDetailModel();
                        DispatchDetailPresentationModel.PickUpTime = PickupDateTime;
                        DispatchDetailPresentationModel.OrderId = FirstLoad.DisplayNumber;
                        DispatchDetailPresentationModel.SecondOrderId = SecondLoad.DisplayNumber;
                        DispatchDetailPresentationModel.SecondPickUpTime = SecondDateTime;
                        DispatchDetailPresentationModel.IsEditDispatch = false;
                        DispatchDetailPresentationModel.IsFirstLoadRecommended = FirstLoad.IsRecommendedType;
                        DispatchDetailPresentationModel.FirstLoadRecommendationType = FirstLoad.RecommendationType;
                        DispatchDetailPresentationModel.IsSecondLoadRecommended = SecondLoad.IsRecommendedType;
                        DispatchDetailPresentationModel.SecondLoadRecommendationType = SecondLoad.RecommendationType;
                        DispatchDetailPresentationModel.FirstLoad = FirstLoad;
                        DispatchDetailPresentationModel.SecondLoad = SecondLoad;
                    }
                    // "loadId" and "DispatchThresholdHrs" come from the first load only, so the
                    // dispatch page gets the outbound leg's identifier and threshold time.
                    navparams.Add("IsLoadProcessingWithinBusinessTimings", IsLoadProcessingWithinBusinessTimings);
                    // OnNavigatedTo looks for this same "Dispatch Buy Now" key when a dispatch
                    // model comes back, and saves the model to Preferences.
                    navparams.Add("Dispatch Buy Now", DispatchDetailPresentationModel);
                    navparams.Add("loadId", FirstPresentationModel.loadIdentifier);
                    navparams.Add("DispatchThresholdHrs", FirstLoad.thresholdTime);
                    navparams.Add("RoundTripSummaryPage", true);
                    // The outbound event is built once and reused by both branches. Only the
                    // action label and the inbound event, built from the second load's
                    // recommendation data, differ.
                    EventIdentifiers eventIdentifiersRtcOut = new EventIdentifiers()
                    {
                        IsRoundTrip = true,
                        RoundTripId = AppConfiguration.RoundTripKeyStoneSearchId,
                        IsRecommended = DispatchDetailPresentationModel.IsFirstLoadRecommended,
                        RecommendationType = DispatchDetailPresentationModel.FirstLoadRecommendationType,
                        orderNumber = FirstLoad?.displayNumber
                    };
                    if (DispatchDetailPresentationModel.IsEditDispatch)
                    {
                        AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "LoadBoard Buy Now Page", "Add Dispatch Driver", "Edit", "outbound", eventIdentifiersRtcOut);
                        EventIdentifiers eventIdentifiersRtcIn = new EventIdentifiers()
                        {
                            IsRoundTrip = true,
                            orderNumber = SecondLoad?.displayNumber,
                            RoundTripId = AppConfiguration.RoundTripKeyStoneSearchId,
                            IsRecommended = DispatchDetailPresentationModel.IsSecondLoadRecommended,
                            RecommendationType = DispatchDetailPresentationModel.SecondLoadRecommendationType

                        };
                        AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "LoadBoard Buy Now Page", "Add Dispatch Driver", "Edit", "inbound", eventIdentifiersRtcIn);
                    }
                    else
                    {
                        AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "LoadBoard Buy Now Page", "Add Dispatch Driver", "Add", "outbound", eventIdentifiersRtcOut);
                        EventIdentifiers eventIdentifiersRtcIn = new EventIdentifiers()
                        {
                            IsRoundTrip = true,
                            orderNumber = SecondLoad?.displayNumber,
                            RoundTripId = AppConfiguration.RoundTripKeyStoneSearchId,
                            IsRecommended = DispatchDetailPresentationModel.IsSecondLoadRecommended,
                            RecommendationType = DispatchDetailPresentationModel.SecondLoadRecommendationType
                        };
                        AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "LoadBoard Buy Now Page", "Add Dispatch Driver", "Add", "inbound", eventIdentifiersRtcIn);
                    }
                    // Navigation happens after both analytics events are sent, whichever branch
                    // ran.
                    await _navigationService.NavigateAsync("AddDispatchPage", navparams);
                });
            }
        }

        /// <summary>
        /// Opens LoadDetailsPage for one leg, chosen by the command parameter. Exactly "inbound"
        /// shows SecondLoad, and any other value, including null, shows FirstLoad. Before
        /// navigating, it restyles the chosen load's button as selected, with new text, a light
        /// grey background, black text and a check icon. It also logs a "View Details Click" event
        /// with that load's order number and recommendation data. Nothing happens unless both loads
        /// are set.
        /// </summary>
        public DelegateCommand<string> ViewDetailsCommad
        {
            get
            {
                return new DelegateCommand<string>(async (x) =>
                {
                    if (FirstLoad != null && SecondLoad != null)
                    {
                        EventIdentifiers eventIdentifiersRtcOut = new EventIdentifiers()
                        {
                            IsRoundTrip = true,
                            RoundTripId = AppConfiguration.RoundTripKeyStoneSearchId
                        };
                        // The comparison is case-sensitive, so "Inbound" takes the outbound
                        // branch.
                        if (x == "inbound")
                        {
                            SecondLoad.OutboundButtonText = "INBOUND SELECTED";
                            SecondLoad.OutboundBgColor = Color.FromHex("#F5F5F5");
                            SecondLoad.ButtonTextColor = Color.Black;
                            SecondLoad.OutboundIngSource = "check_icon.png";

                            // Both legs open with IsReload and IsRecommended set to false and
                            // IsRoundTrip set to true. Only the LOAD_SEARCH_RESULTS entry differs.
                            NavigationParameters ipnavParams = new NavigationParameters
                            {
                                { "IsReload", false },
                                 { "IsRecommended", false },
                                { "LOAD_SEARCH_RESULTS", SecondLoad },
                                { "IsRoundTrip", true }
                            };
                            if (SecondLoad != null)
                            {
                                eventIdentifiersRtcOut.orderNumber = SecondLoad.displayNumber;
                                eventIdentifiersRtcOut.IsRecommended = SecondLoad.IsRecommendedType;
                                eventIdentifiersRtcOut.RecommendationType = SecondLoad.RecommendationType;
                            }
                            AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "Round Trip Summary Page", "View Details Click", "Click", "inbound Details", eventIdentifiersRtcOut);
                            await _navigationService.NavigateAsync("LoadDetailsPage", ipnavParams);
                        }
                        else
                        {
                            if (FirstLoad != null)
                            {
                                eventIdentifiersRtcOut.orderNumber = FirstLoad.DisplayNumber;
                                eventIdentifiersRtcOut.IsRecommended = FirstLoad.IsRecommendedType;
                                eventIdentifiersRtcOut.RecommendationType = FirstLoad.RecommendationType;
                            }
                            // The outbound branch logs the event before restyling and the inbound
                            // branch after. Both finish before navigation.
                            AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "Round Trip Summary Page", "View Details Click", "Click", "outbound Details", eventIdentifiersRtcOut);
                            FirstLoad.OutboundButtonText = "OUTBOUND SELECTED";
                            FirstLoad.OutboundBgColor = Color.FromHex("#F5F5F5");
                            FirstLoad.ButtonTextColor = Color.Black;
                            FirstLoad.OutboundIngSource = "check_icon.png";

                            NavigationParameters opnavParams = new NavigationParameters
                            {
                                { "IsReload", false },
                                 { "IsRecommended", false },
                                { "LOAD_SEARCH_RESULTS", FirstLoad },
                                { "IsRoundTrip", true }
                            };
                            await _navigationService.NavigateAsync("LoadDetailsPage", opnavParams);
                        }
                    }

                });
            }
        }

        /// <summary>
        /// Opens the rewards terms page with "LoadBoardPlaceBidPage" as PageName.
        /// </summary>
        public DelegateCommand GoToTermsAndCndnCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    var navParam = new NavigationParameters();
                    navParam.Add("PageName", "LoadBoardPlaceBidPage");
                    await _navigationService.NavigateAsync("TermsAndConditionsCarrierRewardsPage", navParam);
                });
            }
        }

        /// <summary>
        /// Goes back with IsRoundTrip, the current tab and BACK_BUTTON. These are the same three
        /// parameters OnNavigatedTo sends when it goes back on a TO_BACK_BUTTON request.
        /// </summary>
        public DelegateCommand GoBackCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    var navParams = new NavigationParameters
                    {
                        { "IsRoundTrip", true},
                        { "CurrentSelectedTab",CurrentSelectedTab},
                        {"BACK_BUTTON",true }
                    };
                    await _navigationService.GoBackAsync(navParams);
                });
            }
        }

        /// <summary>
        /// Books the outbound load, then the inbound one. A blank DriverName stops at the dispatch
        /// error flag, and no connection stops at an alert. Otherwise the command checks both trips
        /// in parallel. When both checks pass, it may record rewards terms and apply credits, then
        /// submits the first buy. The second buy is sent only if the first one succeeded. Which
        /// step failed decides the failure popup and whether credits are reversed. The finally
        /// block hides the loading page on every path.
        /// </summary>
        public DelegateCommand BookRoundTripCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // The null-conditional Trim handles null, empty and spaces-only names the same
                    // way: "  " trims to an empty string and shows the error.
                    if (string.IsNullOrEmpty(DriverName?.Trim()))
                    {
                        IsErrorForDispatchDetailsVisible = true;
                    }
                    else
                    {
                        IsErrorForDispatchDetailsVisible = false;
                        // The connection is checked only after the name, so a missing name shows
                        // the inline error even when offline.
                        if (!App.IsInternetOn())
                        {
                            await App.Current.MainPage.DisplayAlert(Translate("error"), "Sorry, we can't perform that action. Please check your network connection.", Translate("Dismiss_Text"));
                            return;
                        }

                        // This one navParams instance is used by every LoadBoardPopUpsPage
                        // navigation below. Each path adds its own keys to it before navigating.
                        var navParams = new NavigationParameters
                        {
                            { "IsRoundTrip", true},
                            { "CurrentSelectedTab",CurrentSelectedTab},
                            {"BACK_BUTTON",true }
                        };
                        // Shown here and hidden in the finally block, which also runs when a path
                        // returns early from inside the try.
                        DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                        // Both results are declared outside the try so the catch block can tell
                        // whether credits were applied and whether the first buy returned.
                        LoyaltyRedeemResponse loyaltyRedeemResponse = null;
                        TenderResponse _firstLoadResponse = null;
                        try
                        {
                            // Both trip checks start before either is awaited. Task.WhenAll
                            // returns results in array order, so statuses[0] is the outbound trip
                            // and statuses[1] the inbound one. If either check throws, WhenAll
                            // rethrows and the catch below handles it.
                            var statustask = new Task<bool>[]
                                { _brokerageService.GetTripDetails(FirstLoad.tripId),
                                    _brokerageService.GetTripDetails(SecondLoad.tripId)
                                };
                            bool[] statuses = await Task.WhenAll(statustask);
                            if (statustask != null && statustask.Length != 0)
                            {
                                // Status pairs map to outcomes as follows. False and false opens
                                // the popup page with "OutboundInbound", false and true with
                                // "Outbound", true and false with "Inbound". True and true goes on
                                // to booking. Every popup gets FirstLoad under "DisplayNumber" and
                                // SecondLoad under "SecondLoad".
                                if (!statuses[0])
                                {
                                    if (!statuses[1])
                                    {

                                        navParams.Add("", "OutboundInbound");
                                        //Both posted loads are unable to accept at the moment.
                                        navParams.Add("DisplayNumber", FirstLoad);
                                        navParams.Add("SecondLoad", SecondLoad);
                                        await _navigationService.NavigateAsync("LoadBoardPopUpsPage", navParams);
                                    }
                                    else
                                    {
                                        navParams.Add("", "Outbound");
                                        navParams.Add("DisplayNumber", FirstLoad);
                                        navParams.Add("SecondLoad", SecondLoad);
                                        await _navigationService.NavigateAsync("LoadBoardPopUpsPage", navParams);
                                    }
                                }
                                else
                                {
                                    if (!statuses[1])
                                    {
                                        if (!statuses[0])
                                        {
                                            //Both posted loads are unable to accept at the moment.
                                            navParams.Add("", "OutboundInbound");
                                            navParams.Add("DisplayNumber", FirstLoad);
                                            navParams.Add("SecondLoad", SecondLoad);
                                            await _navigationService.NavigateAsync("LoadBoardPopUpsPage", navParams);
                                        }
                                        else
                                        {
                                            navParams.Add("", "Inbound");
                                            navParams.Add("DisplayNumber", FirstLoad);
                                            navParams.Add("SecondLoad", SecondLoad);
                                            await _navigationService.NavigateAsync("LoadBoardPopUpsPage", navParams);
                                        }
                                    }
                                    else
                                    {
                                        // Terms acceptance is recorded only if credits are ticked,
                                        // no earlier redemption was found, and the stored flag
                                        // still says the terms are not accepted.
                                        if (IsRedemptionAlreadyApplied && RewardsImageSource.Equals(CheckboxSelectedImage) && !AppConfiguration.HasAcceptedTermsAndConditionsCarrierRewards)
                                        {
                                            var loyaltyNotificationRequest = new LoyaltyNotificationRequest
                                            {
                                                UserName = AppConfiguration.User.name,
                                                LoyaltyAlertTypeCode = "TCNV2"
                                            };

                                            // Only a true result from the save leads to a refresh.
                                            // The flag is then read back from CarrierLoyalty
                                            // rather than set to true directly, and a null
                                            // HasAcceptedTermsAndConditions leaves it false.
                                            bool updateCarrierTermsAndConditions = await _brokerageService.SaveLoyaltyTermsAndConditionsAcceptance(loyaltyNotificationRequest, AppConfiguration.CarrierCode);
                                            if (updateCarrierTermsAndConditions)
                                            {
                                                var loyalty = await _brokerageService.CarrierLoyalty(AppConfiguration.CarrierCode, "");
                                                AppConfiguration.HasAcceptedTermsAndConditionsCarrierRewards = loyalty.HasAcceptedTermsAndConditions.HasValue && loyalty.HasAcceptedTermsAndConditions.Value;
                                            }
                                        }
                                        // Credits are applied only when every gate holds and the
                                        // terms flag, possibly refreshed just above, is true. The
                                        // amount sent is LoyaltyCreditAmount, against the first
                                        // load's trip code.
                                        if (IsRedemptionOpted && IsEligible && IsRedemptionAlreadyApplied && RewardsImageSource.Equals(CheckboxSelectedImage))
                                        {
                                            if (AppConfiguration.HasAcceptedTermsAndConditionsCarrierRewards)
                                            {
                                                loyaltyRedeemResponse = await _brokerageService.ApplyLoyaltyRedemption(AppConfiguration.CarrierCode, FirstPresentationModel.loadIdentifier.Substring(2), LoyaltyCreditAmount);
                                            }
                                        }
                                        // The outbound buy uses FirstLoad's priceTransactionAmount
                                        // for both buyPrice and tefPrice, with isEligible true and
                                        // TransactionFlag "BIN". The credit redemption above is a
                                        // separate call and leaves these prices unchanged.
                                        BuyLoadNowRequest _TruckRequest = new BuyLoadNowRequest
                                        {
                                            orderIdentifier = FirstLoad.DisplayNumber,
                                            workOrderIdentifier = FirstPresentationModel.loadIdentifier,
                                            buyPrice = FirstLoad.priceTransactionAmount,
                                            email = AppConfiguration.User.name,
                                            CarrierId = AppConfiguration.CarrierCode,
                                            tefPrice = FirstLoad.priceTransactionAmount,
                                            isEligible = true,
                                            briralixContactEmail = FirstLoad.briralixContactEmail,
                                            carrierName = AppConfiguration.CarrierName,
                                            TransactionFlag = "BIN",
                                            PriceSourceCode = FirstLoad.PriceSourceCode,
                                            wtpEntityId = FirstLoad.WtpEntityId
                                        };
                                        EventIdentifiers eventIdentifiersBuyNowOut = new EventIdentifiers()
                                        {
                                            orderNumber = FirstLoad.DisplayNumber,
                                            isRewardRedeemed = IsRedemptionOpted && IsEligible && IsRedemptionAlreadyApplied && RewardsImageSource.Equals(CheckboxSelectedImage),
                                            priceSourceCode = FirstLoad.PriceSourceCode,
                                            transactionFlag = "BIN",
                                            isUpdateDispatchMandatory = IsLoadWithinThresholdTime,
                                            isDispatchInfoIncomplete = DispatchDetailPresentationModel == null || !DispatchDetailPresentationModel.IsEditDispatch,
                                            WtpEntityId = FirstLoad.WtpEntityId,
                                            SavedSearchName = FirstLoad.CurrentSavedSearchName,
                                            IsFromReloads = FirstLoad.IsReload
                                        };
                                        // A null response means the outbound load was not bought.
                                        // Any successful redemption is then reversed with the same
                                        // trip code, the not-booked popup opens with
                                        // "OutboundNotBooked", and the command returns without
                                        // trying the inbound load.
                                        _firstLoadResponse = await _brokerageService.SubmitBuyLoad(_TruckRequest);

                                        if (_firstLoadResponse == null)
                                        {
                                            if (loyaltyRedeemResponse != null && loyaltyRedeemResponse.IsSuccess)
                                            {
                                                await _brokerageService.ReverseLoyaltyRedemption(AppConfiguration.CarrierCode, FirstPresentationModel.loadIdentifier.Substring(2));
                                            }

                                            NavigationParameters notBookedParameters = new NavigationParameters();
                                            notBookedParameters.Add("OutboundNotBooked", "OutboundNotBooked");
                                            notBookedParameters.Add("FirstLoadNumber", FirstLoad.DisplayNumber);
                                            notBookedParameters.Add("SecondLoadNumber", SecondLoad.DisplayNumber);
                                            notBookedParameters.Add("FirstLoad", FirstLoad);
                                            notBookedParameters.Add("SecondLoad", SecondLoad);
                                            await _navigationService.NavigateAsync("PostATruckSuccessPopupPage", notBookedParameters);
                                            return;
                                        }
                                        else if (_firstLoadResponse.ErrorType == 0 && !_firstLoadResponse.IsBusinessException)
                                        {
                                            // Add driver for Outbound
                                            if (DispatchDetailPresentationModel != null && DispatchDetailPresentationModel.IsEditDispatch)
                                            {
                                                // Outbound driver data is sent only when a dispatch
                                                // model exists and is in edit state.
                                                AssignMoveToDriverRequest dispatachrequest = new Services.Models.AssignMoveToDriverRequest();
                                                dispatachrequest.tripCode = FirstPresentationModel.loadIdentifier.Substring(2);
                                                dispatachrequest.carrierProNumber = string.Empty;
                                                dispatachrequest.driverPhoneNumber = DispatchDetailPresentationModel.PhoneNumber;
                                                dispatachrequest.driverName = DispatchDetailPresentationModel.Name;
                                                dispatachrequest.truckLicenseCountry = "USA";
                                                dispatachrequest.trailerLicenseCountry = "USA";
                                                dispatachrequest.respondedBy = AppConfiguration.DriverUsername;
                                                dispatachrequest.carrierCode = AppConfiguration.CarrierCode;
                                                dispatachrequest.tripId = FirstLoad.tripId;
                                                dispatachrequest.orderCode = FirstLoad.DisplayNumber;
                                                dispatachrequest.isTracking = true;
                                                dispatachrequest.emailRecipients = AppConfiguration.User.name;
                                                dispatachrequest.emailSubject = string.Format("Location Update: Order# {0} / {1} - {2}", FirstLoad.DisplayNumber, FirstLoad.PickupLocationText, FirstLoad.DeliveryLocationText);
                                                dispatachrequest.frequency = 30;
                                                dispatachrequest.driverId = DispatchDetailPresentationModel.SelectedDriverid;
                                                dispatachrequest.driverPartnerId = DispatchDetailPresentationModel.SelectedDriverPartnerID;
                                                dispatachrequest.isNewDriverPhoneNumber = true;
                                                dispatachrequest.newDriverPhoneNumberFieldCode = "TRACKINGPHONENUMBER";
                                                dispatachrequest.notifyMail = DispatchDetailPresentationModel.SelectedDriverEmail;
                                                dispatachrequest.notifyMobileNumbers = new string[] { DispatchDetailPresentationModel.PhoneNumber };
                                                dispatachrequest.origin = FirstLoad.PickupLocationText;
                                                dispatachrequest.destination = FirstLoad.DeliveryLocationText;
                                                dispatachrequest.loadDate = PickupDateTime;
                                                dispatachrequest.IsTruckEmpty = IsTruckEmptyForDispatch;
                                                // TruckEmptyTime is stored as "date - time", with
                                                // slashes inside the date. Splitting on "-"
                                                // therefore gives exactly two parts: for "D - T",
                                                // index 0 is "D " and index 1 is " T", with the
                                                // spaces kept. When the truck is not empty, the
                                                // parts and the location go to the truck-empty
                                                // fields. When it is empty, they go to the
                                                // current-location and ETA fields.
                                                dispatachrequest.deliveryLocation = !IsTruckEmptyForDispatch ? TruckEmptyLocation : string.Empty;
                                                dispatachrequest.truckEmptyDate = !IsTruckEmptyForDispatch && !string.IsNullOrEmpty(TruckEmptyTime) ? TruckEmptyTime.Split('-')[0] : string.Empty;
                                                dispatachrequest.truckEmptyTime = !IsTruckEmptyForDispatch && !string.IsNullOrEmpty(TruckEmptyTime) ? TruckEmptyTime.Split('-')[1] : string.Empty;
                                                dispatachrequest.truckCurrentLocation = IsTruckEmptyForDispatch ? TruckEmptyLocation : string.Empty;
                                                dispatachrequest.etaToNextStopDate = IsTruckEmptyForDispatch && !string.IsNullOrEmpty(TruckEmptyTime) ? TruckEmptyTime.Split('-')[0] : string.Empty;
                                                dispatachrequest.etaToNextStopTime = IsTruckEmptyForDispatch && !string.IsNullOrEmpty(TruckEmptyTime) ? TruckEmptyTime.Split('-')[1] : string.Empty;
                                                // Truck and trailer are sent with empty number and
                                                // plate fields and plate country "USA", the same
                                                // country given for both licenses above.
                                                dispatachrequest.truck = new Services.Models.AssignMoveToDriverRequest.Truck { number = string.Empty, plateNumber = string.Empty, plateState = string.Empty, plateCountry = "USA" };
                                                dispatachrequest.trailer = new Services.Models.AssignMoveToDriverRequest.Trailer { number = string.Empty, plateNumber = string.Empty, plateState = string.Empty, plateCountry = "USA" };
                                                dispatachrequest.shouldSendPushNotification = true;
                                                // The result of sending driver data is not checked,
                                                // so the inbound purchase follows either way.
                                                await _brokerageService.SendDriverDataToStaging(dispatachrequest);
                                            }

                                            // The inbound buy mirrors the outbound one, using
                                            // SecondLoad and SecondPresentationModel. It is sent
                                            // only after the outbound purchase came back with
                                            // ErrorType 0 and no business exception, so by then
                                            // the outbound load is already bought.
                                            BuyLoadNowRequest TruckRequest2 = new BuyLoadNowRequest
                                            {
                                                orderIdentifier = SecondLoad.DisplayNumber,
                                                workOrderIdentifier = SecondPresentationModel.loadIdentifier,
                                                buyPrice = SecondLoad.priceTransactionAmount,
                                                email = AppConfiguration.User.name,
                                                CarrierId = AppConfiguration.CarrierCode,
                                                tefPrice = SecondLoad.priceTransactionAmount,
                                                isEligible = true,
                                                briralixContactEmail = SecondLoad.briralixContactEmail,
                                                carrierName = AppConfiguration.CarrierName,
                                                TransactionFlag = "BIN",
                                                PriceSourceCode = SecondLoad.PriceSourceCode,
                                                wtpEntityId = SecondLoad.WtpEntityId
                                            };
                                            EventIdentifiers eventIdentifiersBuyNowIn = new EventIdentifiers()
                                            {
                                                orderNumber = SecondLoad.DisplayNumber,
                                                isRewardRedeemed = IsRedemptionOpted && IsEligible && IsRedemptionAlreadyApplied && RewardsImageSource.Equals(CheckboxSelectedImage),
                                                priceSourceCode = FirstLoad.PriceSourceCode,
                                                transactionFlag = "BIN",
                                                isUpdateDispatchMandatory = IsLoadWithinThresholdTime,
                                                isDispatchInfoIncomplete = DispatchDetailPresentationModel == null || !DispatchDetailPresentationModel.IsEditDispatch,
                                                WtpEntityId = SecondLoad.WtpEntityId,
                                                SavedSearchName = SecondLoad.CurrentSavedSearchName,
                                                IsFromReloads = SecondLoad.IsReload
                                            };

                                            // Success here needs a non-null response with
                                            // ErrorType 0 and no business exception. Anything else
                                            // takes the else branch below.
                                            TenderResponse _secondLoadResponse = await _brokerageService.SubmitBuyLoad(TruckRequest2);

                                            if (_secondLoadResponse != null && _secondLoadResponse.ErrorType == 0 && !_secondLoadResponse.IsBusinessException)
                                            {
                                                // Add driver for Inbound
                                                if (DispatchDetailPresentationModel != null && DispatchDetailPresentationModel.IsEditDispatch)
                                                {
                                                    AssignMoveToDriverRequest dispatachrequest = new Services.Models.AssignMoveToDriverRequest();
                                                    dispatachrequest.tripCode = SecondPresentationModel.loadIdentifier.Substring(2);
                                                    dispatachrequest.carrierProNumber = string.Empty;
                                                    dispatachrequest.driverPhoneNumber = DispatchDetailPresentationModel.PhoneNumber;
                                                    dispatachrequest.driverName = DispatchDetailPresentationModel.Name;
                                                    dispatachrequest.truckLicenseCountry = "USA";
                                                    dispatachrequest.trailerLicenseCountry = "USA";
                                                    dispatachrequest.respondedBy = AppConfiguration.DriverUsername;
                                                    dispatachrequest.carrierCode = AppConfiguration.CarrierCode;
                                                    dispatachrequest.tripId = SecondLoad.tripId;
                                                    dispatachrequest.orderCode = SecondLoad.DisplayNumber;
                                                    dispatachrequest.isTracking = true;
                                                    dispatachrequest.emailRecipients = AppConfiguration.User.name;
                                                    dispatachrequest.emailSubject = string.Format("Location Update: Order# {0} / {1} - {2}", SecondLoad.DisplayNumber, SecondLoad.PickupLocationText, SecondLoad.DeliveryLocationText);
                                                    dispatachrequest.frequency = 30;
                                                    dispatachrequest.driverId = DispatchDetailPresentationModel.SelectedDriverid;
                                                    dispatachrequest.driverPartnerId = DispatchDetailPresentationModel.SelectedDriverPartnerID;
                                                    dispatachrequest.isNewDriverPhoneNumber = true;
                                                    dispatachrequest.newDriverPhoneNumberFieldCode = "TRACKINGPHONENUMBER";
                                                    dispatachrequest.notifyMail = DispatchDetailPresentationModel.SelectedDriverEmail;
                                                    dispatachrequest.notifyMobileNumbers = new string[] { DispatchDetailPresentationModel.PhoneNumber };
                                                    dispatachrequest.origin = SecondLoad.PickupLocationText;
                                                    dispatachrequest.destination = SecondLoad.DeliveryLocationText;
                                                    dispatachrequest.loadDate = PickupDateTime;
                                                    dispatachrequest.IsTruckEmpty = IsTruckEmptyForDispatch;
                                                    dispatachrequest.deliveryLocation = !IsTruckEmptyForDispatch ? TruckEmptyLocation : string.Empty;
                                                    dispatachrequest.truckEmptyDate = !IsTruckEmptyForDispatch && !string.IsNullOrEmpty(TruckEmptyTime) ? TruckEmptyTime.Split('-')[0] : string.Empty;
                                                    dispatachrequest.truckEmptyTime = !IsTruckEmptyForDispatch && !string.IsNullOrEmpty(TruckEmptyTime) ? TruckEmptyTime.Split('-')[1] : string.Empty;
                                                    dispatachrequest.truckCurrentLocation = IsTruckEmptyForDispatch ? TruckEmptyLocation : string.Empty;
                                                    dispatachrequest.etaToNextStopDate = IsTruckEmptyForDispatch && !string.IsNullOrEmpty(TruckEmptyTime) ? TruckEmptyTime.Split('-')[0] : string.Empty;
                                                    dispatachrequest.etaToNextStopTime = IsTruckEmptyForDispatch && !string.IsNullOrEmpty(TruckEmptyTime) ? TruckEmptyTime.Split('-')[1] : string.Empty;
                                                    dispatachrequest.truck = new Services.Models.AssignMoveToDriverRequest.Truck { number = string.Empty, plateNumber = string.Empty, plateState = string.Empty, plateCountry = "USA" };
                                                    dispatachrequest.trailer = new Services.Models.AssignMoveToDriverRequest.Trailer { number = string.Empty, plateNumber = string.Empty, plateState = string.Empty, plateCountry = "USA" };
                                                    dispatachrequest.shouldSendPushNotification = true;
                                                    await _brokerageService.SendDriverDataToStaging(dispatachrequest);

                                                    // The success popup is reached only inside this
                                                    // branch, after the inbound driver data has been
                                                    // sent. navParams already holds IsRoundTrip, the tab
                                                    // and BACK_BUTTON, and the success keys are added to
                                                    // it.
                                                    navParams.Add("RoundTripSuccess", true);
                                                    navParams.Add("outBoundOrder", FirstLoad.DisplayNumber);
                                                    navParams.Add("inBoundOrder", SecondLoad.DisplayNumber);
                                                    navParams.Add("FirstLoad", FirstLoad);
                                                    navParams.Add("SecondLoad", SecondLoad);
                                                    await _navigationService.NavigateAsync("LoadBoardPopUpsPage", navParams);
                                                    // Analytics go out after the popup navigation has
                                                    // been awaited. SendRoundTripSuccessKeystone then
                                                    // clears the round-trip search id.
                                                    SendRoundTripSuccessKeystone();
                                                }
                                            }
                                            else
                                            {
                                                // The key is "Outbound" here and "OutboundNotBooked"
                                                // on the outbound failure paths, with the same
                                                // numbers and loads passed. This path returns
                                                // without any reversal, since the outbound purchase
                                                // succeeded.
                                                NavigationParameters notBookedParameters = new NavigationParameters();
                                                notBookedParameters.Add("Outbound", "Outbound");
                                                notBookedParameters.Add("FirstLoadNumber", FirstLoad.DisplayNumber);
                                                notBookedParameters.Add("SecondLoadNumber", SecondLoad.DisplayNumber);
                                                notBookedParameters.Add("FirstLoad", FirstLoad);
                                                notBookedParameters.Add("SecondLoad", SecondLoad);
                                                await _navigationService.NavigateAsync("PostATruckSuccessPopupPage", notBookedParameters);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            // An outbound response with a nonzero ErrorType or a
                                            // business exception opens the same not-booked popup
                                            // as a null response. This path does not return, so
                                            // control reaches the reversal check below.
                                            NavigationParameters notBookedParameters = new NavigationParameters();
                                            notBookedParameters.Add("OutboundNotBooked", "OutboundNotBooked");
                                            notBookedParameters.Add("FirstLoadNumber", FirstLoad.DisplayNumber);
                                            notBookedParameters.Add("SecondLoadNumber", SecondLoad.DisplayNumber);
                                            notBookedParameters.Add("FirstLoad", FirstLoad);
                                            notBookedParameters.Add("SecondLoad", SecondLoad);
                                            await _navigationService.NavigateAsync("PostATruckSuccessPopupPage", notBookedParameters);
                                        }

                                        // Only the error path just above can meet this condition.
                                        // A null first response has already returned, and a
                                        // successful one has ErrorType 0 and no business
                                        // exception. Credits applied before a failed outbound
                                        // purchase are given back here.
                                        if (loyaltyRedeemResponse != null && loyaltyRedeemResponse.IsSuccess && _firstLoadResponse != null && (_firstLoadResponse.ErrorType != 0 || _firstLoadResponse.IsBusinessException))
                                        {
                                            await _brokerageService.ReverseLoyaltyRedemption(AppConfiguration.CarrierCode, FirstPresentationModel.loadIdentifier.Substring(2));
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs the stack trace together with both loads serialized as JSON, so
                            // the exact input to the failed booking can be inspected.
                            _brokerageService.SendLogs("Round trip Booking button" + ex.StackTrace + "Json for First Load= " + JsonConvert.SerializeObject(FirstLoad) + "Json for Second Load= "+JsonConvert.SerializeObject(SecondLoad));
                            // Credits applied to an outbound load that was not bought are given back.
                            if (loyaltyRedeemResponse != null && loyaltyRedeemResponse.IsSuccess && _firstLoadResponse == null)
                            {
                                await _brokerageService.ReverseLoyaltyRedemption(AppConfiguration.CarrierCode, FirstPresentationModel.loadIdentifier.Substring(2));
                            }
                            // Hidden before the error alert is awaited, then hidden again by the
                            // finally block.
                            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                            await App.Current.MainPage.DisplayAlert(Translate("error"), Translate("Server_Error_Description_Text"), Translate("Dismiss_Text"));
                        }
                        finally
                        {
                            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Sends the "Booking Session Completed" pair of analytics events. The outbound event
        /// carries the first load's route, times, equipment and distance. The inbound event carries
        /// the second load's route, times and deadhead. Both are tagged with the round-trip search
        /// id. Both loads must be non-null here, because the bool casts of the null-conditional
        /// results and the plain RecommendationType reads require them.
        /// </summary>
        private void SendRoundTripSuccessKeystone()
        {
            EventIdentifiers eventIdentifiersRound = new EventIdentifiers()
            {
                IsRoundTrip = true,
                RoundTripId = AppConfiguration.RoundTripKeyStoneSearchId,
                IsRecommended = (bool)FirstLoad?.IsRecommendedType,
                RecommendationType = FirstLoad.RecommendationType,
                OutboundOrigin = FirstLoad?.PickupLocationText,
                OutboundDestination = FirstLoad?.DeliveryLocationText,
                OutboundPickupDatetime = FirstLoad?.Pickup,
                OutboundDeliveryDatetime = FirstLoad?.DropOff,
                RoundTripEquipment = FirstLoad?.Equipment,
                OutboundDistance = FirstLoad?.distance + FirstLoad?.MILES
            };
            eventIdentifiersRound.orderNumber = FirstLoad?.DisplayNumber;
            AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "Round Trip Summary", "Round-trip", "Booking Session Completed", "outbound", eventIdentifiersRound);

            EventIdentifiers eventIdentifiersRtcIn = new EventIdentifiers()
            {
                IsRoundTrip = true,
                orderNumber = SecondLoad?.displayNumber,
                RoundTripId = AppConfiguration.RoundTripKeyStoneSearchId,
                IsRecommended = (bool)SecondLoad?.IsRecommendedType,
                RecommendationType = SecondLoad.RecommendationType,
                RoundTripEquipment = FirstLoad?.Equipment,
                InboundOrigin = SecondLoad?.PickupLocationText,
                InboundDestination = SecondLoad?.DeliveryLocationText,
                InboundPickupDatetime = SecondLoad?.Pickup,
                InboundDeliveryDatetime = SecondLoad?.DropOff,
                InboundDistance = SecondLoad?.distance + FirstLoad?.MILES,
                DeadheadBtwOutboundInbound = SecondLoad?.deadheadMiles + SecondLoad?.MILES

            };
            AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "Round Trip Summary", "Round-trip", "Booking Session Completed", "inbound", eventIdentifiersRtcIn);

            // Cleared after both events, so any event built afterwards carries a null RoundTripId
            // until a new search sets it.
            AppConfiguration.RoundTripKeyStoneSearchId = null;
        }

        /// <summary>
        /// No cleanup is needed on leaving. Saved dispatch data stays in Preferences for a later
        /// visit with the same pair.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }
        #endregion

        /// <summary>
        /// Set from FirstPresentationModel.CheckLoadIsInThresholdLimitTime in OnNavigatedTo. It
        /// decides the dispatch message and the business-timings flag.
        /// </summary>
        public bool IsLoadWithinThresholdTime { get; set; }
        /// <summary>
        /// Checked by BookRoundTripCommand. It is filled from the dispatch model's Name, or from
        /// AppConfiguration.DriverUsername when that name is empty.
        /// </summary>
        public string DriverName { get; set; }
        public bool IsTruckEmptyDetailsAvailable { get; set; }
        /// <summary>
        /// Decides whether booking sends TruckEmptyLocation and TruckEmptyTime as the truck's
        /// current location and ETA, or as its empty location and date.
        /// </summary>
        public bool IsTruckEmptyForDispatch { get; set; }
        /// <summary>
        /// Built with the invariant culture as "M/d/yy - HH:mm" so the "-" split at booking gets
        /// the date and the time back.
        /// </summary>
        public string TruckEmptyTime { get; set; }
        public string TruckEmptyLocation { get; set; }
        /// <summary>
        /// Handles each arrival with four independent steps inside one outer try, and hides the
        /// loading page in finally. The steps are: return handling, loading the two loads,
        /// restoring saved dispatch data, and taking a newly returned dispatch model. The last
        /// three each have their own try, so a failure in one is reported to Crashes and SendLogs
        /// and the later steps still run. The method is async void, so Prism does not wait for it
        /// to finish.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                // The loading page stays up for the whole method and is hidden only by the outer
                // finally.
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

                if (parameters != null)
                {
                    // Arriving back with a success or rating result sets ReselectRoundTrip, goes
                    // back one more page, and then sends "AllLoadsFromTab" through
                    // MessagingCenter. The later steps still run on this instance afterwards.
                    if (parameters.ContainsKey("RoundTripSuccess") || parameters.ContainsKey("RoundTripRatingPage"))
                    {
                        AppConfiguration.ReselectRoundTrip = true;
                        await _navigationService.GoBackAsync();
                        MessagingCenter.Send<PageNavigationMessage>(new PageNavigationMessage(), "AllLoadsFromTab");
                    }
                }

                // A TO_BACK_BUTTON value of "outbound" or "outboundinbound" selects the outbound
                // tab, and any other value selects inbound. The page then goes back itself and
                // passes TO_BACK_BUTTON on as true.
                if (parameters != null && parameters.ContainsKey(PageParameters.TO_BACK_BUTTON))
                {
                    var checkIfInboundTabIsOpen = parameters.GetValue<string>(PageParameters.TO_BACK_BUTTON);
                    if (checkIfInboundTabIsOpen == "outbound" || checkIfInboundTabIsOpen == "outboundinbound")
                        CurrentSelectedTab = "outbound";
                    else
                        CurrentSelectedTab = "inbound";
                    var navParams = new NavigationParameters
                    {
                        { "IsRoundTrip", true},
                        { "CurrentSelectedTab",CurrentSelectedTab},
                        {"BACK_BUTTON",true },
                        { PageParameters.TO_BACK_BUTTON,true }
                    };
                    await _navigationService.GoBackAsync(navParams);
                }

                try
                {
                    if (parameters != null && parameters.ContainsKey("RoundTripSummaryPage"))
                    {
                        // The list needs at least two items. Index 0 becomes FirstLoad and index 1
                        // SecondLoad, and any further items are ignored. With a shorter or null
                        // list, the earlier loads are kept, and the setup below runs on them if
                        // both are set.
                        var roundTripLoadList = parameters.GetValue<List<LoadSearchResultPresentationModel>>("RoundTripSummaryPage");
                        if (roundTripLoadList?.Count > 1)
                        {
                            FirstLoad = parameters.GetValue<List<LoadSearchResultPresentationModel>>("RoundTripSummaryPage")[0];
                            SecondLoad = parameters.GetValue<List<LoadSearchResultPresentationModel>>("RoundTripSummaryPage")[1];
                        }
                        if (FirstLoad != null && SecondLoad != null)
                        {
                            // Each presentation model is built from its search result and the
                            // credentials service. These models supply the load identifiers,
                            // pickup windows, threshold check and dispatch message used here and
                            // at booking.
                            FirstPresentationModel = new LoadDetailsPresentationModel(FirstLoad, _credentialsService);
                            SecondPresentationModel = new LoadDetailsPresentationModel(SecondLoad, _credentialsService);
                            FirstLoadOriginAddress = FirstLoad.PickupLocationText;
                            FirstLoadDestinationAddress = FirstLoad.DeliveryLocationText;
                            FirstLoadOriginTime = FirstLoad.Pickup;
                            FirstLoadDestinationTime = FirstLoad.DropOff;
                            FirstLoadDisplayNumber = FirstLoad.DisplayNumber;

                            SecondLoadOriginAddress = SecondLoad.PickupLocationText;
                            SecondLoadDestinationAddress = SecondLoad.DeliveryLocationText;
                            SecondLoadOriginTime = SecondLoad.Pickup;
                            SecondLoadDestinationTime = SecondLoad.DropOff;
                            SecondLoadDisplayNumber = SecondLoad.DisplayNumber;
                            // LoadMaxPayAmount takes the round-trip total stored on SecondLoad. A
                            // null TotalRoundTripPrice throws at .Value and is caught by this
                            // step's catch.
                            if (!AppConfiguration.CarrierCode.Equals(AppConfiguration.TEFCarrierName))
                                LoadMaxPayAmount = SecondLoad.TotalRoundTripPrice.Value;
                            else
                                LoadMaxPayAmount = SecondLoad.TotalRoundTripPrice.Value;
                            // The first load's threshold result decides both the dispatch message
                            // and IsLoadProcessingWithinBusinessTimings, which is its inverse.
                            IsLoadWithinThresholdTime = FirstPresentationModel.CheckLoadIsInThresholdLimitTime();
                            PickupDateTime = FirstPresentationModel.PickUpTimeWindow;
                            SecondDateTime = SecondPresentationModel.PickUpTimeWindow;
                            OnPropertyChanged("PickupDateTime");
                            OnPropertyChanged("SecondDateTime");
                            DispatchRequiredMessage = FirstPresentationModel.GetDispatchValidationText(IsLoadWithinThresholdTime);
                            IsLoadProcessingWithinBusinessTimings = !IsLoadWithinThresholdTime;
                        }
                        // SetupUI is called without await. Its synchronous part runs before the
                        // notifications below, and its network alert finishes later.
                        SetupUI();
                        // The flat properties have plain setters, so each is announced by name
                        // here once the loads have been copied.
                        OnPropertyChanged("IsLoadWithinThresholdTime");
                        OnPropertyChanged("IsLoadProcessingWithinBusinessTimings");
                        OnPropertyChanged("LoadMaxPayAmount");
                        OnPropertyChanged("FirstLoadOriginAddress");
                        OnPropertyChanged("FirstLoadDestinationAddress");
                        OnPropertyChanged("FirstLoadOriginTime");
                        OnPropertyChanged("FirstLoadDestinationTime");
                        OnPropertyChanged("FirstLoadDisplayNumber");
                        OnPropertyChanged("SecondLoadDisplayNumber");
                        OnPropertyChanged("SecondLoadOriginAddress");
                        OnPropertyChanged("SecondLoadDestinationAddress");
                        OnPropertyChanged("SecondLoadOriginTime");
                        OnPropertyChanged("SecondLoadDestinationTime");
                    }
                }
                catch (Exception err)
                {
                    Dictionary<string, string> errors = new Dictionary<string, string>
                    {
                        {
                            "StackTrace", err.StackTrace},
                            {"Error", err.Message},
                            {"Exception", "ROUND_TRIP_SUMMARY_PAGE StackTrace ="}
                    };
                    Crashes.TrackError(err, errors);
                    _brokerageService.SendLogs("ROUND_TRIP_SUMMARY_PAGE StackTrace = " + err.StackTrace + " Message = " + err.Message
                       + " Json for First Load= " + JsonConvert.SerializeObject(FirstLoad) + "Json for Second Load= " + JsonConvert.SerializeObject(SecondLoad));
                }
                try
                {
                    // Sent on every arrival with both loads as JSON, even when neither load is
                    // set.
                    Dictionary<string, string> dispalyeventsRTC = new Dictionary<string, string> {
                                    { "First Load ", JsonConvert.SerializeObject(FirstLoad) },
                                    { "Second Load ", JsonConvert.SerializeObject(SecondLoad) }
                                 };
                    Analytics.TrackEvent("RoundTrip", dispalyeventsRTC);
                    if (parameters != null)
                    {
                        // Saved dispatch data is restored only when the display numbers stored in
                        // Preferences match both current loads and this is a New navigation. The
                        // stored JSON is the one written by the "Dispatch Buy Now" step below.
                        if (Preferences.Get("FirstLoad", "") == FirstLoad?.DisplayNumber)
                        {
                            if (Preferences.Get("SecondLoad", "") == SecondLoad?.DisplayNumber)
                            {
                                if (parameters?.GetNavigationMode() == NavigationMode.New)
                                {
                                    Analytics.TrackEvent("RoundTripInside2ndIf", dispalyeventsRTC);

                                    var dispatchData = Preferences.Get("DispathData", "");
                                    if (!string.IsNullOrEmpty(dispatchData))
                                    {
                                        Analytics.TrackEvent("RoundTripInside3rdIf", dispalyeventsRTC);
                                        // The model is rebuilt from JSON, so it is a new object
                                        // and not the instance the dispatch page returned.
                                        DispatchDetailPresentationModel = JsonConvert.DeserializeObject<DispatchDetailModel>(dispatchData);

                                        // Only an edited dispatch changes the screen: it clears
                                        // the dispatch error, sets DriverName, switches the button
                                        // text to edit and fills the truck-empty fields. A model
                                        // not in edit state is kept in
                                        // DispatchDetailPresentationModel but changes nothing on
                                        // screen.
                                        if(DispatchDetailPresentationModel != null && DispatchDetailPresentationModel.IsEditDispatch)
                                        {
                                            Analytics.TrackEvent("RoundTripInside4rdIf", dispalyeventsRTC);
                                            IsErrorForDispatchDetailsVisible = false;
                                            DriverName = string.IsNullOrEmpty(DispatchDetailPresentationModel.Name) ? AppConfiguration.DriverUsername : DispatchDetailPresentationModel.Name;
                                            OnPropertyChanged("DriverName");
                                            DispatchDetailsText = "EDIT DRIVER DISPATCH";
                                            OnPropertyChanged("DispatchDetailsText");
                                            IsTruckEmptyDetailsAvailable = true;
                                            OnPropertyChanged("IsTruckEmptyDetailsAvailable");
                                            IsTruckEmptyForDispatch = DispatchDetailPresentationModel.IsTruckEmpty;
                                            OnPropertyChanged("IsTruckEmptyForDispatch");
                                            TruckStatus = "Empty and available";
                                            OnPropertyChanged("TruckStatus");
                                            // Date and time are formatted separately with the
                                            // invariant culture and joined with " - ".
                                            // BookRoundTripCommand splits this text on "-", so
                                            // neither part may contain a dash.
                                            TruckEmptyTime = DispatchDetailPresentationModel.EmptyDate.ToString("M/d/yy", CultureInfo.InvariantCulture) + " - " + DispatchDetailPresentationModel.EmptyTime.ToString("HH':'mm", CultureInfo.InvariantCulture);
                                            OnPropertyChanged("TruckEmptyTime");
                                            TruckEmptyLocation = DispatchDetailPresentationModel.EmptyLocation;
                                            OnPropertyChanged("TruckEmptyLocation");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    Dictionary<string, string> errors = new Dictionary<string, string>
                    {
                        {
                            "StackTrace", err.StackTrace},
                            {"Error", err.Message},
                            {"Exception", "ROUND_TRIP_SUMMARY_PAGE 2nd If StackTrace = "},
                            {"First Load ",JsonConvert.SerializeObject(FirstLoad) },
                            {"Second Load ",JsonConvert.SerializeObject(SecondLoad) }
                    };
                    Crashes.TrackError(err, errors);
                    _brokerageService.SendLogs("ROUND_TRIP_SUMMARY_PAGE 2nd If StackTrace = " + err.StackTrace + " Message = " + err.Message
                       + " Json for First Load= "+ JsonConvert.SerializeObject(FirstLoad) +"Json for Second Load= "+ JsonConvert.SerializeObject(SecondLoad));
                }
                try
                {
                    // When the dispatch page returns a model, the two display numbers and the
                    // model as JSON are saved under "FirstLoad", "SecondLoad" and "DispathData". A
                    // later New visit for the same pair restores them through the step above. This
                    // step reads FirstLoad and SecondLoad directly, so both must already be set.
                    if (parameters != null && parameters.ContainsKey("Dispatch Buy Now"))
                    {
                        Preferences.Set("FirstLoad", FirstLoad.DisplayNumber);
                        Preferences.Set("SecondLoad", SecondLoad.DisplayNumber);
                        DispatchDetailPresentationModel = parameters.GetValue<DispatchDetailModel>("Dispatch Buy Now");
                        string dispatchdata = JsonConvert.SerializeObject(DispatchDetailPresentationModel);
                        Preferences.Set("DispathData", dispatchdata);

                        // Makes the same on-screen update as the restore step above, applied to
                        // the model just received.
                        if (DispatchDetailPresentationModel.IsEditDispatch)
                        {
                            IsErrorForDispatchDetailsVisible = false;
                            DriverName = string.IsNullOrEmpty(DispatchDetailPresentationModel.Name) ? AppConfiguration.DriverUsername : DispatchDetailPresentationModel.Name;
                            OnPropertyChanged("DriverName");
                            DispatchDetailsText = "EDIT DRIVER DISPATCH";
                            OnPropertyChanged("DispatchDetailsText");
                            IsTruckEmptyDetailsAvailable = true;
                            OnPropertyChanged("IsTruckEmptyDetailsAvailable");
                            IsTruckEmptyForDispatch = DispatchDetailPresentationModel.IsTruckEmpty;
                            OnPropertyChanged("IsTruckEmptyForDispatch");
                            TruckStatus = "Empty and available";
                            OnPropertyChanged("TruckStatus");
                            TruckEmptyTime = DispatchDetailPresentationModel.EmptyDate.ToString("M/d/yy", CultureInfo.InvariantCulture) + " - " + DispatchDetailPresentationModel.EmptyTime.ToString("HH':'mm", CultureInfo.InvariantCulture);
                            OnPropertyChanged("TruckEmptyTime");
                            TruckEmptyLocation = DispatchDetailPresentationModel.EmptyLocation;
                            OnPropertyChanged("TruckEmptyLocation");
                        }
                    }
                }
                catch (Exception err)
                {
                    Dictionary<string, string> errors = new Dictionary<string, string>
                    {
                        {
                            "StackTrace", err.StackTrace},
                            {"Error", err.Message},
                            {"Exception", "DISPATCH_BUY_NOW StackTrace = "}
                    };
                    Crashes.TrackError(err, errors);
                    _brokerageService.SendLogs("DISPATCH_BUY_NOW StackTrace = " + err.StackTrace + " Message = " + err.Message
                        + " Json for First Load= " + JsonConvert.SerializeObject(FirstLoad) + "Json for Second Load= " + JsonConvert.SerializeObject(SecondLoad));
                }
            }
            catch (Exception ex)
            {
                // Catches what the inner steps do not, such as a failure in the return handling or
                // in the TO_BACK_BUTTON back navigation. It reports these the same way the inner
                // catches do.
                Dictionary<string, string> errors = new Dictionary<string, string>
                {
                                               { "StackTrace", ex.StackTrace},
                                               {"Error", ex.Message},
                                               {"Exception", "Round trip OnNavigatedTo"}
                };
                Crashes.TrackError(ex, errors);
                _brokerageService.SendLogs("Round trip OnNavigatedTo" + ex.StackTrace + " Json for First Load= " + JsonConvert.SerializeObject(FirstLoad) + "Json for Second Load= " + JsonConvert.SerializeObject(SecondLoad));
            }
            finally
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
        }

        /// <summary>
        /// No work is done before navigation completes; all setup happens in OnNavigatedTo.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Decides whether to offer rewards credits and fills in their amounts. The service first
        /// reports whether this trip already has a redemption. If not, credits are offered only to
        /// a user with the "loadboard_view" permission (any case), with loyalty enabled, IsNA and
        /// IsEligible true, and not from the counter-offer page. The box is left unticked. If a
        /// redemption exists, the box is forced ticked and greyed, and IsRedemptionAlreadyApplied
        /// is cleared so booking applies nothing more. Either way, nothing is offered when the
        /// redeemable amount is 0.
        /// </summary>
        private async void CheckLoyaltyRedemption()
        {
            try
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

                // The trip code is the first presentation model's identifier without its first two
                // characters. If that model is missing, the null-conditional chain passes null.
                var checkLoyaltyRedemption = await _brokerageService.CheckLoyaltyRedemption(AppConfiguration.CarrierCode, FirstPresentationModel?.loadIdentifier?.Substring(2));
                if (!checkLoyaltyRedemption)
                {
                    // Permissions are read from a credentials service resolved through
                    // DependencyService, not from the injected _credentialsService.
                    var isEnterpriseUser = DependencyService.Get<ICredentialsService>().Permissions.Contains("loadboard_view", StringComparison.OrdinalIgnoreCase);
                    ShowRedemptionCredits = !FromPageNameForKeyStone.Equals("CounterOfferPage") & isEnterpriseUser && AppConfiguration.IsCarrierLoyaltyEnabled && IsNA && IsEligible;
                    IsRedemptionOpted = false;
                    LoyaltyCreditAmount = 0;
                    if (ShowRedemptionCredits)
                    {
                        var loyaltyCredits = await _brokerageService.GetLoyaltyCredits(AppConfiguration.CarrierCode);
                        if (loyaltyCredits != null)
                        {
                            // The texts use the current culture's currency format: "c0" drops
                            // cents and "c2" keeps two places. The total adds the redeemable
                            // credit to LoadMaxPayAmount. For a LoadMaxPayAmount of 1500 and 200
                            // credits, TotalPriceText is 1700 formatted, for example "$1,700.00"
                            // in an en-US culture.
                            LoyaltyCreditAmount = loyaltyCredits.CreditAmountToRedeem;
                            RedeemCreditAmountText = loyaltyCredits.CreditAmountToRedeem.ToString("c0", CultureInfo.CurrentCulture);
                            RemainingTotalCreditValueText = loyaltyCredits.RemainingCreditAmount.ToString("c0", CultureInfo.CurrentCulture);
                            TotalLoyaltyBonus = loyaltyCredits.RemainingCreditAmount;
                            decimal total = LoadMaxPayAmount + loyaltyCredits.CreditAmountToRedeem;
                            TotalPriceText = total.ToString("c2", CultureInfo.CurrentCulture);
                        }
                    }
                    // Credits are hidden when the service returned nothing or the redeemable
                    // amount is not above 0.
                    ShowRedemptionCredits = ShowRedemptionCredits && LoyaltyCreditAmount > 0;
                }
                else
                {
                    var isEnterpriseUser = DependencyService.Get<ICredentialsService>().Permissions.Contains("loadboard_view", StringComparison.OrdinalIgnoreCase);
                    ShowRedemptionCredits = isEnterpriseUser && AppConfiguration.IsCarrierLoyaltyEnabled && IsNA && IsEligible;
                    LoyaltyCreditAmount = 0;
                    if (ShowRedemptionCredits)
                    {
                        var loyaltyCredits = await _brokerageService.GetLoyaltyCredits(AppConfiguration.CarrierCode);
                        if (loyaltyCredits != null)
                        {
                            LoyaltyCreditAmount = loyaltyCredits.CreditAmountToRedeem;
                            RedeemCreditAmountText = loyaltyCredits.CreditAmountToRedeem.ToString("c0", CultureInfo.CurrentCulture);
                            RemainingTotalCreditValueText = loyaltyCredits.RemainingCreditAmount.ToString("c0", CultureInfo.CurrentCulture);
                            TotalLoyaltyBonus = loyaltyCredits.RemainingCreditAmount;
                            decimal total = LoadMaxPayAmount + loyaltyCredits.CreditAmountToRedeem;
                            TotalPriceText = total.ToString("c2", CultureInfo.CurrentCulture);
                        }
                    }
                    // Ticking the box here makes booking's image test true, but
                    // IsRedemptionAlreadyApplied becomes false just below, so booking still skips
                    // terms recording and redemption.
                    RewardsImageSource = CheckboxSelectedImage;
                    OnPropertyChanged("RewardsImageSource");
                    ShowRedemptionCredits = ShowRedemptionCredits && LoyaltyCreditAmount > 0;
                    RedeemCheckTextColor = DisableTextColor;
                    OnPropertyChanged("RedeemCheckTextColor");
                    IsRedemptionAlreadyApplied = false;
                    OnPropertyChanged("IsRedemptionAlreadyApplied");
                }
                // Expiry details are fetched only while credits are offered. CheckForRewardsExpiry
                // is async void and not awaited, so its fields may update after the notifications
                // below.
                if (ShowRedemptionCredits)
                {
                    CheckForRewardsExpiry();
                }
                // These setters raise nothing, so the changed values are announced here as one
                // group.
                OnPropertyChanged("ShowRedemptionCredits");
                OnPropertyChanged("IsRedemptionOpted");
                OnPropertyChanged("RedeemCreditAmountText");
                OnPropertyChanged("RemainingTotalCreditValueText");
                OnPropertyChanged("TotalPriceText");
            }
            finally
            {
                // The loading page is hidden whether or not a service call throws. There is no
                // catch, so this method logs no exception.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
        }

        /// <summary>
        /// Shows how much reward credit will expire and when. With a null status nothing changes
        /// and ShowRewardsExpiry keeps its earlier value.
        /// </summary>
        public async void CheckForRewardsExpiry()
        {
            var loyaltyExpiryStatus = await _brokerageService.GetRewardsExpiryStatus(AppConfiguration.CarrierCode);
            if (loyaltyExpiryStatus != null)
            {
                var month = loyaltyExpiryStatus.expiryMonth;
                var year = loyaltyExpiryStatus.expiryYear;
                ShowRewardsExpiry = true;
                ExpiryAmount = $"${loyaltyExpiryStatus.amountToExpire} ";
                // The text gives the month's short name in the invariant culture, the day from
                // CommonUtilities.LastDayOfMonth, and the year. For month 3 and year Y it reads
                // "of your Rewards expire on Mar <day>, Y". A month outside 1 to 12 makes the
                // DateTime constructor throw.
                ExpiryDate = $"of your Rewards expire on {new DateTime(year, month, 1).ToString("MMM", CultureInfo.InvariantCulture)} {CommonUtilities.LastDayOfMonth(month, year)}, {year}";
                OnPropertyChanged("ExpiryAmount");
                OnPropertyChanged("ExpiryDate");
                OnPropertyChanged("ShowRewardsExpiry");
            }
        }
    }
}
