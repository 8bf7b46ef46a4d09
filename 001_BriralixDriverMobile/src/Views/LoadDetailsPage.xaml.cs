/*
 * Shows load details with no navigation bar and sends the hardware back button to the view model
 * instead of default back navigation. An offline banner is shown each time the page appears if
 * offline mode is on and there is no internet.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadDetailsPage : CustomContentPage
    {
        public LoadDetailsPage()
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");

            // Only Android loses the back arrow.
            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public void NavigateToDriveForUs(object sender, EventArgs e)
        {
    
           // Pushed modally on the app's main page, and the task is not awaited.
           Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new DriveForUsPage());
        }

        protected override bool OnBackButtonPressed()
        {
            // Assumes any binding context is a LoadDetailsPageViewModel.
            if (this.BindingContext != null)
                ((LoadDetailsPageViewModel)this.BindingContext).OnGoBackCommand();
            // Returning true blocks default back navigation, even when there is no binding
            // context.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Checked on every appearance, so the banner reflects connectivity on return to the
            // page.
            offlinebanner.IsVisible = AppConfiguration.OfflineModeEnabled && !App.IsInternetOn();
        }
    }
}
