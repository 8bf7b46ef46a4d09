/*
 * Code-behind for a page that hides the platform navigation bar and drives a custom header through
 * its view model. The constructor sets the title and a right-hand image button, and checks GPS
 * tracking. Each time the page appears, it logs a view event and asks the view model to reload
 * driver details. Both constructor steps read BindingContext, so they run after
 * InitializeComponent loads the XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Views
{
    public partial class ManageMyFleetPage : CustomPages.CustomContentPage
    {
        public ManageMyFleetPage()
            : base()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");

            // Only on Android is the back button hidden as well.
            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                NavigationPage.SetHasBackButton(this, false);
            }

            UpdateGPSBanner();

            UpdateNavigationBar();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Utilities.AnalyticsHelper.KeystoneSessionEvent(DependencyService.Get<IBrokerageService>(), "Manage Fleet", null, "View", null);

            (BindingContext as ViewModels.ManageMyFleetPageViewModel)?.PopulateDriverDetails();
        }

        /// <summary>
        /// Does nothing when the binding context is not a BindableBase.
        /// </summary>
        public void UpdateGPSBanner()
        {
            if (BindingContext is ViewModels.BindableBase viewModelBase)
                viewModelBase.CheckGPSTracking();
        }


        /// <summary>
        /// Unlike UpdateGPSBanner, this requires a BindableBase binding context, or the first
        /// assignment throws NullReferenceException; the button's text is hidden so only the image
        /// shows.
        /// </summary>
        public void UpdateNavigationBar()
        {
            (this.BindingContext as ViewModels.BindableBase).NavigationTitle = "Manage My Fleet";
            (this.BindingContext as ViewModels.BindableBase).IsRight_BarButton_Visible = true;
            (this.BindingContext as ViewModels.BindableBase).Right_BarButton_ImageSource = "add_driver";
            (this.BindingContext as ViewModels.BindableBase).IsRight_BarButton_Text_Visible = false;
        }

    }
}
