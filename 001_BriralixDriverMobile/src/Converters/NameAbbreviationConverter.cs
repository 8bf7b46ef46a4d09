/*
 * Two converters with identical logic turn a missing name, or the values "DRAFT" and
 * "MOBILE_AUTOSEND_RR", into "--" and pass every other value through unchanged. Both work one way
 * only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Converters
{
	public class NameAbbreviationConverter : IValueConverter
	{

		#region IValueConverter implementation

		/// <summary>
		/// The string checks use `as`, so a non-string value is returned unchanged instead of
		/// throwing. Matching is exact and case-sensitive, so "draft" passes through as is.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{

            if(value == null)
            {
                return "--";
            }
            else if (value as string == "DRAFT")
            {
                return "--";
            }
            else if (value as string == "MOBILE_AUTOSEND_RR")
            {
                return "--";
            }
            else
            {
                return value;
            }
		}

		/// <summary>
		/// Converting back is not supported and always throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion
	}

    public class NameAbbreviationServiceConverter : IValueConverter
    {

        #region IValueConverter implementation

        /// <summary>
        /// Same mapping as NameAbbreviationConverter: for example, null gives "--" and "Smith" is
        /// returned as is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null)
            {
                return "--";
            }
            else if (value as string == "DRAFT")
            {
                return "--";
            }
            else if (value as string == "MOBILE_AUTOSEND_RR")
            {
                return "--";
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
