using System;
using System.Globalization;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Converters
{
    /// <summary>
    /// An amenity tile's text is bold while the tile is selected, that is while its background
    /// (a hex string) is not white. Binding back is not supported.
    /// </summary>
    public class AmenityFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string hex && !string.IsNullOrWhiteSpace(hex) && Color.FromHex(hex) != Color.White
                ? FontAttributes.Bold : FontAttributes.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
