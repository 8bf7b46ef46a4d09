/*
 * Shows a page without a navigation bar and, when its binding context is a BindableBase, asks it
 * to check GPS tracking once during construction.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class CarrierScorePage : CustomContentPage
    {
        public CarrierScorePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs after InitializeComponent, and only if the context set by then is a
            // BindableBase; otherwise no GPS check happens.
            if (BindingContext is BindableBase bindable)
                bindable.CheckGPSTracking();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
