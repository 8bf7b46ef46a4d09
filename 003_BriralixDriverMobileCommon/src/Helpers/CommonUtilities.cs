using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Dto.Loads;
using Prism.Logging;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// Helpers shared by the services and pages: date, amount and name formatting, and a few
    /// device and session values.
    /// </summary>
    public class CommonUtilities
    {
        /// <summary>
        /// Line break put between requirement texts; two in a row leave an empty line.
        /// </summary>
        public const string CARRIAGE_RETURN = "\r\n";

        private const string DeviceIdKey = "DeviceId";

        /// <summary>
        /// The tracking state shown in the GPS banner and saved as the driver's last tracking status.
        /// </summary>
        public enum GpsBannerStatus
        {
            ContinuousGPSTracking,
            GhostMode,
            Driving,
            TrackingOnBreak,
            TrackingDelayed
        }

        /// <summary>
        /// The looks of the TA fuel-station filter banner.
        /// </summary>
        public enum TAFilterLayout
        {
            DEFAULT,
            APPLE,
            FilterPage
        }

        /// <summary>
        /// The shared instance, for the checks called on an instance.
        /// </summary>
        public static CommonUtilities Instance { get; } = new CommonUtilities();

        /// <summary>
        /// The load of the local notification last opened for a check call, so the same one is
        /// not opened twice.
        /// </summary>
        public static string LastLocalNotificationCheckCallMoveId { get; set; }

        /// <summary>
        /// The phone number the TEF carrier calls to book; empty while none is configured.
        /// </summary>
        public static string TEFMobile { get; set; } = string.Empty;

        /// <summary>
        /// The load the move details page shows, shared once it has been loaded.
        /// </summary>
        public static MoveDetail CurrentLoad { get; private set; }

        /// <summary>
        /// An id of this installation, made on first use and kept in the preferences.
        /// </summary>
        public static string DeviceId
        {
            get
            {
                var deviceId = Preferences.Get(DeviceIdKey, (string)null);
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = Guid.NewGuid().ToString();
                    Preferences.Set(DeviceIdKey, deviceId);
                }
                return deviceId;
            }
        }

        /// <summary>
        /// True when the device's location services are off, so no position can be tracked.
        /// </summary>
        public static Task<bool> IsGpsTrackingDisabled()
        {
            var deviceSettings = DependencyService.Get<IDeviceSettingsService>();
            return Task.FromResult(deviceSettings == null || !deviceSettings.CheckLocationSettings());
        }

        /// <summary>
        /// True when the device is online.
        /// </summary>
        public bool HasInternet()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        public static bool HasLocationPermissionGranted(PermissionStatus status)
        {
            return status == PermissionStatus.Granted;
        }

        /// <summary>
        /// Takes the answer of <see cref="GetLocation.GetReadinessToObtainLocation"/>.
        /// </summary>
        public static bool HasLocationTurnedOn(bool isReadyToObtainLocation)
        {
            return isReadyToObtainLocation;
        }

        public static void SetCurrentLoad(MoveDetail load)
        {
            CurrentLoad = load;
        }

        #region Dates

        /// <summary>
        /// A server time as "M/d/yy - H:mm", in the clock time written in the string (an offset
        /// is kept, not converted): "2023-05-04T14:07:00+02:00" gives "5/4/23 - 14:07". Empty or
        /// unreadable input gives null.
        /// </summary>
        public static string DateTimeFormatter(string dateTime)
        {
            if (!TryReadDate(dateTime, out var date))
                return null;
            return date.ToString("M/d/yy", CultureInfo.InvariantCulture) + " - " + date.ToString("H:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The same display as <see cref="DateTimeFormatter"/>, for a time already converted to
        /// the stop's zone and written in the device's culture. Null when it cannot be read.
        /// </summary>
        public static string DateTimeFormat(string dateTime)
        {
            return DateTimeFormatter(dateTime);
        }

        /// <summary>
        /// The date of a window start, "M/d/yy"; empty when there is none.
        /// </summary>
        public static string DateFormat(string dateTime)
        {
            return TryReadDate(dateTime, out var date) ? date.ToString("M/d/yy", CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// A window's date and hours: "5/4/23 • 08:00 - 10:00"; empty without a start.
        /// </summary>
        public static string SetPickupDateTime(string windowStart, string windowEnd)
        {
            if (!TryReadDate(windowStart, out _))
                return string.Empty;
            return DateFormat(windowStart) + " • " + SetPickupDate(windowStart, windowEnd);
        }

        /// <summary>
        /// A window's hours: "08:00 - 10:00". An end on another day carries its date
        /// ("22:00 - 5/5/23 06:00"); without an end only the start time is given, and without a
        /// start the text is empty.
        /// </summary>
        public static string SetPickupDate(string windowStart, string windowEnd)
        {
            if (!TryReadDate(windowStart, out var start))
                return string.Empty;
            var text = start.ToString("HH:mm", CultureInfo.InvariantCulture);
            if (TryReadDate(windowEnd, out var end))
            {
                text += " - " + (end.Date != start.Date ? end.ToString("M/d/yy ", CultureInfo.InvariantCulture) : string.Empty)
                        + end.ToString("HH:mm", CultureInfo.InvariantCulture);
            }
            return text;
        }

        /// <summary>
        /// The month of a date, abbreviated in capitals: "MAY".
        /// </summary>
        public static string dateTimeDisplayMonthFormatter(string dateTime)
        {
            return TryReadDate(dateTime, out var date) ? date.ToString("MMM", CultureInfo.CurrentCulture).ToUpper() : string.Empty;
        }

        /// <summary>
        /// The day of the month of a date, without a leading zero: "4".
        /// </summary>
        public static string dateTimeDisplayDayFormatter(string dateTime)
        {
            return TryReadDate(dateTime, out var date) ? date.Day.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// The time of a date: "08:00".
        /// </summary>
        public static string TimeFormatter(string dateTime)
        {
            return TryReadDate(dateTime, out var date) ? date.ToString("HH:mm", CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// True when the window has to be confirmed by phone, which only users with the access
        /// flag are told: when a bound is missing or unreadable, the end comes before the start,
        /// or the window spans whole days (from midnight to 23:59 or later) without set hours.
        /// </summary>
        public static bool CheckAppointmentValidation(string windowStart, string windowEnd, bool hasAccess)
        {
            if (!hasAccess)
                return false;
            if (!TryReadDate(windowStart, out var start) || !TryReadDate(windowEnd, out var end))
                return true;
            if (end < start)
                return true;
            return start.TimeOfDay == TimeSpan.Zero && end.TimeOfDay >= new TimeSpan(23, 59, 0);
        }

        public static int LastDayOfMonth(int month, int year)
        {
            return DateTime.DaysInMonth(year, month);
        }

        /// <summary>
        /// True when the date falls on today, in the device's time.
        /// </summary>
        public static bool IsDateCurrent(string dateTime)
        {
            return TryReadDate(dateTime, out var date) && date.Date == DateTime.Now.Date;
        }

        /// <summary>
        /// The UTC time of a server time; a time without an offset is taken as the device's.
        /// Unreadable input is logged and gives DateTime.MinValue.
        /// </summary>
        public static DateTime ConvertToUTCDateTime(string dateTime, ILogger logger)
        {
            if (DateTimeOffset.TryParse(dateTime, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var value)
                || DateTimeOffset.TryParse(dateTime, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out value))
            {
                return value.UtcDateTime;
            }
            logger?.Log($"ConvertToUTCDateTime: cannot read '{dateTime}'", Category.Exception, Priority.Medium);
            return DateTime.MinValue;
        }

        /// <summary>
        /// The local time, "yyyy-MM-ddTHH:mm:ss", at a place given by its coordinates. The offset
        /// is the place's nautical time zone, one hour per 15 degrees of longitude (no daylight
        /// saving); the display code (such as "CST") names the zone for the reader only. Without
        /// readable coordinates the UTC time is given.
        /// </summary>
        public static string ConvertTimeBasedOnTimeZone(DateTime utcDateTime, string latitude, string longitude, string displayCode, ILogger logger)
        {
            var local = utcDateTime;
            if (double.TryParse(longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
                && double.TryParse(latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lat))
            {
                var zone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(GeoTimeZone.TimeZoneLookup.GetTimeZone(lat, lon).Result);
                local = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcDateTime, DateTimeKind.Utc), zone);
            }
            else
            {
                logger?.Log($"ConvertTimeBasedOnTimeZone: no coordinates for {displayCode}", Category.Warn, Priority.Low);
            }
            return local.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a server time (ISO, with or without an offset) or a time written in the device's
        /// culture, keeping the clock time as written.
        /// </summary>
        private static bool TryReadDate(string dateTime, out DateTime date)
        {
            date = default(DateTime);
            if (string.IsNullOrWhiteSpace(dateTime))
                return false;
            if (DateTimeOffset.TryParse(dateTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value)
                || DateTimeOffset.TryParse(dateTime, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
            {
                date = value.DateTime;
                return true;
            }
            return false;
        }

        #endregion

        #region Amounts and texts

        /// <summary>
        /// An amount with two decimals and group separators: "1,234.50". No amount gives "0.00".
        /// </summary>
        public static string GetFormattedAmountToTwoDecimalPlaces(decimal? amount)
        {
            return (amount ?? 0m).ToString("N2", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// An amount with two decimals followed by its currency code: "3.00 EUR".
        /// </summary>
        public static string GetFormattedAmount(double? amount, string currencyCode)
        {
            var text = (amount ?? 0d).ToString("N2", CultureInfo.CurrentCulture);
            return string.IsNullOrEmpty(currencyCode) ? text : text + " " + currencyCode;
        }

        /// <summary>
        /// A number sent as text (distance, miles), with group separators and at most two
        /// decimals: "1234.50" gives "1,234.5". Text that is not a number is given back as is.
        /// </summary>
        public static string FormattedValueText(string value)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var number)
                ? number.ToString("#,0.##", CultureInfo.CurrentCulture)
                : value;
        }

        /// <summary>
        /// The number of stops sent as text; 0 when it is not a number.
        /// </summary>
        public static int GetStopsCount(string numberOfStops)
        {
            return int.TryParse(numberOfStops, NumberStyles.Integer, CultureInfo.InvariantCulture, out var count) ? count : 0;
        }

        /// <summary>
        /// The number of stops of a move: its services counted once per stop sequence.
        /// </summary>
        public static int GetStopsCount(List<MoveService> services)
        {
            return services?.Select(service => service.sequence).Distinct().Count() ?? 0;
        }

        /// <summary>
        /// True when the move's last stop has been departed, so the truck is empty: the list
        /// holds an arrival and a departure row per stop, the last one being the departure from
        /// the destination.
        /// </summary>
        public static bool IsTruckEmptyValidForMove(IList<MoveServicesPresentationModel> services)
        {
            return services != null && services.Count >= 2 && !string.IsNullOrEmpty(services[services.Count - 1].ActualDeparture);
        }

        /// <summary>
        /// The first name and the rest of a full name: "Mary Ann Smith" gives "Mary" and
        /// "Ann Smith". An empty name gives an empty list.
        /// </summary>
        public static List<string> GetFirstAndLastName(string fullName)
        {
            var names = new List<string>();
            if (string.IsNullOrWhiteSpace(fullName))
                return names;
            var parts = fullName.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            names.Add(parts[0]);
            if (parts.Length > 1)
                names.Add(parts[1].Trim());
            return names;
        }

        /// <summary>
        /// Puts the text after "Loading Instructions:" on its own line under the label.
        /// </summary>
        public static string FormatLoadingInstructionsText(string text)
        {
            const string label = "Loading Instructions:";
            var index = text?.IndexOf(label, StringComparison.OrdinalIgnoreCase) ?? -1;
            if (index < 0)
                return text;
            var end = index + label.Length;
            return text.Substring(0, end) + CARRIAGE_RETURN + text.Substring(end).Trim();
        }

        /// <summary>
        /// The text with its first letter in capitals: "view" gives "View".
        /// </summary>
        public static string ToUpperFirstLetter(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1);
        }

        #endregion
    }
}
