using System;
using System.Globalization;
using Xamarin.Forms;

// In the namespace RoundTripSummaryPage names it by (the Common part's helpers namespace), though
// it lives in the app with the other converters.
namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// Negates a bool, both ways; a value that is not a bool counts as false, so it comes out
    /// true.
    /// </summary>
    public class BooleanNegationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }
}
