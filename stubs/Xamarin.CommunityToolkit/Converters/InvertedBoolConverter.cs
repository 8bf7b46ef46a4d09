// Stand-in for Xamarin.CommunityToolkit's InvertedBoolConverter (registered by App as the
// "InvertedBoolConverter" resource): turns true into false and false into true, both ways.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invert(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invert(value);
        }

        private static object Invert(object value)
        {
            if (value is bool flag)
            {
                return !flag;
            }

            throw new ArgumentException("InvertedBoolConverter takes a bool, not " + (value?.GetType().Name ?? "null") + ".", nameof(value));
        }
    }
}
