using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Autofac;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Briralix.DriverMobile.Views.CustomViewCells;
using Styles = Briralix.DriverMobile.Views.ControlTemplates.Styles;

namespace Briralix.DriverMobile {
    public partial class App : PrismApplication {
        /// <summary>
        /// A platform's initializer, when one is passed, adds its own registrations alongside those
        /// in RegisterTypes.
        /// </summary>
        public App(IPlatformInitializer initializer = null) : base(initializer) { }

        /// <summary>The launch screen, inside a navigation page.</summary>
        protected override async void OnInitialized()
        {
            // InitializeComponent loads App.xaml's resources first. The style dictionaries merged
            // after it sit beside them, and all must be in place before the navigation at the end
            // builds the first page.
            InitializeComponent();
            // Set before any page is shown, so a page reading AppVersion sees the installed
            // version string.
            AppConfiguration.AppVersion = AppInfo.VersionString;
            Resources.MergedDictionaries.Add(new Styles.GpsBannerView());
            Resources.MergedDictionaries.Add(new Styles.GuidanceView());
            Resources.MergedDictionaries.Add(new Styles.SegmentedControl());
            // MessagingCenter matches on both the sender type and the exact message text, spaces
            // and spelling included, so a sender must use the same pair or the handler never runs.
            // These subscriptions are made before the first navigation so that messages sent from
            // the launching page are caught. The App is the subscriber and nothing here
            // unsubscribes it, so each handler stays live while the app runs.
            MessagingCenter.Subscribe<NavigationMessage, NavigationParameters>(this, "Navigate To Modal", NavigateToMoveDetailsPage);
            MessagingCenter.Subscribe<NavigationMoveDeatailsMessage, Dictionary<string, object>>(this, "NavigateToStartMove", NavigateToStartMove);
            MessagingCenter.Subscribe<GPSTrackingMessage, NavigationParameters>(this, "AddEnTrackingViewOnMainPage", AddEnTrackingViewOnMainPage);
            // TrackingInfo? lets the sender pass no tracking record.
            MessagingCenter.Subscribe<NavigationTrackingMessage, TrackingInfo?>(this, "NavigateToTrackingReminder", HandleTrackingTimeout);
            // This runs last. The launching page starts inside a NavigationPage so later pages can
            // be pushed onto that stack.
            await NavigationService.NavigateAsync("NavigationPage/LaunchingPage");
        }

        /// <summary>Each page for navigation with its view model, and the services the view models take.</summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each RegisterForNavigation makes a page reachable by its type name, which is the
            // name NavigateAsync takes. A page left out of this list cannot be navigated to.
            containerRegistry.RegisterForNavigation<SearchPlacesPage, SearchPlacesPageViewModel>();
            containerRegistry.RegisterForNavigation<SearchPlacesFilterPage, SearchPlacesFilterPageViewModel>();
            containerRegistry.RegisterForNavigation<PlacesDetailPage, PlacesDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<FuelStationsPage, FuelStationsPageViewModel>();
            containerRegistry.RegisterForNavigation<MapViewPage, MapViewPageViewModel>();
            containerRegistry.RegisterForNavigation<FuelStationsFilterPage, FuelStationsFilterPageViewModel>();
            containerRegistry.RegisterForNavigation<FuelStationsDetailPage, FuelStationsDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<FuelCardProgram, FuelCardProgramViewModel>();
            containerRegistry.RegisterForNavigation<FuelCardSignUpPage, FuelCardSignUpPageViewModel>();
            containerRegistry.RegisterForNavigation<FuelCardEndorsementPage, FuelCardEndorsementPageViewModel>();
            containerRegistry.RegisterForNavigation<DirectionPage, DirectionPageViewModel>();
            containerRegistry.RegisterForNavigation<HoldingPage, HoldingPageViewModel>();
            containerRegistry.RegisterForNavigation<MapGuidancePage, MapGuidancePageViewModel>();
            // DependencyService.Get finds the platform implementation declared with a Dependency
            // attribute. It returns null when the platform registers none.
            containerRegistry.RegisterInstance(DependencyService.Get<ICheckApplicationInstallationStatus>());
            // One BrokerageService is made here and handed to both containers. View models
            // resolved by Prism and code calling DependencyService.Get therefore share its state.
            var brokerageService = new BrokerageService();
            DependencyService.RegisterSingleton<IBrokerageService>(brokerageService);
            containerRegistry.RegisterInstance<IBrokerageService>(brokerageService);
            containerRegistry.RegisterInstance(DependencyService.Get<Common.Contracts.IDeviceSettingsService>());
            // Needed for the "NavigationPage/LaunchingPage" path that OnInitialized navigates to.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<LaunchingPage, LaunchingPageViewModel>();
            // My loads: TaskRunner starts the auto-start-move manager after each online task.
            DependencyService.Register<ITaskManagerAutoStartMove, TaskManagerAutoStartMovesService>();
            containerRegistry.RegisterForNavigation<AssignedLoadsPage, AssignedLoadsPageViewModel>();
            containerRegistry.RegisterForNavigation<ArrivedAtOriginPage, ArrivedAtOriginPageViewModel>();
            containerRegistry.RegisterForNavigation<DepartedOriginPage, DepartedOriginPageViewModel>();
            containerRegistry.RegisterForNavigation<ArrivedAtDestinationPage, ArrivedAtDestinationPageViewModel>();
            containerRegistry.RegisterForNavigation<DepartedDestinationPage, DepartedDestinationPageViewModel>();
            // Starting a move pings the device's position (GPSTrackingService over the device's location).
            DependencyService.Register<Common.Contracts.IEssentialsGeoLocationService, EssentialsGeoLocationService>();
            DependencyService.Register<Common.Contracts.IGeolocatorService, Geolocator>();
            // The container's singleton is its own GPSTrackingService. The DependencyService
            // registration further down makes a separate one, so the two containers do not share
            // an instance.
            containerRegistry.RegisterSingleton<IGPSTrackingService, GPSTrackingService>();
            containerRegistry.RegisterForNavigation<StartMovePage, StartMovePageViewModel>();
            containerRegistry.RegisterForNavigation<AddNewDriversResultPage, AddNewDriversResultPageViewModel>();
            containerRegistry.RegisterForNavigation<CheckCallsPopUpPage, CheckCallsPopUpPageViewModel>();
            containerRegistry.RegisterForNavigation<MoveDetailsPage, MoveDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<MovementDetailsPage, MovementDetailsPageViewModel>();
            // Sign-in: the login provider, the stored credentials and the pages to the home tabs.
            containerRegistry.RegisterInstance(DependencyService.Get<ICredentialsService>());
            // Register rather than RegisterSingleton, so each resolve gets a new LoginProvider.
            containerRegistry.Register<Common.ILoginProvider, Services.LoginProvider>();
            containerRegistry.RegisterForNavigation<LoginView, LoginViewModel>();
            containerRegistry.RegisterForNavigation<LoginPopUp, LoginPopUpViewModel>();
            containerRegistry.RegisterForNavigation<ForgotPasswordWebPage, ForgotPasswordWebPageViewModel>();
            containerRegistry.RegisterForNavigation<TermsAndConditionsPage, TermsAndConditionsPageViewModel>();
            containerRegistry.RegisterForNavigation<PrivacyPolicyPage, PrivacyPolicyPageViewModel>();
            containerRegistry.RegisterForNavigation<CarrierSelectionPage, CarrierSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<BackgroundLocationDisclosurePage, BackgroundLocationDisclosurePageViewModel>();
            // Registered twice: once under its type name here and once under "MainNavigationPage"
            // below. Both names open the same page type.
            containerRegistry.RegisterForNavigation<BrokerageTabbedPage>();
            // The tracking notification's taps (MainActivity.OnNewIntent) open the signed-in home by this name.
            containerRegistry.RegisterForNavigation<BrokerageTabbedPage>("MainNavigationPage");
            containerRegistry.RegisterForNavigation<TrackALoadPage, TrackALoadPageViewModel>();
            containerRegistry.RegisterForNavigation<LocationServicePage, LocationServicePageViewModel>();
            containerRegistry.RegisterForNavigation<TutorialsWelcomePage, TutorialsWelcomePageViewModel>();
            containerRegistry.RegisterForNavigation<TutorialsPage, TutorialsPageViewModel>();
            containerRegistry.RegisterForNavigation<SignUpPage, SignUpPageViewModel>();
            containerRegistry.RegisterForNavigation<SignUpConfirmationPage, SignUpConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadSearchByPlateNumberPage, LoadSearchByPlateNumberPageViewModel>();
            containerRegistry.RegisterForNavigation<ActionSheetPage, ActionSheetPageViewModel>();
            containerRegistry.RegisterForNavigation<ProfileMainPage, ProfileMainPageViewModel>();
            containerRegistry.RegisterForNavigation<SettingsPage, SettingsPageViewModel>();
            containerRegistry.RegisterForNavigation<EditUserProfilePage, EditUserProfilePageViewModel>();
            containerRegistry.RegisterForNavigation<EditProfileSuccessPage, EditProfileSuccessPageViewModel>();
            containerRegistry.RegisterForNavigation<ContactSupportPage, ContactSupportPageViewModel>();
            containerRegistry.RegisterForNavigation<ContactSupportSuccessPage, ContactSupportSuccessPageViewModel>();
            containerRegistry.RegisterForNavigation<CurrencySelectionPage, CurrencySelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<ManageMyFleetPage, ManageMyFleetPageViewModel>();
            containerRegistry.RegisterForNavigation<DeleteDriverConfirmationPage, DeleteDriverConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<AddNewDriversPage, AddNewDriversPageViewModel>();
            containerRegistry.RegisterForNavigation<LiveChatPage, LiveChatPageViewModel>();
            containerRegistry.RegisterForNavigation<DeletePopupPage, DeletePopupPageViewModel>();
            containerRegistry.RegisterForNavigation<DriverIncompleteLoadErrorPage, DriverIncompleteLoadErrorPageViewModel>();
            // load search: results, its popup and guidance; the guest's tabs
            containerRegistry.RegisterForNavigation<LoadSearchResultsPage, LoadSearchResultsPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadSearchResultsPopUpPage, LoadSearchResultsPopUpPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadSearchGuidancePage, LoadSearchGuidancePageViewModel>();
            containerRegistry.RegisterForNavigation<ContinueAsGuestTabbedPage, ContinueAsGuestTabbedPageViewModel>();
            // Tracking: TaskRunner starts the offline replay once online; MainActivity.OnResume the reminder check.
            DependencyService.Register<ITaskManagerService, TaskManagerOfflineService>();
            DependencyService.Register<ITrackingReminderService, TrackingReminderService>();
            // TaskRunner's start-move replay and ping timer take the tracking service from here.
            DependencyService.Register<IGPSTrackingService, GPSTrackingService>();
            containerRegistry.RegisterForNavigation<DriverStatusPage, DriverStatusPageViewModel>();
            containerRegistry.RegisterForNavigation<TrackingPopupPage, TrackingPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<LocationTrackingPage, LocationTrackingPageViewModel>();
            containerRegistry.RegisterForNavigation<ShareLocationTrackingPage, ShareLocationTrackingPageViewModel>();
            containerRegistry.RegisterForNavigation<GuidancePage, GuidancePageViewModel>();
            // Paperwork: POD photos, crop, preview, upload result, eBOL signature, discrepancy.
            containerRegistry.RegisterInstance(DependencyService.Get<IEmailClientService>());
            containerRegistry.RegisterForNavigation<SubmitPaperworkPage, SubmitPaperworkPageViewModel>();
            containerRegistry.RegisterForNavigation<SubmitPaperworkPageForNA, SubmitPaperworkPageForNAViewModel>();
            containerRegistry.RegisterForNavigation<SubmitPaperworkAlertPage, SubmitPaperworkAlertPageViewModel>();
            containerRegistry.RegisterForNavigation<PhotoCroppingPage, PhotoCroppingPageViewModel>();
            containerRegistry.RegisterForNavigation<PODPreviewPage, PODPreviewPageViewModel>();
            containerRegistry.RegisterForNavigation<ToastPage>();
            containerRegistry.RegisterForNavigation<PODPopups, PODPopupsViewModel>();
            containerRegistry.RegisterForNavigation<RequesteBolESignaturePage, RequesteBolESignaturePageViewModel>();
            containerRegistry.RegisterForNavigation<EBolSuccessAndErrorPopUpPage, EBolSuccessAndErrorPopUpPageViewModel>();
            containerRegistry.RegisterForNavigation<AddDiscrepanciesPage, AddDiscrepanciesPageViewModel>();
            containerRegistry.RegisterForNavigation<PDFWebViewPage, PDFWebViewPageViewModel>();
            containerRegistry.RegisterForNavigation<RateConErrorPopup, RateConErrorPopupViewModel>();
            containerRegistry.RegisterForNavigation<RateYourExperiencePage, RateYourExperiencePageViewModel>();
            containerRegistry.RegisterForNavigation<ThankATruckerPage, ThankATruckerPageViewModel>();
            containerRegistry.RegisterForNavigation<AddDispatchPage, AddDispatchPageViewModel>();
            containerRegistry.RegisterForNavigation<AssignMoveToDriverPage, AssignMoveToDriverPageViewModel>();
            // rewards and voice
            containerRegistry.RegisterForNavigation<CarrierRewardsPage, CarrierRewardsPageViewModel>();
            containerRegistry.RegisterForNavigation<CarrierScorePage, CarrierScorePageViewModel>();
            containerRegistry.RegisterForNavigation<CarrierRewardsTransactionsSummaryPage, CarrierRewardsTransactionsSummaryPageViewModel>();
            containerRegistry.RegisterForNavigation<CongratulationsPage, CongratulationsPageViewModel>();
            containerRegistry.RegisterForNavigation<TermsAndConditionsCarrierRewardsPage, TermsAndConditionsCarrierRewardsPageViewModel>();
            containerRegistry.RegisterForNavigation<ListeningToVoicePage, ListeningToVoicePageViewModel>();
            containerRegistry.RegisterForNavigation<KeywordsPage, KeywordsPageViewModel>();
            containerRegistry.RegisterForNavigation<LanguageSelectionPage, LanguageSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<LanguagePopupPage, LanguagePopupPageViewModel>();
            // end rewards and voice
            // booking
            containerRegistry.RegisterForNavigation<LoadBoardPlaceBidPage, LoadBoardPlaceBidPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadboardBuyNowPage, LoadboardBuyNowPageViewModel>();
            containerRegistry.RegisterForNavigation<PlaceBidSuccessModal, PlaceBidSuccessModalViewModel>();
            containerRegistry.RegisterForNavigation<BidBuyConfirmationPage, BidBuyConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadBoardPopUpsPage, LoadBoardPopUpsPageViewModel>();
            containerRegistry.RegisterForNavigation<CounterOfferConfirmationPage, CounterOfferConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<CounterOfferAcceptRejectConfirmationPage, CounterOfferAcceptRejectConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<CounterOfferPage, CounterOfferPageViewModel>();
            containerRegistry.RegisterForNavigation<BidFilterPage, BidFilterPageViewModel>();
            containerRegistry.RegisterForNavigation<RoundTripRatingPopupPage, RoundTripRatingPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<MyOffersPage, MyOffersPageViewModel>();
            // end booking
            // load board
            containerRegistry.RegisterForNavigation<MultipleEquipmentSelectionPage, MultipleEquipmentSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<AutoSuggestLocationPage, AutoSuggestLocationPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadSearchPage, LoadSearchPageViewModel>();
            containerRegistry.RegisterForNavigation<SavedSearchPage, SavedSearchPageViewModel>();
            containerRegistry.RegisterForNavigation<EditSavedSearchPage, EditSavedSearchPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadDetailsPage, LoadDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadDetailsMapPage, LoadDetailsMapPageViewModel>();
            // Reads back the DependencyService registration made earlier in this method, so this
            // line must stay after that Register call. Before it, Get finds no implementation.
            // Prism and DependencyService then hold the same instance.
            containerRegistry.RegisterInstance(DependencyService.Get<ITaskManagerAutoStartMove>());
            containerRegistry.RegisterForNavigation<MultiStopPage, MultiStopPageViewModel>();
            containerRegistry.RegisterForNavigation<RequestEmailPopUpPage, RequestEmailPopUpPageViewModel>();
            containerRegistry.RegisterForNavigation<EmailConfirmationPopUpPage, EmailConfirmationPopUpPageViewModel>();
            containerRegistry.RegisterForNavigation<HomePreferencesPage, HomePreferencesPageViewModel>();
            containerRegistry.RegisterForNavigation<EquipmentSelectionPage, EquipmentSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<HaulSelectionPage, HaulSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<AvailableReloadsPage, AvailableReloadsPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadRequirmentsConfirmationPage, LoadRequirmentsConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<RecommendedLoadsPage, RecommendedLoadsPageViewModel>();
            // end load board
            // trucks
            containerRegistry.RegisterForNavigation<PostATruckPage, PostATruckPageViewModel>();
            containerRegistry.RegisterForNavigation<PostATruckSuccessPopupPage, PostATruckSuccessPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<PostedTrucksPage, PostedTrucksPageViewModel>();
            containerRegistry.RegisterForNavigation<NotificationSettingsPage, NotificationSettingsPageViewModel>();
            containerRegistry.RegisterForNavigation<RequestLoadsLandingPage, RequestLoadsLandingPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadAvailabilityRequestDetailsPage, LoadAvailabilityRequestDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<LoadAvailabilityConfirmationPage, LoadAvailabilityConfirmationPageViewModel>();
            // end trucks
            // round trip
            containerRegistry.RegisterForNavigation<RoundTripSummaryPage, RoundTripSummaryPageViewModel>();
        }

        /// <summary>
        /// Each call returns a new card, so no view is shared between rows.
        /// </summary>
        private static object CreateLoadsCard() => new LoadsCard();

        private static object CreateLoadsRecommendedCard() => new LoadsCard();

        private static object CreateLoadsCardForAvailableLoads() => new LoadsCardForAvailableLoads();

        private static object CreateLoadsCardForAvailableLoadsWithPostATruck() => new LoadsCardForAvailableLoadsWithPostATruck();

        /// <summary>
        /// Tracking goes on after a break: the driver is driving again from where the device is now.
        /// </summary>
        private static async Task SaveTrackingInfoInDB(Location currentLocation)
        {
            // When no record is stored yet, a new one is made, so the first save still records
            // that driving resumed.
            var trackingInfo = await DatabaseInstance.SignUpDatabase.GetTrackingInfo() ?? new TrackingInfo();
            trackingInfo.LastUpdatedTrackingStatus = CommonUtilities.GpsBannerStatus.Driving;
            trackingInfo.LastKnownTrackingTimeByDriveUtc = DateTime.UtcNow;
            // A null location stores null coordinates, while the status and time are still
            // updated.
            trackingInfo.LastKnownTrackingLattitude = currentLocation?.Latitude;
            trackingInfo.LastKnownTrackingLongitude = currentLocation?.Longitude;
            // Any pending tracking reminder expiry is dropped along with the break.
            trackingInfo.TrackingReminderExpiryUtc = null;
            await DatabaseInstance.SignUpDatabase.SaveTrackingInfo(trackingInfo);
        }

        /// <summary>
        /// Only full internet access counts. ConstrainedInternet (such as a sign-in portal), Local,
        /// None and Unknown all give false.
        /// </summary>
        public static bool IsInternetOn() => Connectivity.NetworkAccess == NetworkAccess.Internet;

        /// <summary>A driver has signed in (not a guest).</summary>
        public static bool IsUserLoggedIn => AppConfiguration.User != null && !AppConfiguration.User.isGuest;

        /// <summary>
        /// Null when no user preference is loaded, so callers must handle a missing code.
        /// </summary>
        public static string CurrencyCode => AppConfiguration.UserPreference?.preferredCurrencyCode;

        public static bool VoiceCommandOptionInSettings { get; set; }

        public static bool NavigateToLoadboardForDeepLink { get; set; }

        /// <summary>
        /// Starts empty rather than null, so it can be read before any deep link arrives.
        /// </summary>
        public static string PostedTruckIdFromDeepLink { get; set; } = string.Empty;
    }
}
