/*
 * Keeps app-wide settings and session state as static members of one class, so any code can read
 * or change them without holding an instance. Compile-time constants hold the service and identity
 * endpoints, client credentials, analytics and map keys, and timing values. Everything else is a
 * mutable static property or field. Each one starts at its initializer or its default and keeps
 * whatever value was last written. Nothing in this class resets or guards these values, so a busy
 * or in-progress flag stays set until some caller clears it.
 */
using System.Collections.Generic;
using Briralix.DriverMobile.Common.Events;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.Common
{
    public static class AppConfiguration
    {
        /// <summary>
        /// Like the other auto-properties without an initializer, this starts as null (false for
        /// bools) until some caller assigns it.
        /// </summary>
        public static string DriverUsername { get; set; }
        public static string DriverPhoneNumber { get; set; }
        /// <summary>
        /// Holds the signed-in user. BriralixUser's == operator compares name, role and sub, so two
        /// distinct instances with equal values for those fields compare equal.
        /// </summary>
        public static BriralixUser User { get; set; }
        public static string LicensePlateNumber { get; set; }
        public static string AppVersion;
		/// <summary>
		/// A const is copied into each calling assembly at compile time, so changing this or any
		/// other const here takes a rebuild of the code that uses it.
		/// </summary>
		public const bool IsEurope = true;

		#region AppCenter
		public const string AppCenteriOSKey = "YOUR_APPCENTER_IOS_KEY";
        public const string AppCenterAndroidKey = "YOUR_APPCENTER_ANDROID_KEY";
        #endregion

        #region Connect
        public const string SupportEmail = "connectcarriersupport@company.example";
        public const string SignUpUrl = "";
        #endregion Connect api

        #region RelayServer
        public static string DevicePushRegistrationToken { get; set; }
        public static bool IsBackground { get; set; }

        public static string SessionId { get; set; }

        public static string CarrierCode { get; set; }

        public static string CarrierName { get; set; }

        public static UserPreference UserPreference { get; set; }

        public static string LastTransactedLoad { get; set; }

        public static bool OfflineModeEnabled = true;

        public static bool IsGoToDeviceSettingInProcess { get; set; }

        public static bool IsPODUploadInProgress { get; set; }

        public static bool IsPermissionCheckBusy = false;

        public static bool IsComingFromNotification = false;

        public static bool IsComingFromBidsNotification = false;

        public static bool IsNotificationShown = false;

        public static bool IsCriticalUpdate = false;

        public static bool IsLoadboardDataFetchInProgress { get; set; }

        public static bool IsTrackingReminderOpen { get; set; }

        #endregion

        #region TimeOuts

            /// <summary>
            /// A mutable field rather than a const, so code can change the period at run time. The
            /// starting value of 180 seconds is three minutes.
            /// </summary>
            public static double TimeOutPeriod = 180;//In Seconds

        #endregion

        #region GuidanceCalculation
            /// <summary>
            /// Nullable, so null stands for no launch time recorded. It stays null until some
            /// caller assigns a time.
            /// </summary>
            public static System.DateTime? GpsGuidanceLaunchTime { get; set; }

            public static System.DateTime? LiveChatGuidanceLaunchTime { get; set; }

            public static System.DateTime? CheckGpsTrackingLaunchTime { get; set; }

        #endregion


        public static string TrackALoadPhoneNumber = string.Empty;

        /// <summary>
        /// Read from the BRIRALIX_SERVICE_BASE_URL environment variable when it is set.
        /// </summary>
        public static readonly string ServiceBaseUrl = System.Environment.GetEnvironmentVariable("BRIRALIX_SERVICE_BASE_URL") ?? "https://apiconnecteu.company.example/Briralix.DriverMobile.Apiv2";
        /// <summary>
        /// Configuration declares the same token server address and client secret text, so changing
        /// one copy leaves the other unchanged.
        /// </summary>
        public const string ClientId = "YOUR_CLIENT_ID";
        public const string ClientSecret = "YOUR_CLIENT_SECRET";
        public const string TokenServerBaseUrl = "https://id-eu.company.example";

        public const string GoogleMapAPIKey = "YOUR_GOOGLE_MAPS_API_KEY";

        public const string UxCamApiKey = "YOUR_UXCAM_API_KEY";

        #region SavedSearch

        public static string ActiveSavedSearchName { get; set; }

        #endregion

        #region BidsNotification

            public static string BidsNotificationTripCode { get; set; }

            public static bool IsBidsNavInProgress { get; set; }

        #endregion

        public static bool IsLiveChatNavigating { get; set; }

        public static bool IsGPSNavigating { get; set; }

        public static bool IsComingToLoadsFirstTime { get; set; }

        public static bool IsLiveChatVisible { get; set; }

        public static bool IsSavedSearchNotification { get; set; }

        public static bool IsPostedTruckNotification { get; set; }

        /// <summary>
        /// Location values, including latitude and longitude, are kept as strings, so any numeric
        /// use needs parsing first.
        /// </summary>
        public static string CurrentCity { get; set; }
        public static string CurrentState { get; set; }
        public static string CurrentLongitude { get; set; }
        public static string CurrentLatitude { get; set; }

        public static bool IsGhostModeEnabled = false;

        public static bool IsLocationEnabled = false;
        #region Multilingual
        /// <summary>
        /// Starts as the culture name en-US. LanguageDisplayed has no initializer and stays null
        /// until set.
        /// </summary>
        public static string LanguageSelected { get; set; } = "en-US";
        public static string LanguageDisplayed { get; set; }

        #endregion

        #region Arrival/Departure

            public static string ActiveStartMoveModelOrderId = null;

        #endregion

        #region CarrierLoyalty

        public static bool IsFuelProgramEnrolled { get; set; } = false;

            public static bool IsCarrierLoyaltyEnabled = true;

            public static bool DisplayCarrierScoreAgain = true;

            public static bool FirstTimeCarrierLoyaltyCheckDone = false;

            public static bool DisplayNotActiveCarrierBanner = true;
            
            public static string TEFCarrierName { get; set; } = "2-2-XPOLBUMI";
            
            public static bool HasAcceptedTermsAndConditionsCarrierRewards = false;

            /// <summary>
            /// The load board's own mark that the carrier's terms were accepted; while it is false
            /// the board reads the carrier's acceptance once a session.
            /// </summary>
            public static bool HasAcceptedTermsAndConditions = false;

            /// <summary>
            /// True while a spoken command is being carried out.
            /// </summary>
            public static bool VoiceCommandIsBusy { get; set; }
        
        #endregion

        #region RoundTrip
            public static bool IsReloadsEnabled { get; set; } = true;

            public static bool IsOutboundSelectionFirstTime { get; set; } = true;

            public static bool IsBuildRoundTripClicked = false;

            public static bool IsRoundTripFeatureVisible = true;

            public static string RoundTripKeyStoneSearchId { get; set; }

            public static bool IsOutBoundMessagingCenter = false;

            public static bool IsRoundTripSearchClicked = true;

            public static bool IsComingToSearchFirstTime = true;

            public static bool IsRoundTripSearchSelected { get; set; } = true;

            public static bool IsSearchCommandClicked = false;
            #endregion

        #region Polices

            public static bool IsPolicyAccepted = true;

        #endregion

        #region OutBound Messaging Center

            /// <summary>
            /// Starts as an empty string rather than null, so callers can append to it or compare
            /// it without a null check.
            /// </summary>
            public static string GeopingComments { get; set; } = string.Empty;
            public static bool SendEventToKeyStone = false;

            public static bool ReselectRoundTrip { get; set; }

        #endregion

            public static bool IsEquipmentListOpen = false;

            public static bool IsRateYourExperienceDisplayedPerSession { get; set; } = false;

            public static bool ShowRateYourExperience;

            public static bool IsFirstTimeSendGeoPingOnAppStart;

        #region Search
            public static bool IsRecommedndedLoads = false;
        #endregion

        #region AppUpgrade
            public static bool IsAppUpgradeCheckComplete = false;
        #endregion

		#region PastLoadsFilter
		public static string EUSearchIdentifier { get; set; } = "truck";
        #endregion

        #region Tab Switch
        public static bool TabSwitched = false;
        public static string CurrentTab { get; set; } = null;
		#endregion

		#region UserConfig
		/// <summary>
		/// Created at type initialization, so it is non-null unless a caller assigns null through
		/// the public setter.
		/// </summary>
		public static AppConfigDetails appConfigDetails { get; set; } = new AppConfigDetails();
		#endregion

		#region TripCode

		/// <summary>
		/// Starts as an empty list. The list itself is mutable, so callers can add and remove ids
		/// in place without using the setter.
		/// </summary>
		public static List<string> ActiveMoveIds { get; set; } = new List<string>();
        #endregion

        #region Application Dictionary
        /// <summary>
        /// Holds values of any type under string keys, and readers must cast each value back. The
        /// indexer throws KeyNotFoundException for a missing key, while TryGetValue does not.
        /// </summary>
        public static Dictionary<string, object> ApplicationDictionary { get; set; } = new Dictionary<string, object>();
		#endregion
        #region EnableTracking
        /// <summary>
        /// A mutable counter starting at zero, unlike the AUTO_TRACKING constants below, which are
        /// fixed at compile time.
        /// </summary>
        public static int ESCALATION_COUNT_ENABLE_TRACKING = 0;
        #endregion

        #region AutoTracking
        public const int AUTO_TRACKING_THREAD_INTERVAL = 8;
        public const int AUTO_TRACKING_NOTIFICATION_INTERVAL_IN_MIN = 30;
        public const int AUTO_TRACKING_DURATION_BEFORE_START_WINDOW = 2;
        public const int MOVE_STATUS_BEFORE_START_WINDOW = 6;
        public const int AUTO_TRACKING_START_WINDOW_MIN = 0;
        #endregion

        #region RequestLoadsPopup
        public const double REQUEST_LOADS_POPUP_INTERVAL = 30000;
        public const double REQUEST_LOADS_POPUP_DURATION = 10000;
        #endregion

        /// <summary>
        /// A plain public counter starting at zero that any code can read or change. Nothing in
        /// this class increments or decrements it.
        /// </summary>
        public static int CountDBConnection = 0;
    }
}
