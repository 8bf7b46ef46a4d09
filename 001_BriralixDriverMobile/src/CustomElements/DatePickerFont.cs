using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Adds nothing to DatePicker; the separate type marks the date fields drawn in the app's
    /// font.
    /// </summary>
    public class DatePickerFont : DatePicker
    {
    }
}
