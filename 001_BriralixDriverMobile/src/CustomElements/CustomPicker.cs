using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Adds nothing to Picker; the separate type marks the app's borderless pickers.
    /// </summary>
    public class CustomPicker : Picker
    {
    }
}
