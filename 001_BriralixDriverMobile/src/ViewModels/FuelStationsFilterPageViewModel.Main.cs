using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The colour of the reset label, which UpdateResetColor sets: dark while a filter is on.
    /// </summary>
    public partial class FuelStationsFilterPageViewModel
    {
        public Color ResetColor { get; private set; } = Color.FromHex("#9E9E9E");
    }
}
