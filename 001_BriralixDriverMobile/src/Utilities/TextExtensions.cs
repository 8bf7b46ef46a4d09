using System;
using System.Globalization;
using Briralix.DriverMobile.Common.Helpers;

namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// String extensions of the pages.
    /// </summary>
    public static class TextExtensions
    {
        /// <summary>
        /// True when this version number is newer than the one given ("1.10" is newer than "1.9").
        /// </summary>
        public static bool IsNewVersionAvailable(this string latestVersion, string currentVersion)
        {
            return System.Version.TryParse(latestVersion, out var latest)
                && System.Version.TryParse(currentVersion, out var current)
                && latest > current;
        }

        /// <summary>
        /// The text cut to at most maxLength characters.
        /// </summary>
        public static string GetTruncatedString(this string text, int maxLength)
        {
            return text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength);
        }

        /// <summary>
        /// The text with its first letter in capitals.
        /// </summary>
        public static string ToUpperFirstLetter(this string text)
        {
            return CommonUtilities.ToUpperFirstLetter(text);
        }

        /// <summary>
        /// The part of an identifier after its first separator: "L-100001" gives "100001". An
        /// identifier without the separator is given whole.
        /// </summary>
        public static string ExtractIdentifier(this string identifier, char separator)
        {
            if (string.IsNullOrEmpty(identifier))
                return identifier;
            var index = identifier.IndexOf(separator);
            return index < 0 ? identifier : identifier.Substring(index + 1);
        }

        /// <summary>
        /// The file name of an incident photo of a move: "DXPO_" with the move's number and the
        /// time, such as "DXPO_123456_20240504140700.jpg".
        /// </summary>
        public static string GenerateIncidentFileName(this string displayNumber)
        {
            return $"DXPO_{displayNumber}_{DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)}.jpg";
        }

        /// <summary>
        /// The text as a number or other value type, read in the invariant culture; empty or
        /// unreadable text gives null.
        /// </summary>
        public static T? ToNullableType<T>(this string text) where T : struct
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            try
            {
                return (T)Convert.ChangeType(text.Trim(), typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return null;
            }
        }
    }
}
