using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Adds nothing to TimePicker; the separate type marks the app's time fields.
    /// </summary>
    public class CustomTimePicker : TimePicker
    {
    }
}
