/*
 * Shows the equipment selection screen without a navigation bar, hands the hardware back button to
 * the view model's close handler, and asks a BindableBase context to check GPS tracking.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class EquipmentSelectionPage : CustomPages.NavigableContentPage
    {
        public EquipmentSelectionPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Does nothing unless a BindableBase binding context is already set.
            UpdateGPSBanner();
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is EquipmentSelectionPageViewModel)
            {
                (BindingContext as EquipmentSelectionPageViewModel)?.OnClose();
            }
            // Returning true consumes the back press, so the page is never popped here; closing is
            // left to OnClose.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void UpdateGPSBanner()
        {
            if (BindingContext is BindableBase)
            {
                (BindingContext as BindableBase)?.CheckGPSTracking();
            }
        }
    }
}
