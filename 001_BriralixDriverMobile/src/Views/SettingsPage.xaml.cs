/*
 * Sets up a settings screen with no navigation bar that ignores the hardware back button. Each
 * time the screen appears, it has its view model refresh the saved-search and posted-truck counts,
 * call OpenRequestLoadsPage and read the voice-command preference, then shows an offline banner.
 */
using System;
using Briralix.DriverMobile.Common;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.CustomElements;
using FFImageLoading.Svg.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class SettingsPage : CustomContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The cast assumes a SettingsPageViewModel; any other context type would throw here.
            if (BindingContext != null)
            {
                await ((SettingsPageViewModel)BindingContext).CalculateSavedSearchCount();
                ((SettingsPageViewModel)BindingContext).OpenRequestLoadsPage();
                // The steps run in order, and OpenRequestLoadsPage is not awaited.
                await ((SettingsPageViewModel)BindingContext).CalculatePostedTruckCount();
                await ((SettingsPageViewModel)BindingContext).ReadVoiceCommandPreference();
            }

            // The banner is set only after the awaits, so it shows offline mode with no connection
            // at that point.
            offlinebanner.IsVisible = AppConfiguration.OfflineModeEnabled && !App.IsInternetOn();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
