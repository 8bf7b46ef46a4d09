using SQLite;
using SQLiteNetExtensions.Attributes;
using SQLiteNetExtensionsAsync.Extensions;
using System;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;

namespace Briralix.DriverMobile.Data
{
    /// <summary>
    /// One settings and sign-up row per driver, with the driver name as primary key so saving again
    /// replaces that driver's row.
    /// </summary>
    public class SignUpConfirmationRecord
    {
        [PrimaryKey]
        public string DriverName { get; set; }

        /// <summary>
        /// Flag to hide the welcome popup on the first screen
        /// </summary>
        public bool HasSignedUpAlready { get; set; }

        /// <summary>
        /// Flag to know if the driving has notified preferences for rewards and survey 
        /// </summary>
        public bool HasNotifyRewardsSetting { get; set; }

        /// <summary>
        /// Flag to hide the rate the app global popup
        /// </summary>
        public bool HasRatedTheAppGlobalSetting { get; set; }

        /// <summary>
        /// Flag to hide the rate the experience popup
        /// </summary>
        public bool HasRatedExperience { get; set; }

        /// <summary>
        /// SUPPORT FOR RATE-THE-EXPERIENCE CAMPAIGN
        /// # of attempts at buying or bidding a load
        /// </summary>
        public int countOfBuyBidAttempts { get; set; }

        /// <summary>
        /// SUPPORT FOR RATE-THE-EXPERIENCE CAMPAIGN
        /// The time stamp when the first attempt was encountered at buying/bidding a load
        /// </summary>
        public DateTime RatedExperienceFirstTimeStamp { get; set; }

        /// <summary>
        /// SUPPORT FOR RATE-THE-EXPERIENCE CAMPAIGN
        /// The time stamp when the user has no more attempts at buying/bidding a load
        /// </summary>
        public DateTime RatedExperienceExhaustedAttemptsTimeStamp { get; set; }

        /// <summary>
        /// Flag to check if the user has logged in
        /// </summary>
        public bool IsLoggedInAlready { get; set; }

        /// <summary>
        ///     Stores the account settings equipment type setting
        /// </summary>
        public string PreferredEquipment { get; set; }

        /// <summary>
        ///     Stores the account settings equipment type code
        /// </summary>
        public string PreferredEquipmentCode{ get; set; }

        /// <summary>
        ///     Stores the account settings length-of-haul setting
        /// </summary>
        public string PreferredLengthOfHaul { get; set; }


        public string PreferredCurrencyCode { get; set; }

        public double PreferredGeoPingInterval { get; set; }

        public bool VoiceCommandEnabled { get; set; }

        public bool GhostModeEnabled { get; set; }
        public bool LocationEnabled { get; set; }
        public bool MapGuidanceShown { get; set; }

        public bool GpsGuidanceShown { get; set; }

        public bool LiveChatGuidanceShown { get; set; }

        public bool LoadSearchGuidanceShown { get; set; }

        public bool IsLocationDisclosureShown { get; set; }

        public bool LiveChatDismissed { get; set; }
        public bool GPSGuidanceDismissed { get; set; }

        /// <summary>
        ///     Store the tier when the user logged in
        /// </summary>
        public string LoyaltyTierLevel { get; set; }

        public DateTime LoyaltyLastTierChangedOn { get; set; }


        public string LicensePlateNumber { get; set; }

        /// <summary>
        /// Compared as a number, so a newer terms version is detected by a higher integer.
        /// </summary>
        public int LastAcceptedTermsAndConditionsVersion { get; set; }

        public DateTime LastAppUpgradeCheckTimeStamp { get; set; }

        public string HomeCity { get; set; }

        public string HomeState { get; set; }

        public string HomeCityRadius { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }        

        public string SessionId { get; set; }

        /// <summary>
        /// GpsTrackingInfo is not a column itself; SQLite-Net Extensions serializes it to text in
        /// gpsTrackingInfoBlobbed when saving and reads it back on load.
        /// </summary>
        [TextBlobAttribute("gpsTrackingInfoBlobbed")]
        public TrackingInfo? GpsTrackingInfo { get; set; }

        /// <summary>
        /// Holds the serialized tracking info; renaming it breaks the attribute above and existing
        /// stored rows.
        /// </summary>
        public string gpsTrackingInfoBlobbed { get; set; }

        public string EUCulture { get; set; }

        public string EULangName { get; set; }
    }

    /// <summary>
    /// A struct, so copies are independent; change a field by assigning the whole value back to
    /// GpsTrackingInfo.
    /// </summary>
    public struct TrackingInfo
    {
        public CommonUtilities.GpsBannerStatus? LastUpdatedTrackingStatus { get; set; }

        public DateTime? LastKnownTrackingTimeByDriveUtc { get; set; }

        public double? LastKnownTrackingLattitude { get; set; }

        public double? LastKnownTrackingLongitude { get; set; }

        public DateTime? TrackingReminderExpiryUtc { get; set; }

        public long? LastKnownBreakIntervalTimeInSeconds { get; set; }

        public string LastEnteredComment { get; set; }

        /// <summary>
        /// Stored as a string, unlike the DateTime driver time, so it is not parsed or compared as
        /// a date here.
        /// </summary>
        public string LastKnownTrackingTimeByFOUtc { get; set; }

        public double? LastKnownTrackingFOLattitude { get; set; }

        public double? LastKnownTrackingFOLongitude { get; set; }

        public string LastKnownFOCity { get; set; }

        public string LastOtherDescription { get; set; }
    }
}
