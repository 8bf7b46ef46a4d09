/*
 * Converts a statistics query period between its enum value and the lowercase word for it, so
 * bindings can show or read "week", "month" or "year".
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Converters
{
    public class CarrierAgreementStatisticsQueryTypeStringFormatConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an unboxing cast, so a null or non-enum value throws. Any value other than
            // Week and Year, Month included, becomes "month".
            var queryType = (CarrierAgreementStatisticsQueryType)value;
            switch (queryType)
            {
                case CarrierAgreementStatisticsQueryType.Week:
                    return "week";
                case CarrierAgreementStatisticsQueryType.Year:
                    return "year";
                default:
                    return "month";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching ignores case, so "WEEK" gives Week. Any other text, null or empty included,
            // falls back to Month; a non-string value fails the cast.
            var queryType = (string)value;
            if (string.Equals(queryType, "week", StringComparison.OrdinalIgnoreCase))
            {
                return CarrierAgreementStatisticsQueryType.Week;
            }
            else if (string.Equals(queryType, "year", StringComparison.OrdinalIgnoreCase))
            {
                return CarrierAgreementStatisticsQueryType.Year;
            }
            else
            {
                return CarrierAgreementStatisticsQueryType.Month;
            }
        }
        #endregion

    }
}
