/*
 * Page without a navigation bar that asks its binding context to check GPS tracking when built,
 * and ignores the hardware back button.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.ViewModels;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class FuelCardProgram : CustomContentPage
    {
        public FuelCardProgram()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs after InitializeComponent; if BindingContext is still null, the
            // null-conditional skips the check.
            UpdateGPSBanner();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void UpdateGPSBanner()
        {
            ((BindableBase)BindingContext)?.CheckGPSTracking();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
