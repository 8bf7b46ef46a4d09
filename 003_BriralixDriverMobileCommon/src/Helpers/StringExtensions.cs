using System.Globalization;

namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// Re-casing of names for display.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Each word starts with a capital letter and goes on in small letters.
        /// </summary>
        public static string UppercaseWords(this string value)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
        }

        /// <summary>
        /// Capitalizes the first letter of each word and leaves the rest as it is.
        /// </summary>
        public static string ToTitleCase(this string value)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value);
        }
    }
}
