/*
 * Code-behind for the bid filter page that sets navigation bar options, asks its view model to
 * check GPS tracking, and logs a view event on each appearance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BidFilterPage
    {
        #region Constructor
        public BidFilterPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");

            // Only Android hides the back button; other platforms keep it with an empty title.
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }

            // Update Gps banner initially
            UpdateGPSBanner();
        }
        #endregion

        #region Public
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so returning to the page logs another "View" event.
            AnalyticsHelper.KeystoneSessionEvent(DependencyService.Get<IBrokerageService>(), "BidFilter", null, "View");
        }
        
        public void UpdateGPSBanner()
        {
            // With no binding context this does nothing; any other context must be a BindableBase
            // or the cast throws.
            if (BindingContext != null)
            {
                ((BindableBase)BindingContext).CheckGPSTracking();
            }
        }

        #endregion
    }
}
