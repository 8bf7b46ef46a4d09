using System;

namespace Briralix.DriverMobile
{
    /// <summary>
    /// string.Contains with a comparison, which netstandard2.0's string lacks.
    /// </summary>
    public static class StringContainsExtensions
    {
        public static bool Contains(this string text, string value, StringComparison comparison)
        {
            return text != null && value != null && text.IndexOf(value, comparison) >= 0;
        }
    }
}
