using System;
using System.Globalization;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Converters
{
    /// <summary>
    /// Hands a command the row a list's ItemSelected event picked, not the event's arguments;
    /// anything else gives null. Binding back is not supported.
    /// </summary>
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as SelectedItemChangedEventArgs)?.SelectedItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
