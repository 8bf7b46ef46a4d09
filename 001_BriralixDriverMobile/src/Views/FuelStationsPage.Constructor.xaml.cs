/*
 * Builds the fuel stations page from its XAML, paints it white, hooks a tap behaviour onto the
 * search bar and sends taps on the fuel snack bar to its handler.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common.Events;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class FuelStationsPage
    {
        public FuelStationsPage()
        {
            // This must run first, because the named controls used below are only assigned by
            // loading the XAML.
            InitializeComponent();
            BackgroundColor = Color.White;
            for (int i = 0; i < SearchBarControl.GestureRecognizers.Count; i++)
            {
                SearchBarControl.GestureRecognizers.RemoveAt(i);
            }
            // The lambda reads BaseLayout each time it is invoked, not once here.
            SearchBarControl.GestureRecognizers.Add(new SearchBarTapBehaviour(SearchBarControl, () => BaseLayout));
            var fuelSnackBarFilterViewGesture =
                new TapGestureRecognizer {Command = new Command(FuelBarWithSubsidizedProgram_OnTapped)};
            FuelSnackBar.GestureRecognizers.Add(fuelSnackBarFilterViewGesture);
        }
    }
}
