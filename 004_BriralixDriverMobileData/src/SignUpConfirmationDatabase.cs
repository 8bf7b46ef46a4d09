/*
 * Keeps one SQLite table of SignUpConfirmationRecord rows on an encrypted connection, and reads
 * and writes per-driver settings in it keyed by the DriverName column. Most methods share one
 * shape. They query rows whose DriverName equals AppConfiguration.User.name, change fields on the
 * first match and call UpdateAsync, or else InsertAsync a new record holding only the name and the
 * new values. Some methods store app-wide values instead, on rows whose DriverName is a fixed
 * sentinel string, so those rows share the table with driver rows. The rate-your-experience pair
 * keeps a prompt counter and two timestamps and returns 1 to show a rating prompt and 0 not to.
 * Most methods catch their own exceptions and hand back 0, null or false; a few also send the
 * error text on the MessagingCenter "LogMsg" message.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;

namespace Briralix.DriverMobile.Data
{
    /// <summary>
    /// An instance uses two connections. database is opened by the constructor. oldDatabase is
    /// public and is never assigned here, so it must be set before ImportFromBackup runs.
    /// </summary>
    public class SignUpConfirmationDatabase
    {
        /// <summary>
        /// Encrypted connection opened by the constructor; every read and write in this class goes
        /// through it, except ImportFromBackup's reads and deletes on the source store.
        /// </summary>
        public SQLiteAsyncConnection database;
        /// <summary>
        /// Source store read by ImportFromBackup; nothing in this class opens it.
        /// </summary>
        public SQLiteAsyncConnection oldDatabase;
        /// <summary>
        /// Static, so its single permit is shared by every instance. Only SaveTrackingInfo waits on
        /// it, which runs its read-then-insert one caller at a time so two calls cannot both find
        /// no row and both insert.
        /// </summary>
        static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Upserts the signed-in driver's preference fields. The caller's item has its DriverName
        /// overwritten first, so any name it carried is ignored and the caller's object is changed.
        /// Returns 0 whether it updated, inserted or caught an exception.
        /// </summary>
        public async Task<int> SaveUserPreferences(SignUpConfirmationRecord item)
        {
            int status = 0;
            try
            {
                item.DriverName = AppConfiguration.User.name;
                // Only element 0 of the result is used below; if several rows share the name, the
                // others are left unchanged.
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == item.DriverName).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    // On update only these four fields are copied onto the stored row; every other
                    // column, such as the licence plate or currency, keeps its stored value.
                    recordAvailable[0].PreferredEquipment = item.PreferredEquipment;
                    recordAvailable[0].PreferredEquipmentCode = item.PreferredEquipmentCode;
                    recordAvailable[0].PreferredLengthOfHaul = item.PreferredLengthOfHaul;
                    recordAvailable[0].VoiceCommandEnabled = item.VoiceCommandEnabled;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    // With no row yet, the whole item is inserted as given, so any other fields
                    // the caller set on it are stored too.
                    await database.InsertAsync(item);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                // The exception is dropped without logging. This also covers a null
                // AppConfiguration.User, which fails while the query above is built.
                _ = ex.Message;
            }
            return status;
        }

        //Saving UserPreferences on the condition: if item is of type Terms&Conditions or LastAppUpgradeCheckTimeStamp
        public async Task<SignUpConfirmationRecord> SaveAppVersionUpgradeTimeStampAndTermsAndConditionsVersion(int TermsAndConditionsVersion = 0, DateTime LastAppUpgradeCheckTimeStamp = default(DateTime), string userName = "")
        {
            // Looks the record up through GetUserPreferences, which falls back to the signed-in
            // user when userName is empty and returns null when no row matches. This call sits
            // outside the try, so anything it throws reaches the caller rather than the catch
            // below.
            SignUpConfirmationRecord recordAvailable = await this.GetUserPreferences(userName);
            try
            {
                if (recordAvailable != null)
                {
                    // Default arguments mean leave unchanged: a default DateTime or a version of 0
                    // is never written. For example, passing only TermsAndConditionsVersion = 4
                    // updates that column and keeps the stored timestamp.
                    if (LastAppUpgradeCheckTimeStamp != default(DateTime))
                        recordAvailable.LastAppUpgradeCheckTimeStamp = LastAppUpgradeCheckTimeStamp;
                    if (TermsAndConditionsVersion != 0)
                        recordAvailable.LastAcceptedTermsAndConditionsVersion = TermsAndConditionsVersion;
                    await database.UpdateAsync(recordAvailable);
                }
                else
                {
                    recordAvailable = new SignUpConfirmationRecord();
                    bool pref = false;
                    // The new record takes AppConfiguration.User.name even when a different
                    // userName was passed for the lookup.
                    recordAvailable.DriverName = AppConfiguration.User.name;
                    if (LastAppUpgradeCheckTimeStamp != default(DateTime))
                    {
                        recordAvailable.LastAppUpgradeCheckTimeStamp = LastAppUpgradeCheckTimeStamp;
                        pref = true;
                    }
                    if (TermsAndConditionsVersion != 0)
                    {
                        recordAvailable.LastAcceptedTermsAndConditionsVersion = TermsAndConditionsVersion;
                        pref = true;
                    }
                    // pref records whether any value was supplied. With both arguments at their
                    // defaults nothing is inserted, and the unsaved record built above is still
                    // returned to the caller.
                    if (pref)
                        await database.InsertAsync(recordAvailable);
                }
            }
            catch (Exception ex)
            {
                LoggerMessage logmsg = new LoggerMessage();
                // The log line carries the method name, the exception message, the stack trace and
                // the local time.
                logmsg.LogMessage = $" SignUpConfirmationDatabase:SaveAppVersionUpgradeTimeStampAndTermsAndConditionsVersion {ex.Message} {ex.StackTrace}: {DateTime.Now.ToString()}";
                MessagingCenter.Send<LoggerMessage>(logmsg, "LogMsg");
                // After a failure the caller gets null, not the partly changed record.
                recordAvailable = null;
            }
            return recordAvailable;
        }

        /// <summary>
        /// Upserts only LicensePlateNumber for the signed-in driver. A newly inserted row holds
        /// just the name and plate, and every other column keeps its default. The status is 0 on
        /// every path.
        /// </summary>
        public async Task<int> SaveLicencePlateNumber(string licencePlateNUmber)
        {
            int status = 0;
            try
            {
                // The lambda reads AppConfiguration.User.name, so a signed-in user is needed;
                // without one the failure ends in the catch below.
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].LicensePlateNumber = licencePlateNUmber;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        LicensePlateNumber = licencePlateNUmber
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Same lookup-then-update-or-insert steps as SaveLicencePlateNumber, writing only
        /// PreferredLengthOfHaul. SaveUserPreferences writes the same column, so the later of the
        /// two calls wins.
        /// </summary>
        public async Task<int> SaveHaulPreference(string haulPreference)
        {
            int status = 0;
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].PreferredLengthOfHaul = haulPreference;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        PreferredLengthOfHaul = haulPreference
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Writes only PreferredCurrencyCode. SaveUserPreferences does not copy this column on
        /// update, so calling it afterwards leaves the currency in place.
        /// </summary>
        public async Task<int> SaveCurrencyPreference(string preferredCurrencyCode)
        {
            int status = 0;
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].PreferredCurrencyCode = preferredCurrencyCode;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        PreferredCurrencyCode = preferredCurrencyCode
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Name and code are written in the same UpdateAsync or InsertAsync, so the stored pair
        /// always comes from one call.
        /// </summary>
        public async Task<int> SaveEquipmentPreference(string equipmentPreference, string equipmentCode)
        {
            int status = 0;
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].PreferredEquipment = equipmentPreference;
                    recordAvailable[0].PreferredEquipmentCode = equipmentCode;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        PreferredEquipment = equipmentPreference,
                        PreferredEquipmentCode = equipmentCode
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Upserts VoiceCommandEnabled; SaveUserPreferences also writes this flag on update, so the
        /// last writer wins.
        /// </summary>
        public async Task<int> SaveVoiceBetaPreference(bool voicePreference)
        {
            int status = 0;
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].VoiceCommandEnabled = voicePreference;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        VoiceCommandEnabled = voicePreference
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// The interval is stored exactly as passed; 0 or a negative value is saved as is.
        /// </summary>
        public async Task<int> SaveTrackingTimePreference(double GeoPingInterval)
        {
            int status = 0;
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].PreferredGeoPingInterval = GeoPingInterval;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        PreferredGeoPingInterval = GeoPingInterval
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Stores IsLoggedInAlready on the current driver's row, so the flag is kept per DriverName
        /// and a different signed-in name reads a different row.
        /// </summary>
        public async Task<int> SaveLoggedInPreference(bool LoggedInPreference)
        {
            int status = 0;
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].IsLoggedInAlready = LoggedInPreference;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        IsLoggedInAlready = LoggedInPreference
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Returns a plain Task, so callers learn only that the call finished; a failure ends
        /// silently in the catch.
        /// </summary>
        public async Task SaveGhostModePreference(bool isGhostMode)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].GhostModeEnabled = isGhostMode;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        GhostModeEnabled = isGhostMode
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// Upserts LocationEnabled with the same steps as SaveGhostModePreference and the same
        /// silent catch.
        /// </summary>
        public async Task SaveLocationPreference(bool isLocationEnabled)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].LocationEnabled = isLocationEnabled;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        LocationEnabled = isLocationEnabled
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// Returns the first row for userName, or for the signed-in user when userName is blank.
        /// With no signed-in user and an empty name, it returns null before touching the database.
        /// A missing row and a caught error both give null; only the error case also sends a LogMsg
        /// message.
        /// </summary>
        public async Task<SignUpConfirmationRecord> GetUserPreferences(string userName = "")
        {
            if (AppConfiguration.User == null && string.IsNullOrEmpty(userName))
                return null;
            // Any empty or whitespace-only name, such as two spaces, is replaced by the signed-in
            // user's name before the query.
            if (userName.Equals("") || string.IsNullOrWhiteSpace(userName) || userName.Length == 0)
            {
                userName = AppConfiguration.User.name;
            }
            try
            {
                // The lambda captures userName after the fallback above, so the query uses the
                // resolved name.
                var userRecord = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == userName).ToListAsync();
                if (userRecord != null && userRecord.Count != 0)
                {
                    return userRecord[0];
                }
                return null;
            }
            catch (Exception ex)
            {
                LoggerMessage logmsg = new LoggerMessage();
                logmsg.LogMessage = $" SignUpConfirmationDatabase:GetUserPreferences {ex.Message} {ex.StackTrace} : {DateTime.Now.ToString()}";
                MessagingCenter.Send<LoggerMessage>(logmsg, "LogMsg");
                return null;
            }
        }

        /// <summary>
        /// City, state, radius and coordinates are written in one UpdateAsync, so a row never holds
        /// a new city with the old coordinates. homeRadius is kept as the string passed and is not
        /// parsed.
        /// </summary>
        public async Task<int> SaveHomeLocationPreference(string homeCity, string homeState, string homeRadius, double latitude, double longitude)
        {
            int status = 0;
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].HomeCity = homeCity;
                    recordAvailable[0].HomeState = homeState;
                    recordAvailable[0].HomeCityRadius = homeRadius;
                    recordAvailable[0].Latitude = latitude;
                    recordAvailable[0].Longitude = longitude;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        HomeCity = homeCity,
                        HomeState = homeState,
                        HomeCityRadius = homeRadius,
                        Latitude = latitude,
                        Longitude = longitude
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Records whether the map guidance was shown. The guidance and dismiss flag methods that
        /// follow differ only in the column they set and in whether they log errors.
        /// </summary>
        public async Task SaveMapGuidanceVisitedFlag(bool hasShownMapGuidance)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].MapGuidanceShown = hasShownMapGuidance;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        MapGuidanceShown = hasShownMapGuidance
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// Writes GpsGuidanceShown for the signed-in driver, inserting a name-plus-flag row when
        /// none exists.
        /// </summary>
        public async Task SaveGpsGuidanceVisitedFlag(bool hasShownGpsGuidance)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].GpsGuidanceShown = hasShownGpsGuidance;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        GpsGuidanceShown = hasShownGpsGuidance
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// Writes LiveChatGuidanceShown with the same steps and silent catch as the methods around
        /// it.
        /// </summary>
        public async Task SaveLiveChatGuidanceVisitedFlag(bool hasShownLiveChatGuidance)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].LiveChatGuidanceShown = hasShownLiveChatGuidance;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        LiveChatGuidanceShown = hasShownLiveChatGuidance
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// Writes LoadSearchGuidanceShown for the signed-in driver; a new row gets only the name
        /// and this flag.
        /// </summary>
        public async Task SaveLoadSearchGuidanceVisitedFlag(bool hasShownLoadSearchGuidance)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].LoadSearchGuidanceShown = hasShownLoadSearchGuidance;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        LoadSearchGuidanceShown = hasShownLoadSearchGuidance
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// Writes the passed bool into LiveChatDismissed for the signed-in driver.
        /// </summary>
        public async Task SaveLiveChatDismissFlag(bool hasShownLiveChatGuidance)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].LiveChatDismissed = hasShownLiveChatGuidance;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        LiveChatDismissed = hasShownLiveChatGuidance
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// Writes GPSGuidanceDismissed, the same column SaveGPSDismissFlag sets. Unlike that
        /// method, it sends failures on the LogMsg message.
        /// </summary>
        public async Task saveGPSGuidanceDismissedFlag(bool hasDismissedGpsguidance)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].GPSGuidanceDismissed = hasDismissedGpsguidance;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        GPSGuidanceDismissed = hasDismissedGpsguidance
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                LoggerMessage logmsg = new LoggerMessage();
                logmsg.LogMessage = $"SignUpConfirmationDatabase:saveGPSGuidanceDismissedFlag {err} {ex.StackTrace}: {DateTime.Now.ToString()}";
                MessagingCenter.Send<LoggerMessage>(logmsg, "LogMsg");
            }
        }

        /// <summary>
        /// Sets GPSGuidanceDismissed like saveGPSGuidanceDismissedFlag, but drops any exception
        /// without logging.
        /// </summary>
        public async Task SaveGPSDismissFlag(bool hasShownLiveChatGuidance)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].GPSGuidanceDismissed = hasShownLiveChatGuidance;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        GPSGuidanceDismissed = hasShownLiveChatGuidance
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        //save culture info preference on App Settings
        public async Task<int> SaveEULanguage(string cultureInfo, string langdisplayed)
        {
            int status = 0;
            try
            {
                // Culture and language name live on a row whose DriverName is a fixed sentinel,
                // not the user's name. The setting therefore does not depend on
                // AppConfiguration.User and is shared by every driver using this database.
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "DriveEUXPO").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].EUCulture = cultureInfo;
                    recordAvailable[0].EULangName = langdisplayed;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = "DriveEUXPO",
                        EUCulture = cultureInfo,
                        EULangName = langdisplayed
                    };
                    await database.InsertAsync(rec);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        //RYE and RAS on Buy Bid page and when user clicks on Rate Our App button from settings Page
        public async Task<int> SaveUserRateYourExperienceAsync(SignUpConfirmationRecord item)
        {
            // Called at each prompt opportunity; returns 1 when the rating prompt should show and
            // 0 when it should not. item.HasRatedExperience false means the user declined, which
            // raises the counter. True marks the stored row as rated and stamps
            // RatedExperienceFirstTimeStamp with the current time. Overwrites item.DriverName with
            // the signed-in user's name.
            int status = 0;
            try
            {
                item.DriverName = AppConfiguration.User.name;
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == item.DriverName).ToListAsync();

                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    // The counter is changed on this local copy and written back at the end of
                    // whichever branch runs below.
                    int countOfBuyBidAttempts = recordAvailable[0].countOfBuyBidAttempts;
                    if (!item.HasRatedExperience)//User clicked on Not Now or Maybe Later button
                        countOfBuyBidAttempts++;
                    else //User Rated their Experience
                    {
                        recordAvailable[0].HasRatedExperience = item.HasRatedExperience; //user has rated this flag will be set to true
                        recordAvailable[0].RatedExperienceFirstTimeStamp = DateTime.Now;//time stamp when the rating took place
                    }

                    // Example: a stored count of 2 plus a decline gives 3, so this branch runs and
                    // the exhausted timestamp is set to now. Neither timer has elapsed, and
                    // because the row is unrated, status becomes 1. A later decline gives 4 and
                    // keeps that earlier timestamp.
                    if (countOfBuyBidAttempts >= 3)//reset 3 counts of buy bids pops up after one year the user would see the rate our experience again after 365 days DriverFixUS-1887
                    {
                        status = 0; //default false Donot show
                        // Only the exact step to 3 stamps the time; counts of 4 and higher keep
                        // the earlier stamp, so the 182-day window runs from the third attempt.
                        if (countOfBuyBidAttempts == 3)
                            recordAvailable[0].RatedExperienceExhaustedAttemptsTimeStamp = DateTime.Now;
                        if (recordAvailable[0].RatedExperienceFirstTimeStamp != default(DateTime)) //if the subtraction is > 365 days then display the Rate Your Experience pop up again
                        {
                            // TimeSpan.Days truncates, so 364 days and 23 hours counts as 364 and
                            // does not pass. In a call that just recorded a rating, the stamp is
                            // now and the difference is 0 days.
                            if (DateTime.Now.Subtract(recordAvailable[0].RatedExperienceFirstTimeStamp).Days >= 365) //if the subtraction is > 365 days then display the Rate Your Experience pop up again
                            {
                                recordAvailable[0].HasRatedExperience = false;
                                recordAvailable[0].RatedExperienceFirstTimeStamp = DateTime.Now;
                                // Resets to 1 here, while GetRateYourExperienceStatusAsync resets
                                // to 0 for the same condition.
                                countOfBuyBidAttempts = 1; //reset 3 counts of buy bids pops up after one year the user would see the rate our experience again after 365 days
                                status = 1; //show Rate Your Experience pop up
                            }
                        }
                        // Runs after the 365-day test, so both resets can apply in one call.
                        // Clearing this stamp to default turns the 182-day timer off until the
                        // count next reaches exactly 3.
                        if (recordAvailable[0].RatedExperienceExhaustedAttemptsTimeStamp != default(DateTime)) //if the subtraction is >= 182 days then display the Rate Your Experience pop up again
                        {
                            if (DateTime.Now.Subtract(recordAvailable[0].RatedExperienceExhaustedAttemptsTimeStamp).Days >= 182) //if the subtraction is >= 182 days then display the Rate Your Experience pop up again
                            {
                                recordAvailable[0].HasRatedExperience = false;
                                recordAvailable[0].RatedExperienceExhaustedAttemptsTimeStamp = default(DateTime); //reset the timestamp
                                countOfBuyBidAttempts = 1; //reset 3 counts of buy bids pops up after 182 days
                                status = 1; //show Rate Your Experience pop up
                            }
                        }
                        // Decides the final result: a row still unrated at this point gives 1 even
                        // when no timer expired, and a rated row with no expired timer gives 0.
                        if (!recordAvailable[0].HasRatedExperience) //if rated retain the default value sent in status
                            status = 1; //rate Button Fix 366 implementation
                        recordAvailable[0].countOfBuyBidAttempts = countOfBuyBidAttempts;
                        await database.UpdateAsync(recordAvailable[0]);
                    }
                    else
                    {
                        // Fewer than three attempts: the count is saved and 1 is returned, even
                        // when this call has just recorded a rating.
                        recordAvailable[0].countOfBuyBidAttempts = countOfBuyBidAttempts;
                        await database.UpdateAsync(recordAvailable[0]);
                        status = 1; //show ask RYE again on Buy Bid page for the next 365 days
                    }
                }
                else //record not found 
                {
                    // First call for this driver: the whole item is inserted with the count set to
                    // 1, no timestamp is stamped, and status is 1 whatever item.HasRatedExperience
                    // holds.
                    item.countOfBuyBidAttempts = 1; //initiate count to 1 first buy bid
                    await database.InsertAsync(item);
                    status = 1; //get the user to fill the RYE pop up show rate your experience pop up fields
                }
            }
            catch (Exception ex)
            {
                // An error leaves status at 0, so a failed read or write means the prompt is not
                // shown.
                _ = ex.Message;
            }
            return status;
        }

        //RYE check on Map Page
        public async Task<int> GetRateYourExperienceStatusAsync(SignUpConfirmationRecord item)
        {
            // Decides whether to show the prompt without counting an attempt, and overwrites
            // item.DriverName with the signed-in user's name. Below three attempts it returns 1
            // for an unrated row and 0 for a rated one. With no row it returns 1 and inserts
            // nothing. At three or more it returns 0 unless the 365-day or 182-day timer has
            // expired; then it resets and saves the row and returns 1.
            int status = 0;
            try
            {
                item.DriverName = AppConfiguration.User.name;
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == item.DriverName).ToListAsync();

                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    if (recordAvailable[0].countOfBuyBidAttempts >= 3)//reset 3 counts of buy bids pops up after one year the user would see the rate our experience again after 365 days DriverFixUS-1887
                    {
                        status = 0; //default false Donot show
                        if (recordAvailable[0].RatedExperienceFirstTimeStamp != default(DateTime)) //if the subtraction is > 365 days then display the Rate Your Experience pop up again
                        {
                            // Same whole-day truncation as in SaveUserRateYourExperienceAsync:
                            // exactly 365 elapsed days or more passes.
                            if (DateTime.Now.Subtract(recordAvailable[0].RatedExperienceFirstTimeStamp).Days >= 365) //if the subtraction is > 365 days then display the Rate Your Experience pop up again
                            {
                                recordAvailable[0].HasRatedExperience = false;
                                recordAvailable[0].RatedExperienceFirstTimeStamp = DateTime.Now;
                                // The reset is to 0 here, not 1, so the next decline recorded by
                                // SaveUserRateYourExperienceAsync brings the count to 1.
                                recordAvailable[0].countOfBuyBidAttempts = 0; //reset 3 counts of buy bids pops up after one year the user would see the rate our experience again after 365 days
                                status = 1; //show Rate Your Experience pop up
                                await database.UpdateAsync(recordAvailable[0]);
                            }
                        }
                        if (recordAvailable[0].RatedExperienceExhaustedAttemptsTimeStamp != default(DateTime)) //if the subtraction is >= 182 days then display the Rate Your Experience pop up again
                        {
                            // When both timers have expired, the row is saved twice, once in each
                            // branch, and the second save holds both resets.
                            if (DateTime.Now.Subtract(recordAvailable[0].RatedExperienceExhaustedAttemptsTimeStamp).Days >= 182) //if the subtraction is >= 182 days then display the Rate Your Experience pop up again
                            {
                                recordAvailable[0].HasRatedExperience = false;
                                recordAvailable[0].RatedExperienceExhaustedAttemptsTimeStamp = default(DateTime); //reset the timestamp
                                recordAvailable[0].countOfBuyBidAttempts = 0; //reset 3 counts of buy bids pops up after 182 days
                                status = 1; //show Rate Your Experience pop up
                                await database.UpdateAsync(recordAvailable[0]);
                            }
                        }
                    }
                    else if (!recordAvailable[0].HasRatedExperience) //if rated retain the default value sent in status
                        status = 1; //rate Button Fix 366 implementation
                }
                else //record not found 
                    status = 1; //get the user to fill the RYE pop up show rate your experience pop up fields
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return status;
        }

        public async Task<int> DeleteItemAsync(SignUpConfirmationRecord item)
        {
            int status = 0;
            try
            {
                // DeleteAsync matches the item by its primary key and returns the number of rows
                // removed; 0 means nothing matched or an error was caught.
                status = await database.DeleteAsync(item);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                status = 0;
            }
            return status;
        }

        /// <summary>
        /// Opens, creating if absent, the file at newCipheredDbPath with read-write access.
        /// DateTime values are stored as ticks, and the fourth argument supplies the key used to
        /// open it encrypted. Table creation then starts. If opening fails, only the stack trace is
        /// written to the console and database stays null.
        /// </summary>
        public SignUpConfirmationDatabase(string dbPath, string newCipheredDbPath)
        {
            try
            {
                database = new SQLiteAsyncConnection(new SQLiteConnectionString(newCipheredDbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true, "DB_PASSWORD_PLACEHOLDER"));
                CreateTable();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// CreateTable : Creates Table for the DataModel specified with a Particular Schema
        /// </summary>
        public async void CreateTable()
        {
            // Because it returns void, the constructor starts it without waiting and cannot see
            // its errors. sqlite-net's CreateTableAsync creates the table when absent and adds
            // columns for new properties of SignUpConfirmationRecord.
            try
            {
                await database.CreateTableAsync<SignUpConfirmationRecord>();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies every row from oldDatabase into database through SaveItemAsync. Each source row
        /// is deleted only when the save reports at least one row written, so a row whose save
        /// fails stays in the old store. There is no try here, so errors from either store reach
        /// the caller.
        /// </summary>
        public async Task ImportFromBackup()
        {
            var recordAvailable = await oldDatabase.Table<SignUpConfirmationRecord>().ToListAsync();
            if (recordAvailable != null && recordAvailable.Count != 0)
            {
                foreach (var item in recordAvailable)
                {
                    // DriverName is passed to DeleteAsync<T> as the primary-key value of the row
                    // to remove.
                    if (await SaveItemAsync(item) > 0)
                        await oldDatabase.DeleteAsync<SignUpConfirmationRecord>(item.DriverName);
                }
            }
        }

        /// <summary>
        /// Reads the app-wide rating row kept under a fixed sentinel DriverName; returns null when
        /// it is absent or an error is caught.
        /// </summary>
        public async Task<SignUpConfirmationRecord> CheckGlobalAppRatingStatus(string name)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "DriveBRIRALIX").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                    return recordAvailable[0];
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return null;
        }

        public async Task<int> SaveGlobalAppRatingStatus(SignUpConfirmationRecord item)
        {
            try
            {
                // The sentinel name is forced onto item before the lookup, so an insert stores the
                // whole item under it. An update copies only HasRatedTheAppGlobalSetting, and the
                // row count from InsertAsync or UpdateAsync is returned.
                item.DriverName = "DriveBRIRALIX";
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "DriveBRIRALIX").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].HasRatedTheAppGlobalSetting = item.HasRatedTheAppGlobalSetting;
                }
                else
                    return await database.InsertAsync(item);
                return await database.UpdateAsync(recordAvailable[0]);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return 0;
        }

        public async Task<int> SaveSessionId(SignUpConfirmationRecord item)
        {
            try
            {
                // The session id lives on the row named "SessionId"; an insert stores the whole
                // item, and an update copies only SessionId.
                item.DriverName = "SessionId";
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "SessionId").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].SessionId = item.SessionId;
                }
                else
                    return await database.InsertAsync(item);
                return await database.UpdateAsync(recordAvailable[0]);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// Returns the whole sentinel record, not the string; callers read SessionId from it, and
        /// null means no row or a caught error.
        /// </summary>
        public async Task<SignUpConfirmationRecord> GetSessionId()
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "SessionId").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                    return recordAvailable[0];
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Reads the mail-confirmation sentinel row, or null when none exists or an error is
        /// caught.
        /// </summary>
        public async Task<SignUpConfirmationRecord> CheckGlobalMailConfirmationStatus(string name)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "DriveBRIRALIXMailConfirmation").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                    return recordAvailable[0];
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return null;
        }

        public async Task<int> SaveGlobalMailConfirmationStatus(SignUpConfirmationRecord item)
        {
            try
            {
                // On update this copies HasRatedTheAppGlobalSetting, the same property the
                // app-rating row uses, onto the mail-confirmation row.
                item.DriverName = "DriveBRIRALIXMailConfirmation";
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "DriveBRIRALIXMailConfirmation").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].HasRatedTheAppGlobalSetting = item.HasRatedTheAppGlobalSetting;
                }
                else
                    return await database.InsertAsync(item);
                return await database.UpdateAsync(recordAvailable[0]);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// Reads the "AppUpdate" sentinel row. Its LastAppUpgradeCheckTimeStamp is a different row
        /// from the per-driver value written by
        /// SaveAppVersionUpgradeTimeStampAndTermsAndConditionsVersion.
        /// </summary>
        public async Task<SignUpConfirmationRecord> GetLastAppUpdateDate(string name)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "AppUpdate").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                    return recordAvailable[0];
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return null;
        }

        public async Task<int> SaveLastAppUpdateDate(SignUpConfirmationRecord item)
        {
            try
            {
                // Upserts the app-wide check time on the "AppUpdate" row; an update copies only
                // LastAppUpgradeCheckTimeStamp, and the affected row count is returned.
                item.DriverName = "AppUpdate";
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "AppUpdate").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].LastAppUpgradeCheckTimeStamp = item.LastAppUpgradeCheckTimeStamp;
                }
                else
                    return await database.InsertAsync(item);
                return await database.UpdateAsync(recordAvailable[0]);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return 0;
        }

        public async Task<SignUpConfirmationRecord> CheckNotificationStatus(string name)
        {
            try
            {
                // Reads the "RewardsNotify" sentinel row, or null when none exists or an error is
                // caught.
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "RewardsNotify").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                    return recordAvailable[0];
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return null;
        }

        public async Task<int> SaveNotificationStatus(SignUpConfirmationRecord item)
        {
            try
            {
                // Upserts the rewards notification setting on the "RewardsNotify" row; an update
                // copies only HasNotifyRewardsSetting.
                item.DriverName = "RewardsNotify";
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == "RewardsNotify").ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].HasNotifyRewardsSetting = item.HasNotifyRewardsSetting;
                }
                else
                    return await database.InsertAsync(item);
                return await database.UpdateAsync(recordAvailable[0]);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// Upserts by item.DriverName rather than the signed-in user, which lets ImportFromBackup
        /// move rows for any name. An update copies only these four fields; an insert stores the
        /// whole item. Returns the affected row count, or 0 after an error.
        /// </summary>
        public async Task<int> SaveItemAsync(SignUpConfirmationRecord item)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == item.DriverName).ToListAsync();
                if (recordAvailable.Count != 0)
                {
                    recordAvailable[0].HasSignedUpAlready = item.HasSignedUpAlready;
                    recordAvailable[0].countOfBuyBidAttempts = item.countOfBuyBidAttempts;
                    recordAvailable[0].HasRatedExperience = item.HasRatedExperience;
                    // A null or empty plate on item does not clear the stored one;
                    // AppConfiguration.LicensePlateNumber is written instead. For example, item
                    // plate "" with config plate "AB12" stores "AB12".
                    recordAvailable[0].LicensePlateNumber = string.IsNullOrEmpty(item.LicensePlateNumber) ? AppConfiguration.LicensePlateNumber : item.LicensePlateNumber;
                    return await database.UpdateAsync(recordAvailable[0]);
                }
                return await database.InsertAsync(item);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// Returns the row count from UpdateAsync or InsertAsync, or 0 after an error. A null
        /// licensePlateNumber throws at Equals and ends in the catch with 0.
        /// </summary>
        public async Task<int> SaveLicensePlateAsync(string licensePlateNumber)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                // An existing row is changed in place only when its stored plate differs from the
                // new one.
                if (recordAvailable.Count != 0 && !licensePlateNumber.Equals(recordAvailable[0].LicensePlateNumber))
                {
                    recordAvailable[0].LicensePlateNumber = licensePlateNumber;
                    return await database.UpdateAsync(recordAvailable[0]);
                }
                SignUpConfirmationRecord item = new SignUpConfirmationRecord();
                item.DriverName = AppConfiguration.User.name;
                item.LicensePlateNumber = licensePlateNumber;
                return await database.InsertAsync(item);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// Returns the signed-in driver's whole record; callers read LoyaltyTierLevel from it, and
        /// null means no row or a caught error.
        /// </summary>
        public async Task<SignUpConfirmationRecord> GetLoyaltyTierLevel()
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    return recordAvailable[0];
                }
                return null;
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Upserts by item.DriverName; an update copies only the tier level and its change date,
        /// and an insert stores the whole item.
        /// </summary>
        public async Task<int> SaveLoyaltyTierLevel(SignUpConfirmationRecord item)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == item.DriverName).ToListAsync();
                if (recordAvailable.Count != 0)
                {
                    recordAvailable[0].LoyaltyTierLevel = item.LoyaltyTierLevel;
                    recordAvailable[0].LoyaltyLastTierChangedOn = item.LoyaltyLastTierChangedOn;
                    return await database.UpdateAsync(recordAvailable[0]);
                }
                return await database.InsertAsync(item);
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// Records whether the location disclosure was shown for the signed-in driver, inserting a
        /// name-plus-flag row when none exists.
        /// </summary>
        public async Task SaveLocationDisclosureShownFlag(bool hasShownLocationDisclosure)
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].IsLocationDisclosureShown = hasShownLocationDisclosure;
                    await database.UpdateAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        IsLocationDisclosureShown = hasShownLocationDisclosure
                    };
                    await database.InsertAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// False comes back when the flag is unset, when no row exists and after a caught error, so
        /// a missing row reads as not yet shown.
        /// </summary>
        public async Task<bool> GetLocationDisclosureStatus()
        {
            try
            {
                var recordAvailable = await database.Table<SignUpConfirmationRecord>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    return recordAvailable[0].IsLocationDisclosureShown;
                }
                return false;
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Stores trackingInfo, null included, on the signed-in driver's row through the extension
        /// library's WithChildren calls. The shared semaphore makes concurrent calls run one at a
        /// time.
        /// </summary>
        public async Task SaveTrackingInfo(TrackingInfo? trackingInfo)
        {
            //taking lock on semaphoreslim so that only one caller at a time can create the records on database
            await semaphoreSlim.WaitAsync();
            // WaitAsync is awaited before the try, so the finally releases only a permit that was
            // actually taken.
            try
            {
                // GetAllWithChildrenAsync loads related data together with the rows, so
                // GpsTrackingInfo is filled in before it is replaced.
                var recordAvailable = await database.GetAllWithChildrenAsync<SignUpConfirmationRecord>(i => i.DriverName == AppConfiguration.User.name);
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    recordAvailable[0].GpsTrackingInfo = trackingInfo;
                    // UpdateExistingItemAsync has its own catch, so a failed write is printed to
                    // the console and never reaches the catch below.
                    await UpdateExistingItemAsync(recordAvailable[0]);
                }
                else
                {
                    SignUpConfirmationRecord rec = new SignUpConfirmationRecord()
                    {
                        DriverName = AppConfiguration.User.name,
                        GpsTrackingInfo = trackingInfo
                    };
                    await InsertNewItemAsync(rec);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
            finally
            {
                // Released on every path, including after a caught exception, so one failure does
                // not block later callers.
                semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Reads through GetAllWithChildrenAsync without taking the semaphore. Returns null for no
        /// row, for an unset value and after a caught error.
        /// </summary>
        public async Task<TrackingInfo?> GetTrackingInfo()
        {
            try
            {
                var recordAvailable = await database.GetAllWithChildrenAsync<SignUpConfirmationRecord>(i => i.DriverName == AppConfiguration.User.name);
                if (recordAvailable != null && recordAvailable.Count != 0)
                {
                    return recordAvailable[0].GpsTrackingInfo;
                }
                return null;
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns at once for a null item. Otherwise UpdateWithChildrenAsync writes the row and
        /// its related data, and any error's stack trace goes to the console instead of the caller.
        /// </summary>
        private async Task UpdateExistingItemAsync(SignUpConfirmationRecord item)
        {
            try
            {
                if (item == null) return;
                await database.UpdateWithChildrenAsync(item);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// InsertWithChildrenAsync inserts the row together with its related data; errors go only
        /// to the console, so SaveTrackingInfo cannot see them.
        /// </summary>
        private async Task InsertNewItemAsync(SignUpConfirmationRecord item)
        {
            try
            {
                await database.InsertWithChildrenAsync(item);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

    }
}
