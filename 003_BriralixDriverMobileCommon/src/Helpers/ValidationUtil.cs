/*
 * Static helpers that clean typed text for numeric, decimal, phone and email fields, and that
 * round decimals and times.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Briralix.DriverMobile.Common.Helpers
{
    public static class ValidationUtil
    {
        public static string ValidateNumber(string entry)
        {
            Regex regex = new Regex(@"^\d+$");

            // Only the last character is dropped, which suits text that grows one keystroke at a
            // time. For example, "12a" becomes "12", but "1a2" becomes "1a".
            if (!string.IsNullOrEmpty(entry) && !regex.IsMatch(entry))
            {
                entry = entry.Remove(entry.Length - 1);
            }

            return entry;
        }

        public static string ValidateOnlyNumbers(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            value = new Regex(@"\D").Replace(value, string.Empty);

            return value;
        }

        public static string ValidateDecimal(string entry, int decimalLength)
        {
            // The separator follows the UI language: English uses '.', and every other language
            // uses ','. With decimalLength 2 in English, "3.14" passes and "3.145" loses its last
            // digit. A leading digit is required.
            Regex regex = new Regex(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en"
                 ? @"^\d+\.?\d{0," + decimalLength.ToString() + @"}$"
                 : @"^\d+\,?\d{0," + decimalLength.ToString() + @"}$");

            if (!string.IsNullOrEmpty(entry) && !regex.IsMatch(entry))
            {
                entry = entry.Remove(entry.Length - 1);
            }

            return entry;
        }

        public static string ValidateMaxLength(string entry, int maxLength)
        {
            if (entry.Length >= maxLength)
            {
                entry = entry.Substring(0, maxLength);
            }

            return entry;
        }

        public static string ValidatePhoneNumber(string value)
        {
            // Phone input always goes through the European format.
            return ValidatePhoneNumberForEurope(value);
        }

        public static bool IsValidEmailAddress(string email)
        {
            Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");

            if (regex.Match(email).Success)
            {
                return true;
            }

            return false;
        }

        public static string ValidatePhoneNumberForNA(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            value = new Regex(@"\D").Replace(value, string.Empty);
            // Every leading '1' is removed. For example, "1 (555) 123-4567" becomes "5551234567",
            // which is then formatted as "(555) 123-4567".
            value = value.TrimStart(new char[] { '1' });

            if (long.TryParse(value, out long number))
            {
                if (value.Length == 7)
                {
                    // With seven digits, "5551234" becomes "(555) 1234". Other lengths stay as raw
                    // digits, capped at ten.
                    return value = number.ToString("(###) ####");
                }
                else if (value.Length == 10)
                {
                    return value = number.ToString("(###) ###-####");
                }
            }

            if (value.Length > 10)
            {
                value = value.Substring(0, 10);
            }

            return value;
        }

        public static string ValidatePhoneNumberForEurope(string value)
        {
            try
            {
                if (value == null)
                {
                    return value;
                }

                value = new Regex(@"\D").Replace(value, string.Empty);

                // Every non-digit, including a typed '+', is stripped earlier, so a non-empty
                // result always gets one '+' prefix.
                if (value.Length > 0)
                {
                    if (!value.StartsWith("+", StringComparison.CurrentCultureIgnoreCase))
                    {
                        value = "+" + value;
                    }
                }

                // The result is capped at '+' plus fifteen digits.
                if (value.Length > 16)
                {
                    value = value.Substring(0, 16);
                }

                return value;
            }
            catch (Exception ex)
            {
                var exc = ex.Message;

                return string.Empty;
            }
        }

        public static decimal? DecimalRoundOff(this decimal? value, int places)
        {
            if (!value.HasValue)
            {
                return null;
            }

            // A null value stays null. Math.Round uses banker's rounding, so 2.345 rounds to 2.34
            // at two places.
            return Math.Round(value.Value, places);
        }

        public static DateTime RoundUpTheTimeToNearestTimeInterval(DateTime dateTime, TimeSpan timeSpan)
        {
            // Integer division rounds the time up to the next multiple of the interval. A time
            // already on a boundary is unchanged: with 15 minutes, 10:01 becomes 10:15 and 10:15
            // stays 10:15. The result's Kind is Unspecified, and a zero interval throws.
            return new DateTime((dateTime.Ticks + timeSpan.Ticks - 1) / timeSpan.Ticks * timeSpan.Ticks);
        }
    }
}
