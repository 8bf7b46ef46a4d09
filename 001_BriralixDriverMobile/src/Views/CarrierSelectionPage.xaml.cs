/*
 * Sets up a page with no navigation bar that ignores the hardware back button and opens the
 * carrier picker when its tap area is tapped.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class CarrierSelectionPage : CustomContentPage
    {
        public CarrierSelectionPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page stays on screen.
            return true;
        }

        void TapGestureRecognizer_Tapped_CarrierPicker(object sender, System.EventArgs e)
        {
            // Focus runs on the main thread because it changes a UI control.
            Device.BeginInvokeOnMainThread(() =>
            {
                CarrierPicker.Focus();
            });
        }
    }
}
