using Xamarin.Forms;

namespace Briralix.DriverMobile.Views.CustomPages
{
    /// <summary>
    /// The sender type of the map pages' "SLIDE_UP_FUEL_CARD_ENROLL_POPUP" message.
    /// </summary>
    public class CustomMapPage : ContentPage
    {
    }
}
