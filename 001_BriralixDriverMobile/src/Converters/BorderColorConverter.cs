using System;
using System.Globalization;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Converters
{
    /// <summary>
    /// The border of a coloured dot: the dot's own colour (a Color or a hex string), except that
    /// a white, transparent or missing colour gets a light grey border so the dot stays visible.
    /// Binding back is not supported.
    /// </summary>
    public class BorderColorConverter : IValueConverter
    {
        private static readonly Color LightBorder = Color.FromHex("#DDDDDD");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var color = value is Color given ? given
                : value is string hex && !string.IsNullOrWhiteSpace(hex) ? Color.FromHex(hex)
                : Color.Default;

            if (color == Color.Default || color.A == 0 || color == Color.White)
            {
                return LightBorder;
            }

            return color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
