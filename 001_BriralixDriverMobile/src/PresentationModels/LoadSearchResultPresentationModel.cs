/*
 * Wraps one LoadSearchResult as a card in a load list. The full constructor stores the services,
 * builds the commands and calls setValues. setValues copies every load field into the card, turns
 * null strings into "" and null numbers into 0, and works out the display flags and texts. The bid
 * and buy commands check guest status, network reachability and trip availability before they
 * navigate. Those two commands share the parameter set built by
 * GenerateNavigationParametersForBidAndBuy, while the details command logs an analytics event and
 * opens the details page. The remaining read-only properties rebuild their text from the copied
 * fields and the AppConfiguration carrier code on every read. The parameterless constructor sets
 * no services or commands, so only the full constructor gives a card whose commands can run.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Utilities;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Views;

namespace Briralix.DriverMobile.PresentationModels
{
    public class LoadSearchResultPresentationModel : LoadSearchResult, System.ComponentModel.INotifyPropertyChanged
    {
        #region Vairables & constants

        /// <summary>
        /// Services stored by SetupLoadSearchResultPresentationModel and used only by the command
        /// handlers; they stay null on a card made with the parameterless constructor.
        /// </summary>
        private IDeviceService _deviceService;
        private IPageDialogService _pageDialogService;
        private INavigationService _navigationService;
        private ICredentialsService _credentialsService;
        private IBrokerageService _brokerageService;

        /// <summary>
        /// Length limit passed to GetTruncatedString when FreightDescriptionText shortens the
        /// upper-cased commodity description.
        /// </summary>
        private const int MAX_LENGTH = 30;
		/// <summary>
		/// Read by the guest branches of the bid, buy and details handlers right after
		/// CheckMailConfrimationStatus: false sends the guest to SignUpPage, true sends them to
		/// RequestEmailPopUpPage.
		/// </summary>
		public bool StopTimerRE = false;

		#endregion

		/// <summary>
		/// Created in SetupLoadSearchResultPresentationModel; a bound button has no command until
		/// setup has run.
		/// </summary>
		public ICommand LoadboardBiddingCommand { get; private set; }
        public ICommand LoadBoardBuyCommand { get; private set; }

        public ICommand GoToLoadDetails { get; private set; }

        public ICommand OutBoundCommand { get; private set; }

        /// <summary>
        /// True for guests, or when the user's permissions contain "loadboard_view" ignoring case;
        /// setup assigns it before setValues because the appointment checks there read it.
        /// </summary>
        public bool HasLoadBoardAccess { get; set; }

        #region Text Items

        /// <summary>
        /// Static, so every card resolves keys against the same shared
        /// TranslateExtension.CultureInfo; a culture change shows up on the next read of any text
        /// property.
        /// </summary>
        public static string Translate(string key)
        {
            return TranslateExtension.GetTranslation(key, TranslateExtension.CultureInfo);
        }

        public string DistanceText => Translate("Distance_Text").ToUpper() ?? "";

        public string DeadheadText => Translate("Deadhead_Text").ToUpper() ?? "";

        public string PickupText => Translate("Dashboard_Pickup").ToUpper();

        public string PostAtruck => Translate("postATpostAT4720").ToUpper();

        public string PostAtruckText => Translate("hundredsofl3021");

        public string PostAtruckText1 => Translate("wellsewellse5916");
        public string OrderNumberText => $"{Translate("Order_Number_Small_Text").ToUpper()} #: ";

        public string ViewDetailsText => Translate("View_Details_Text");
		/// <summary>
		/// Set once in setValues from CheckAppointmentValidation; they switch Pickup and DropOff to
		/// the date-only form and fill the appointment texts.
		/// </summary>
		public bool IsDropOffWarningVisible { get; set; }
        public bool IsPickUpWarningVisible { get; set; }
        public bool IsRecommended { get; set; }

        /// <summary>
        /// Unit suffix appended as is after distance and deadhead values and used as the first part
        /// of RouteDistanceMileStopsCountText; a null value adds nothing to the concatenations.
        /// </summary>
        public string MILES { get; set; }

        /// <summary>
        /// Appended straight after the grouped number in FreightWeightText, with no space added.
        /// </summary>
        public string WeightMeasurementUnit { get; set; }

        public string BuyNowOrCall { get; set; }

        /// <summary>
        /// Filled by GenerateNavigationParametersForBidAndBuy only when month, day and time texts
        /// are all non-empty; otherwise they keep whatever value they already had.
        /// </summary>
        public string PickupdateTime { get; set; }
        public string DeliverDateTime { get; set; }

        public string FromPageName { get; set; }

        public bool IsEligible { get; set; }
        /// <summary>
        /// Computed in setValues; ViewDetailsVisible is always its inverse.
        /// </summary>
        public bool HideDMPSection { get; set; }

        public bool ViewDetailsVisible { get; set; }

        public string PickUpWaitTimes { get;set; }

        public string DeliveryWaitTimes { get;set; }

        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public string AppointmentPickupText { get; set; }
        public string AppointmentDropOffText { get; set; }

        public string CurrentSavedSearchName { get; set; }
        public string DropAndHook { get; set; }

		public string DropAndHookTextColor { get; set; }

        /// <summary>
        /// Together with IsRecommended, chooses the analytics path segment ("/Reloads/") and the
        /// "Reloads" page title, and both flags travel to the next page as navigation parameters.
        /// </summary>
        public bool IsReload { get; set; }

        public string OutboundButtonText { get; set; }

        public string OutboundIngSource { get; set; }

        public string InboundIngSource { get; set; }

		public string DeliveryStartTime { get; set; }

		public string DeliveryEndime { get; set; }

		/// <summary>
		/// Raw round-trip totals copied from the load; the string versions below are preformatted
		/// in setValues, and "--" replaces a missing value.
		/// </summary>
		public decimal? TotalRoundTripPrice { get; set; }

		public decimal? TotalRoundTripDistance { get; set; }

		public decimal? TotalRoundTripDeadhead { get; set; }

		public decimal? TotalRoundTripAvgRate { get; set; }

		public string RoundTripPrice { get; set; }

		public string RoundTripDistance { get; set; }

		public string RoundTripAvgRate { get; set; }
		public bool IsInbound { get; set; }

		/// <summary>
		/// Passed to the details page; with the "inbound" tab selected it also makes the details
		/// event use the "Inbound List" label.
		/// </summary>
		public LoadSearchResult OutboundLoad { get; set; }

        /// <summary>
        /// Copied from the load and sent in analytics identifiers, unlike IsRecommended, which is
        /// the constructor flag that selects the "Recommended" paths.
        /// </summary>
        public int RecommendationType { get; set; }
        public bool IsRecommendedType { get; set; }

        public Color OutboundBgColor { get; set; }

        public Color ButtonTextColor { get; set; }

        /// <summary>
        /// The message the load cards send (PULL_TO_REFRESH) for the list to be searched again.
        /// </summary>
        public class PageNavigationMessage
        {
        }

        /// <summary>
        /// Leaves services, commands and load fields at their defaults; setup never runs.
        /// </summary>
        public LoadSearchResultPresentationModel()
        {
        }

        /// <summary>
        /// All work is delegated to SetupLoadSearchResultPresentationModel; the trailing flags
        /// default to false.
        /// </summary>
        public LoadSearchResultPresentationModel(IDeviceService deviceService, IPageDialogService pageDialogService, LoadSearchResult load, INavigationService navigationService,
            string pageName, ICredentialsService credentialsService, IBrokerageService brokerageService, string savedSearchName = null,
            bool isReload = false, bool isRecommended = false, bool isRoundTrip = false)
        {
            SetupLoadSearchResultPresentationModel(deviceService, pageDialogService, load, navigationService, pageName, credentialsService, brokerageService, savedSearchName, isReload, isRecommended, isRoundTrip);
        }
        #region Public metohds

        /// <summary>
        /// Order matters: services and commands come first, then HasLoadBoardAccess, which
        /// setValues reads for the appointment checks. IsReload, IsRecommended and IsRoundTrip are
        /// set last, and setValues does not read them.
        /// </summary>
        void SetupLoadSearchResultPresentationModel(IDeviceService deviceService,
                                                                 IPageDialogService pageDialogService,
                                                                 LoadSearchResult load,
                                                                 INavigationService navigationService,
                                                                 string pageName,
                                                                 ICredentialsService credentialsService,
                                                                 IBrokerageService brokerageService,
                                                                 string savedSearchName,
                                                                 bool isReload = false,
                                                                 bool isRecommended = false,
                                                                 bool isRoundTrip = false)
        {

            _deviceService = deviceService;
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            _credentialsService = credentialsService;
            _brokerageService = brokerageService;
            FromPageName = pageName;
            CurrentSavedSearchName = savedSearchName;
            LoadboardBiddingCommand = new Command(LoadBoardBidding);
            LoadBoardBuyCommand = new Command(LoadBoardBuy);
            GoToLoadDetails = new Command<LoadSearchResult>(OnGoToLoadDetails);

            OutBoundCommand = new Command(OutboundLoadSelected);

            // AppConfiguration.User must already be set; guests get access without any permission
            // lookup.
            HasLoadBoardAccess = AppConfiguration.User.isGuest ||
                                    _credentialsService.Permissions.Contains("loadboard_view", StringComparison.OrdinalIgnoreCase);
            setValues(load);
            IsReload = isReload;
            IsRecommended = isRecommended;
            IsRoundTrip = isRoundTrip;
        }

        /// <summary>
        /// The command parameter is cast to a card; anything else is sent as a null payload. The
        /// global flag is set before the send, so a subscriber that reads it during the synchronous
        /// MessagingCenter.Send already sees true.
        /// </summary>
        private void OutboundLoadSelected(object obj)
        {
            var load = obj as LoadSearchResultPresentationModel;
            AppConfiguration.IsOutBoundMessagingCenter = true;
            MessagingCenter.Send(string.Empty, "UpdateOutboundList", load);
        }

        /// <summary>
        /// The load must be non-null, because the first line dereferences it. Each nullable field
        /// is replaced with "" or 0 so that the formatting properties can test for empty strings
        /// instead of null.
        /// </summary>
        void setValues(LoadSearchResult load)
        {
            loadIdentifier = load.loadIdentifier ?? ""; ;

            moveType = load.moveType ?? ""; ;

            pickupWindowStart = load.pickupWindowStart ?? ""; ;
            pickupWindowEnd = load.pickupWindowEnd ?? ""; ;
            deliveryWindowStart = load.deliveryWindowStart ?? ""; ;
            deliveryWindowEnd = load.deliveryWindowEnd ?? ""; ;
            postedOnDate = load?.postedOnDate;

            // Distance and deadhead are stored as text formatted by FormattedValueText;
            // GetRatePerMileDescription later parses distance back with en-US rules, and
            // GetDeadheadMilesDescriptionText parses deadhead with the current culture.
            distance = load.distance == null ? "" : CommonUtilities.FormattedValueText(load.distance);
            ratePerMile = load.ratePerMile ?? ""; ;
            deadheadMiles = load.deadheadMiles == null ? "" : CommonUtilities.FormattedValueText(load.deadheadMiles);
            numberOfStops = load.numberOfStops ?? ""; ;

            pickupCity = load.pickupCity ?? ""; ;
            pickupState = load.pickupState ?? ""; ;
            pickupZipCode = load.pickupZipCode ?? ""; ;
            pickupCountry = load.pickupCountry ?? ""; ;
            // A missing coordinate becomes 0 rather than staying null.
            pickupLatitude = load.pickupLatitude ?? 0; ;
            pickupLongitude = load.pickupLongitude ?? 0; ;


            deliveryCity = load.deliveryCity ?? ""; ;
            deliveryState = load.deliveryState ?? ""; ;
            deliveryZipCode = load.deliveryZipCode ?? ""; ;
            deliveryCountry = load.deliveryCountry ?? ""; ;
            deliveryLatitude = load.deliveryLatitude ?? 0; ;
            deliveryLongitude = load.deliveryLongitude ?? 0; ;

            commodityDescription = load.commodityDescription ?? ""; ;
            weight = load.weight ?? 0; ;
            weightMeasurementUnitTypeName = load.weightMeasurementUnitTypeName ?? ""; ;

            briralixContactPhoneNumber = load.briralixContactPhoneNumber ?? ""; ;
            displayNumber = load.displayNumber ?? ""; ;

            // For the "MNC" price source this replaces the load's eligibility with a copy that
            // disallows buy-now; see HandleEligibleLoads.
            eligibleLoads = HandleEligibleLoads(load);
            DMPRate = load.DMPRate;
            briralixContactEmail = load.briralixContactEmail ?? ""; ;
            equipmentCategoryDescription = load.equipmentCategoryDescription ?? ""; ;
            requirement = load.requirement;
            equipmentCategoryCode = load.equipmentCategoryCode ?? ""; ;
            priceTransactionAmount = load.priceTransactionAmount ?? 0; ;
            isBidOnly = load.isBidOnly;
            isReviewed = load.isReviewed;
            tripId = load.tripId;
            IsValidationRequired = load.IsValidationRequired;
            IsValidationComplete = load.IsValidationComplete;
            IsExpired = load.IsExpired;
            pickupTimeZoneCode = load.pickupTimeZoneCode;
            deliveryTimeZoneCode = load.deliveryTimeZoneCode;
            orderRequirements = load.orderRequirements;
            stopRequirements = load.stopRequirements;
            bidStatus = load.bidStatus;
            TotalItemCount = load.TotalItemCount;
            // Guests always get false. Other users get true only when the load is bid-only, the
            // carrier code equals TEFCarrierName and the price source is not "MNC". For example,
            // bid-only with that carrier and source "X" gives true, which hides View Details.
            HideDMPSection = !AppConfiguration.User.isGuest ? isBidOnly && string.Equals(AppConfiguration.CarrierCode, AppConfiguration.TEFCarrierName) && !"MNC".Equals(load.PriceSourceCode) : false;
            ViewDetailsVisible =  !HideDMPSection;
            serviceTypeCode = load.serviceTypeCode;
            serviceTypeName = load.serviceTypeName;
            isAppointmentConfirmed = load.isAppointmentConfirmed;
            businessStartTimeUTC = load.businessStartTimeUTC;
            businessEndTimeUTC = load.businessEndTimeUTC;
            thresholdTime = load.thresholdTime;
            tripId = load.tripId;
            PriceSourceCode = load.PriceSourceCode;
            WtpEntityId = load.WtpEntityId;
            briralixContactName = load.briralixContactName;
            OutboundButtonText = load.outBoundText;
            // Both checks receive the already normalised window strings and the access flag; both
            // warnings use the same translation key for their text.
            IsPickUpWarningVisible = CommonUtilities.CheckAppointmentValidation(pickupWindowStart, pickupWindowEnd, HasLoadBoardAccess);
            AppointmentPickupText = IsPickUpWarningVisible ? Translate("calltoconfi2904") : "";
            IsDropOffWarningVisible = CommonUtilities.CheckAppointmentValidation(deliveryWindowStart, deliveryWindowEnd, HasLoadBoardAccess);
            AppointmentDropOffText = IsDropOffWarningVisible ? Translate("calltoconfi2904") : "";
            // Any positive IsHotDeal value shows the hot deal badge; zero or negative hides it.
            IsHotDealVisible = load.IsHotDeal > 0;
            DropAndHook = "";
            DropAndHookTextColor = DropAndHook.Equals("LIVE") ? "#333333" : "#FF6D00";
            // Same three-part test LoadBoardBuy uses to place a phone call instead of navigating,
            // so the label matches what the buy tap does.
            BuyNowOrCall = !string.IsNullOrEmpty(AppConfiguration.CarrierCode) && AppConfiguration.CarrierCode.Equals(AppConfiguration.TEFCarrierName) && "MNC".Equals(PriceSourceCode) ? "CALL TO BOOK NOW" : "BOOK NOW";
            stops = load.stops;
            selectedtab = load.selectedtab;
            OutboundIngSource = load.outBoundImgSource;
            OutboundBgColor = load.outBoundBgColor;
            ButtonTextColor = load.buttonTextColor;
			DeliveryStartTime = load.deliveryWindowStart;
			DeliveryEndime = load.deliveryWindowEnd;
			TotalRoundTripAvgRate = load.avgRatePerMile;
			TotalRoundTripDeadhead = load.totalDeadHead;
			TotalRoundTripDistance = load.totalDistance;
			TotalRoundTripPrice = load.totalPrice;
			// Exact, case-sensitive comparison with "inbound".
			IsInbound = load.selectedtab == "inbound";
			OutboundLoad = load.outboundLoad;
			// Price uses the decimal's default ToString with no rounding. Average rate is rounded
			// to two places, so 2.456 becomes "$2.46 / MI". Distance 1200 becomes "1200 MI". A
			// missing value gives "--".
			RoundTripPrice = load.totalPrice.HasValue ? "$" + load.totalPrice.ToString() : "--";
			RoundTripAvgRate = load.avgRatePerMile.HasValue ? "$" + Math.Round(load.avgRatePerMile.Value, 2).ToString() + " / MI" : "--";
			RoundTripDistance = load.totalDistance.HasValue ? load.totalDistance.ToString() + " MI" : "--";
            IsRecommendedType = load.isRecommended;
			RecommendationType = load.recommendationType;


		}
        /// <summary>
        /// For price source "MNC", returns a new detail with buy-now false and the load's place-bid
        /// flag, so load.eligibleLoads must be non-null there. For any other source it returns the
        /// load's own object, not a copy.
        /// </summary>
        private LoadEligibitilyDetail HandleEligibleLoads(LoadSearchResult load)
        {
            if (!string.IsNullOrEmpty(load.PriceSourceCode) && load.PriceSourceCode=="MNC")
            {
                return new LoadEligibitilyDetail()
                {
                    isEligibleForBuyItNow = false,
                    isEligibleForPlaceBid = load.eligibleLoads.isEligibleForPlaceBid
                };
            }
            else
            {
                return load.eligibleLoads;
            }
        }

        /// <summary>
        /// Returns "DROP TRAILER" before "DROP AND HOOK", so a load matching both gets the first.
        /// The category test and the parameter test are separate Any calls over the same list, so
        /// they can be satisfied by different requirement entries. Neither requirement list may be
        /// null.
        /// </summary>
        string CheckDropAndHook(LoadSearchResult load)
        {

            var IsOriginLoadUnload = load.orderRequirements.Any(x => x.requirementCategoryCode.Equals("LOADUNLOAD"));
            var IsStopLoadUnload = load.stopRequirements.Any(x => x.requirementCategoryCode.Equals("LOADUNLOAD"));

            var IsValidForOriginDrop = load.orderRequirements.Any(x => x.requirementParameters.Any(p => p.requirementParameterCode.Equals("DROPTRAILER")));
            var IsValidForStopDrop = load.stopRequirements.Any(x => x.requirementParameters.Any(p => p.requirementParameterCode.Equals("DROPTRAILER")));

            var IsValidForOriginHook = load.orderRequirements.Any(x => x.requirementParameters.Any(p => p.requirementParameterCode.Equals("DROPHOOK")));
            var IsValidForStopHook = load.stopRequirements.Any(x => x.requirementParameters.Any(p => p.requirementParameterCode.Equals("DROPHOOK")));

            if ((IsOriginLoadUnload && IsValidForOriginDrop) || (IsStopLoadUnload && IsValidForStopDrop))
            {
                //Drop Trailer
                return "DROP TRAILER";
            }
            if ((IsOriginLoadUnload && IsValidForOriginHook) || (IsStopLoadUnload && IsValidForStopHook))
            {
                //Drop and Hook
                return "DROP AND HOOK";
            }

            return "LIVE";
        }

        /// <summary>
        /// Looks up the stored mail-confirmation record by its key. It sets StopTimerRE to false
        /// only when a record exists and has HasRatedTheAppGlobalSetting; in every other case the
        /// field keeps its current value.
        /// </summary>
        private async Task CheckMailConfrimationStatus()
        {
            var loginInfo = await DatabaseInstance.SignUpDatabase.CheckGlobalMailConfirmationStatus("DriveBRIRALIXMailConfirmation");
            if (loginInfo != null)
            {
                if (loginInfo.HasRatedTheAppGlobalSetting)
                {
                    StopTimerRE = false;
                }
            }
			

		}
		#endregion


		#region Command Handler

		/// <summary>
		/// Expression-bodied, so each read creates a new DelegateCommand. Executing it logs the
		/// Post A Truck event and then navigates, passing the saved search name along.
		/// </summary>
		public DelegateCommand PostATruckCommand => new DelegateCommand(async () =>
        {
            _brokerageService.KeystoneSessionEvent("Available Loads", "Post A Truck", "Add");
            var parameters = new NavigationParameters();
            parameters.Add("savesearchname", CurrentSavedSearchName);

            await _navigationService.NavigateAsync("PostATruckPage", parameters);
        });

       
        /// <summary>
        /// IsEnableBidClick works as a lock against double taps. It is cleared on entry and set
        /// back at the end of both branches, and since it defaults to false, nothing happens until
        /// the owner enables it.
        /// </summary>
        public async void LoadBoardBidding()
        {
            if (IsEnableBidClick)
            {
                IsEnableBidClick = false;
                if (AppConfiguration.User.isGuest)
                {
                    await CheckMailConfrimationStatus();
                    if (!StopTimerRE)
                    {
                        await _navigationService.NavigateAsync("SignUpPage", null, true, true);
                    }
                    else
                    {
                        var parameters = new NavigationParameters();
                        parameters.Add("RequestEmailPopUpPage", string.Empty);
                        await _navigationService.NavigateAsync("RequestEmailPopUpPage", parameters);
                    }
                    IsEnableBidClick = true;
                }
                else
                {
                    // The loading page stays up only for the GetTripDetails call. A false result
                    // means the trip can no longer be taken, and the user gets the booked alert
                    // instead of the bid page.
                    if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                    {
                        DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                        var availibility = await _brokerageService.GetTripDetails(tripId);
                        DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        if (availibility)
                        {

                            // The analytics path is built from the two flags. With IsRecommended
                            // and IsReload both true it reads
                            // "FindLoads/Recommended/Reloads/ListView_PlaceBid_". It is stored in
                            // FromPageName, so it reaches the bid page as "fromPageName", and the
                            // event name adds "Click".
                            string pageAction = IsRecommended ? "FindLoads/Recommended" : "FindLoads/All Loads";
                            pageAction = IsReload ? pageAction + "/Reloads/ListView_PlaceBid_" : pageAction + "/ListView_PlaceBid_";
                            FromPageName = pageAction;

                            var parameters = GenerateNavigationParametersForBidAndBuy("Bid");

                            var LoadIdentifierObj = new EventIdentifiers()
                            {
                                orderNumber = DisplayNumber,
                                priceSourceCode = PriceSourceCode,
                                IsFromReloads = IsReload,
                                IsRecommended = IsRecommendedType,
								RecommendationType = RecommendationType
							};

							_brokerageService.KeystoneALFSessionEvent($"{pageAction}Click", "Place Bid Intent", "Click", "List", LoadIdentifierObj);
                            await _navigationService.NavigateAsync("LoadBoardPlaceBidPage", parameters);
                        }
                        else
                        {
                            // Both buttons lead to the same PULL_TO_REFRESH message, so the list
                            // is searched again whichever one the user picks.
                            bool choice = await _pageDialogService.DisplayAlertAsync(Translate("error"), "Unfortunately this load is already booked. Please refresh.","OK", Translate("btnCancel"));

                            if (choice)
                            {
                                //Refresh the page
                                MessagingCenter.Send(new PageNavigationMessage(), "PULL_TO_REFRESH");
                            }
                            else
                            {
                                MessagingCenter.Send(new PageNavigationMessage(), "PULL_TO_REFRESH");
                            }

                        }
                    }
                    else
                    {
                        // The alert call is not awaited, so IsEnableBidClick is set back
                        // immediately after it is shown.
                        _pageDialogService.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                    }
                    IsEnableBidClick = true;
                }
            }
        }

        /// <summary>
        /// Unlike bidding, this handler has no click lock. For the TEF carrier with an "MNC" price
        /// source it always returns after the call attempt and never navigates.
        /// </summary>
        public async void LoadBoardBuy()
        {
            if (!string.IsNullOrEmpty(AppConfiguration.CarrierCode) && AppConfiguration.CarrierCode.Equals(AppConfiguration.TEFCarrierName) && "MNC".Equals(PriceSourceCode))
            {
                if (!string.IsNullOrEmpty(CommonUtilities.TEFMobile))
                {
                    // Android dials through the IDirectCall dependency; other platforms open the
                    // Xamarin.Essentials dialer. An empty number is only logged through SendLogs,
                    // with the user name added.
                    if (Device.RuntimePlatform == "Android")
                    {
                        DependencyService.Get<IDirectCall>().PhoneCall(CommonUtilities.TEFMobile);
                    }
                    else
                    {
                        PhoneDialer.Open(CommonUtilities.TEFMobile);
                    }
                }
                else
                {
                    await _brokerageService.SendLogs("DXPO - Phone number not available while Calling: " + AppConfiguration.User.name);
                }
             
                return;

            }
            // Guests go through the same sign-up or email-request flow as bidding, without any
            // availability check.
            if (AppConfiguration.User.isGuest)
            {
                await CheckMailConfrimationStatus();
                if (!StopTimerRE)
                {
                    await _navigationService.NavigateAsync("SignUpPage", null, true, true);
                }
                else
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("RequestEmailPopUpPage", string.Empty);
                    await _navigationService.NavigateAsync("RequestEmailPopUpPage", parameters);
                }
            }
            else
            {
                if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                {
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                    var availibility = await _brokerageService.GetTripDetails(tripId);
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    if (availibility)
                    {
                        // Same path scheme as bidding with "BuyNow"; for a non-recommended,
                        // non-reload card it reads "FindLoads/All Loads/ListView_BuyNow_".
                        string pageAction = IsRecommended ? "FindLoads/Recommended" : "FindLoads/All Loads";
                        pageAction = IsReload ? pageAction + "/Reloads/ListView_BuyNow_" : pageAction + "/ListView_BuyNow_";
                        FromPageName = pageAction;
                        var parameters = GenerateNavigationParametersForBidAndBuy("Buy");

                        var LoadIdentifierObj = new EventIdentifiers()
                        {
                            orderNumber = DisplayNumber,
                            priceSourceCode = PriceSourceCode,
                            IsFromReloads = IsReload,
                            IsRecommended = IsRecommendedType,
							RecommendationType = RecommendationType
						};
						_brokerageService.KeystoneALFSessionEvent($"{pageAction}Click", "Buy Now Intent", "Click", "List", LoadIdentifierObj);

                        await _navigationService.NavigateAsync("LoadboardBuyNowPage", parameters);
                    }
                    else
                    {
                        bool choice = await _pageDialogService.DisplayAlertAsync(Translate("error"), "Unfortunately this load is already booked. Please refresh.","OK",Translate("btnCancel"));
                         
                        if (choice)
                        {
                            //Refresh the page
                            MessagingCenter.Send(new PageNavigationMessage(), "PULL_TO_REFRESH");
                        }
                        else
                        {
                            MessagingCenter.Send(new PageNavigationMessage(), "PULL_TO_REFRESH");
                        }
                      
                    }
                }
                else
                {
                    _pageDialogService.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                }
            }
        }

        /// <summary>
        /// Side effect: may update PickupdateTime and DeliverDateTime before they are added. For
        /// "Bid", "Eligibility" is always the place-bid flag. For "Buy", it is the place-bid flag
        /// when the load is bid-only and the carrier equals TEFCarrierName, and the buy-it-now flag
        /// otherwise. eligibleLoads must be non-null.
        /// </summary>
        NavigationParameters GenerateNavigationParametersForBidAndBuy(string action)
        {
            if (!string.IsNullOrEmpty(PickupDateMonthText) && !string.IsNullOrEmpty(PickupDateDayText) && !string.IsNullOrEmpty(PickupTime))
            {
                // The text is the month, the day, two spaces, a bullet and two spaces, then the
                // window from SetPickupDate. The delivery line calls the same SetPickupDate helper
                // with the delivery window.
                PickupdateTime = $"{PickupDateMonthText} {PickupDateDayText}  •  {CommonUtilities.SetPickupDate(pickupWindowStart,pickupWindowEnd)}";
            }
            if (!string.IsNullOrEmpty(DeliverDateMonthText) && !string.IsNullOrEmpty(DeliverDateDayText) && !string.IsNullOrEmpty(DeliveryTime))
            {
                DeliverDateTime = $"{DeliverDateMonthText} {DeliverDateDayText}  •  {CommonUtilities.SetPickupDate(deliveryWindowStart, deliveryWindowEnd)}";
            }

            var parameters = new NavigationParameters();

            parameters.Add("pickup", PickupLocationText);
            parameters.Add("delivery", DeliveryLocationText);
            parameters.Add("loadId", loadIdentifier);
            parameters.Add("distance", distance);
            parameters.Add("milesStopsCount", RouteDistanceMileStopsCountText);
            parameters.Add("DisplayNumber", displayNumber);
            parameters.Add("deadhead", DeadheadMilesDescriptionText);
            parameters.Add("weight", FreightWeightText);
            parameters.Add("commodity", FreightDescriptionText);
            parameters.Add("dmp", DMPRate);
            parameters.Add("equipments", equipmentCategoryDescription);
            parameters.Add("BidBuyAction", action);
            parameters.Add("SubPageKeystone", "List");
            parameters.Add("requirements", requirement);
            parameters.Add("pickuptime", PickupdateTime);
            parameters.Add("deliverytime", DeliverDateTime);
            parameters.Add("Eligibility", ((action == "Buy" && isBidOnly && string.Equals(AppConfiguration.CarrierCode, AppConfiguration.TEFCarrierName)) || action == "Bid") ? eligibleLoads.isEligibleForPlaceBid : eligibleLoads.isEligibleForBuyItNow);
            parameters.Add("briralixContactEmail", briralixContactEmail);
            parameters.Add("briralixContactName", this.briralixContactName);
            parameters.Add("pickupMonth", PickupDateMonthText);
            parameters.Add("pickupDate", PickupDateDayText);
            parameters.Add("BRIRALIX_REP_CONTACTNUMBER", this.briralixContactPhoneNumber);
            parameters.Add("BidOnly",isBidOnly);
            parameters.Add("IsValidationRequired", IsValidationRequired);
            parameters.Add("tefPrice", priceTransactionAmount);
            parameters.Add("fromPageName", FromPageName);
            parameters.Add("bidStatus", bidStatus);

            // Passes this card object itself, so the bid or buy page receives the derived values
            // and the services too, not only the raw load.
            parameters.Add("LOAD_SEARCH_RESULTS", this);
            parameters.Add("WtpEntityId",WtpEntityId);
            parameters.Add("savesearchname", CurrentSavedSearchName );
            parameters.Add("IsReload", IsReload);
            parameters.Add("IsRecommended", this.IsRecommended);
            parameters.Add("droprequirements", this.DropAndHook);
            return parameters;
        }

        /// <summary>
        /// Guests get the sign-up or email-request flow. Everyone else gets one analytics event
        /// followed by navigation to LoadDetailsPage. The page receives the command parameter, not
        /// this card, along with this card's flags and OutboundLoad.
        /// </summary>
        public async void OnGoToLoadDetails(LoadSearchResult searchResult)
        {
            if (!AppConfiguration.User.isGuest)
            {

                var navigationParams = new NavigationParameters();
                navigationParams.Add("LOAD_SEARCH_RESULTS", searchResult);
                navigationParams.Add("savesearchname", CurrentSavedSearchName);
                navigationParams.Add("IsReload",IsReload);
                navigationParams.Add("IsRecommended", IsRecommended);
                // Round trip counts only when both this card's flag and the global round-trip
                // selection are true; the analytics branches below use the same condition.
                navigationParams.Add("IsRoundTrip", IsRoundTrip && AppConfiguration.IsRoundTripSearchSelected);
				navigationParams.Add("OutboundLoad", OutboundLoad);
				var LoadIdentifierObj = new EventIdentifiers()
                {
                    orderNumber = this.displayNumber,
                    IsFromReloads = IsReload,
                    IsRecommended = IsRecommendedType,
					RecommendationType = RecommendationType
				};

				if (LoadIdentifierObj.IsRoundTrip)
                {
                    LoadIdentifierObj.IsRoundTrip = IsRoundTrip && AppConfiguration.IsRoundTripSearchSelected;
                    LoadIdentifierObj.RoundTripId = AppConfiguration.RoundTripKeyStoneSearchId;
                }
                // Used as the event name only in the non-recommended branch: "Reloads" for reload
                // cards, otherwise "Available Loads".
                var PageTitle =  IsReload ? "Reloads" : "Available Loads";
                // The event label is "Inbound List" when round trip is active, the tab is
                // "inbound" and an outbound load exists. It is "Outbound List" for any other
                // round-trip case and "List" when round trip is not active.
                if (IsRecommended)
                {
					if (IsRoundTrip && AppConfiguration.IsRoundTripSearchSelected)
					{
						if(this.selectedtab == "inbound" && OutboundLoad != null)
						{
							_brokerageService.KeystoneALFSessionEvent($"FindLoads/Recommended/DetailView_Arrow", "Recommended Loads Details Arrow", "View", "Inbound List", LoadIdentifierObj);
						}
						else
						{
							_brokerageService.KeystoneALFSessionEvent($"FindLoads/Recommended/DetailView_Arrow", "Recommended Loads Details Arrow", "View", "Outbound List", LoadIdentifierObj);

						}
					}
					else
					{
						_brokerageService.KeystoneALFSessionEvent($"FindLoads/Recommended/DetailView_Arrow", "Recommended Loads Details Arrow", "View", "List", LoadIdentifierObj);
					}
				}
                else
                {
                    if (IsRoundTrip && AppConfiguration.IsRoundTripSearchSelected)
					{
						if (this.selectedtab == "inbound" && OutboundLoad != null)
						{
                            LoadIdentifierObj.IsRecommended = IsRecommendedType;
							LoadIdentifierObj.RecommendationType = RecommendationType;
							_brokerageService.KeystoneALFSessionEvent($"{PageTitle}", "Available Loads Details", "View", "Inbound List",LoadIdentifierObj);
						}
						else
						{
							_brokerageService.KeystoneALFSessionEvent($"{PageTitle}", "Available Loads Details", "View", "Outbound List", LoadIdentifierObj);
						}
					}
					else
					{
                        _brokerageService.KeystoneALFSessionEvent($"{PageTitle}", "Available Loads Details", "View", "List", LoadIdentifierObj);
                    }
                       
                }
                await _navigationService.NavigateAsync("LoadDetailsPage", navigationParams);
            }
            else
            {
                await CheckMailConfrimationStatus();
                if (!StopTimerRE)
                {
                    await _navigationService.NavigateAsync("SignUpPage", null, true, true);
                }
                else
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("RequestEmailPopUpPage", string.Empty);
                    await _navigationService.NavigateAsync("RequestEmailPopUpPage", parameters);
                }
            }
        }
        #endregion

        #region Getter/Setters - for Ldangular HTML Templates

        /// <summary>
        /// Empty for guests, for loads that are not bid-only and for carriers other than
        /// TEFCarrierName. In the remaining case the carrier equals TEFCarrierName, so GetDMPRate
        /// always takes its priceTransactionAmount branch.
        /// </summary>
        public string DMPRateText
        {
            get
            {
                if (AppConfiguration.User.isGuest || !isBidOnly || !string.Equals(AppConfiguration.CarrierCode, AppConfiguration.TEFCarrierName))
                    return string.Empty;
                return GetDMPRate();
            }
        }

        /// <summary>
        /// Uses DMPRate only when the carrier code is non-null and differs from TEFCarrierName; a
        /// null carrier code or the TEF carrier falls through to priceTransactionAmount.
        /// </summary>
        public string GetDMPRate()
        {
            if (AppConfiguration.CarrierCode != null && !AppConfiguration.CarrierCode.Equals(AppConfiguration.TEFCarrierName))
                return $"${CommonUtilities.GetFormattedAmountToTwoDecimalPlaces(DMPRate)}";
            else
                return $"${CommonUtilities.GetFormattedAmountToTwoDecimalPlaces(priceTransactionAmount)}";
        }

        public string RatePerMileDescription
        {
            get
            {
                return GetRatePerMileDescription();
            }
        }

        /// <summary>
        /// For the TEF carrier, the rate is price divided by distance parsed with en-US rules: 1500
        /// over "600" gives 2.5, shown through the two-place formatter with " / Mi". Empty or zero
        /// distance gives "-" and avoids division by zero. Other carriers reformat ratePerMile with
        /// "0.00", so "2.456" becomes "$2.46 / Mi".
        /// </summary>
        public string GetRatePerMileDescription()
        {

            if (AppConfiguration.CarrierCode != null && AppConfiguration.TEFCarrierName != null
                && AppConfiguration.CarrierCode.Equals(AppConfiguration.TEFCarrierName))
            {
                var myculture = new CultureInfo("en-US");
                decimal distanceDecimalValue = string.IsNullOrEmpty(distance) ? 0 : Convert.ToDecimal(distance, myculture);
                if (distanceDecimalValue == 0)
                {
                    return $"-";
                }
                return $"${CommonUtilities.GetFormattedAmountToTwoDecimalPlaces(priceTransactionAmount / distanceDecimalValue)} / Mi";
            }
            else
            {
                if (!string.IsNullOrEmpty(ratePerMile))
                {
                    return $"${decimal.Parse(ratePerMile, System.Globalization.CultureInfo.InvariantCulture).ToString("0.00")} / Mi";
                }
                else
                {
                    return $"-";
                }
            }
        }

        /// <summary>
        /// Shows the window start as day/month/two-digit year without leading zeros; an empty start
        /// gives an empty string.
        /// </summary>
        public string PickupWindowShortDate => FormatShortDateWindow(pickupWindowStart);

        public string PickupWindowHeader => $"{Translate("Dashboard_Pickup")} {PickupWindowShortDate} - {FormatTimeWindow(pickupWindowStart, pickupWindowEnd, true)}";

        /// <summary>
        /// Uses DateTimeOffset.Parse(...).DateTime, which keeps the clock time written in the
        /// string and does not convert to local time. A window from 8:05 to 14:30 gives
        /// "08:05-14:30" condensed or "08:05 - 14:30" otherwise. A non-empty string that Parse
        /// rejects throws.
        /// </summary>
        private string FormatTimeWindow(string startTimeWindow, string endTimeWindow, bool condensed = false)
        {
            if (string.IsNullOrEmpty(startTimeWindow) || string.IsNullOrEmpty(endTimeWindow))
                return string.Empty;

            DateTime startTime = DateTimeOffset.Parse(startTimeWindow).DateTime;
            DateTime endTime = DateTimeOffset.Parse(endTimeWindow).DateTime;
            var seperator = condensed ? "-" : " - ";

            return $"{startTime.Hour.ToString("D2")}:{startTime.Minute.ToString("D2")}{seperator}{endTime.Hour.ToString("D2")}:{endTime.Minute.ToString("D2")}";
        }

        private string FormatShortDateWindow(string dateWindow)
        {
            if (string.IsNullOrEmpty(dateWindow))
                return string.Empty;

            DateTime shortDate = DateTimeOffset.Parse(dateWindow).DateTime;
            return shortDate.ToString("d/M/yy");
        }

        public bool IsOfferExpired => IsExpired;

        /// <summary>
        /// While the warning shows, only the start date and a trailing bullet appear; otherwise
        /// SetPickupDateTime builds the text from both ends of the window. DropOff below follows
        /// the same rule for delivery.
        /// </summary>
        public string Pickup => IsPickUpWarningVisible ? $"{CommonUtilities.DateFormat(pickupWindowStart)} • " : CommonUtilities.SetPickupDateTime(pickupWindowStart,pickupWindowEnd);

        public string DropOff => IsDropOffWarningVisible ? $"{CommonUtilities.DateFormat(deliveryWindowStart)} • " : CommonUtilities.SetPickupDateTime(deliveryWindowStart,deliveryWindowEnd);

        public string FreightAndWeightDescription => $"{FreightWeightText} • {FreightDescriptionText}";

        public string Equipment => equipmentCategoryDescription;

        public string EquipmentAndDescrptionText => Equipment ?? "";

        /// <summary>
        /// The city is shortened and recased by TrimCitySearchFilterText, then ", ", the country
        /// and the zip code are appended unchanged.
        /// </summary>
        public string PickupLocationText => TrimCitySearchFilterText(pickupCity) + ", " + pickupCountry + " " + pickupZipCode;

        public string DeliveryLocationText => TrimCitySearchFilterText(deliveryCity) + ", " + deliveryCountry + " " + deliveryZipCode;

        public string RouteDistanceDescriptionText => Translate("Distance_Text") + ": " + distance + MILES;

        /// <summary>
        /// Uses MILES, not the distance, as the first part. With MILES "mi" and three stops the
        /// result is "mi/3 stops"; with one stop it is "mi/1 stop".
        /// </summary>
        public string RouteDistanceMileStopsCountText => string.Format("{0}/{1} stop{2}", MILES, CommonUtilities.GetStopsCount(numberOfStops), CommonUtilities.GetStopsCount(numberOfStops) > 1 ? "s" : "");

        public string DeadheadMilesDescriptionText => GetDeadheadMilesDescriptionText(deadheadMiles);

        public string DistanceAndDeadHeadText => RouteDistanceDescriptionText + " • "+ DeadheadMilesDescriptionText;

		/// <summary>
		/// Yields null only if commodityDescription is null; setValues stores "" in that case, so
		/// the card normally gets a string.
		/// </summary>
		public string FreightDescriptionText => commodityDescription?.ToUpper().GetTruncatedString(MAX_LENGTH);

        /// <summary>
        /// Only weights above 1 and up to 300000 are shown. The value is truncated to an int and
        /// grouped per the current culture, so 45000.7 becomes "45,000" followed by the unit. Null,
        /// out-of-range or zero weights give "N/A".
        /// </summary>
        public string FreightWeightText => weight > 1 && weight <= 300000  ? $"{(int)weight.Value:n0}{WeightMeasurementUnit}" :"N/A";

        public string PlaceBidText => Translate("Place_Bid_Text").ToUpper();

        public string BuyNowText => Translate("Buy_Now_Text").ToUpper();

        public string DisplayNumber => !string.IsNullOrEmpty(displayNumber) ? displayNumber : "";

        public bool ValidationLoads => IsValidationRequired;

        public string ConfirmLoadReqTexts => IsValidationRequired ? Translate("confirmload4369") : "";

        public string WarningImgSource => IsValidationRequired ? "warning" : "";

        /// <summary>
        /// True only for guests, whatever the load's eligibility.
        /// </summary>
        public bool IsEligilbleForBidBuy => CheckIfEligibleForBidBuy();
        public string HotDealText => Translate("hOTDEAL200");

		public bool IsHotDealVisible { get; set; }
		public bool IsRoundTrip { get; set; }

		private bool CheckIfEligibleForBidBuy()
        {
            if (AppConfiguration.User.isGuest)
            {
                return true;

            }

            return false;
        }

        public bool IsShowBid => DisplayBidButton();

        /// <summary>
        /// Hidden for guests and for the TEF carrier; for everyone else the bid button shows unless
        /// the load has expired.
        /// </summary>
        private bool DisplayBidButton()
        {
            if (AppConfiguration.User.isGuest || (!string.IsNullOrEmpty(AppConfiguration.CarrierCode) && AppConfiguration.CarrierCode.Equals(AppConfiguration.TEFCarrierName)))
            {
                return false;
            }
            if (!IsExpired)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public string StopCount => GetStopCount();


        /// <summary>
        /// Excludes the two end points from the stop count. Five stops give "3" with the plural
        /// key, three stops give "1" with the singular key, and two give "0" with the singular key.
        /// A null or empty list gives "0" with the plural key.
        /// </summary>
        private string GetStopCount()
        {
            if (this.stops != null && this.stops.Count() > 0)
            {
                if (this.stops.Count() - 2 > 1)
                {
                    return $"{this.stops.Count() - 2} {Translate("sTOPSsTOPS1307").ToUpper()}";
                }
                else
                {
                    return $"{this.stops.Count() - 2} {Translate("MoveDetails_Stop_Text").ToUpper()}";
                }
            }
            else
            {
                return $"0 {Translate("sTOPSsTOPS1307").ToUpper()}";
            }
        }

        public bool IsMultiStopNotVisible => CheckIfMultiStop();

        /// <summary>
        /// True only when the list has entries and at most two of them. A null or empty list
        /// returns false, so IsMultiStopVisible is then true.
        /// </summary>
        private bool CheckIfMultiStop()
        {
            if (this.stops != null && this.stops.Count() > 0)
            {
                if (this.stops.Count() - 2 <= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public bool IsMultiStopVisible => !IsMultiStopNotVisible;

        public bool IsShowBuy => DisplayBuyButton();

        private bool DisplayBuyButton()
        {
            return false;
        }

        /// <summary>
        /// Lock flag for LoadBoardBidding; defaults to false and is managed from outside apart from
        /// that method.
        /// </summary>
        public bool IsEnableBidClick { get; set; }

        /// <summary>
        /// Parses with the current culture and rounds to two places via DecimalRoundOff. No space
        /// is added after the colon, and MILES follows the number. An empty value gives the
        /// translated label with ": –".
        /// </summary>
        public string GetDeadheadMilesDescriptionText(string deadheadMiles)
        {
            if (!string.IsNullOrEmpty(deadheadMiles))
            {
                return Translate("Deadhead_Text") + ":" + ValidationUtil.DecimalRoundOff(decimal.Parse(deadheadMiles, CultureInfo.CurrentCulture), 2) + MILES;
            }
            else
            {
                return Translate("Deadhead_Text") + ": –";
            }
        }

        /// <summary>
        /// The pickup and delivery month, day and time texts below are empty when the window start
        /// is empty; GenerateNavigationParametersForBidAndBuy tests them before building the
        /// combined date lines.
        /// </summary>
        public string PickupDateMonthText
        {
            get
            {
                if (!string.IsNullOrEmpty(pickupWindowStart))
                {
                    return CommonUtilities.dateTimeDisplayMonthFormatter(pickupWindowStart);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string DeliverDateMonthText
        {
            get
            {
                if (!string.IsNullOrEmpty(deliveryWindowStart.ToString()))
                {
                    return CommonUtilities.dateTimeDisplayMonthFormatter(deliveryWindowStart.ToString());
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string PickupDateDayText
        {
            get
            {
                if (!string.IsNullOrEmpty(pickupWindowStart))
                {
                    return CommonUtilities.dateTimeDisplayDayFormatter(pickupWindowStart);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string DeliverDateDayText
        {
            get
            {
                if (!string.IsNullOrEmpty(deliveryWindowStart))
                {
                    return CommonUtilities.dateTimeDisplayDayFormatter(deliveryWindowStart);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string PickupTime
        {
            get
            {
                if (!string.IsNullOrEmpty(pickupWindowStart.ToString()))
                {
                    return CommonUtilities.TimeFormatter(pickupWindowStart.ToString());
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string DeliveryTime
        {
            get
            {
                if (!string.IsNullOrEmpty(deliveryWindowStart.ToString()))
                {
                    return CommonUtilities.TimeFormatter(deliveryWindowStart.ToString());
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        #endregion

        #region DetailView 
        #region Bid Buy Not Eligible
        /// <summary>
        /// Fire-and-forget helper that shows a one-button alert with the given title, message and
        /// cancel text.
        /// </summary>
        public  async void ShowPopupInEligibleBidBuy(string Title, string Message, string CancelText)
        {
            await _pageDialogService.DisplayAlertAsync(Title, Message, CancelText);
        }
		#endregion
        #endregion
        /// <summary>
        /// Cities longer than 15 characters are cut to 13 plus "..", so "ABCDEFGHIJKLMNOPQ" becomes
        /// "ABCDEFGHIJKLM.." before lowercasing and ToUpperFirstLetter. A null city would reach
        /// ToLower as null; setValues stores "" instead of null.
        /// </summary>
        private string TrimCitySearchFilterText(string cityText)
		{
			int maxlength = 15;
			string truncatedString = cityText?.Length > maxlength ? cityText?.Substring(0, maxlength - 2) + ".." : cityText;
			return CommonUtilities.ToUpperFirstLetter(truncatedString.ToLower());
		}
	}

}
