using System;
using System.Threading.Tasks;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.ViewModels;
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Xamarin.Forms;
using BackgroundServices = Briralix.DriverMobile.Services.BackgroundServices;

namespace Briralix.DriverMobile.Views
{
    public partial class LocationTrackingPage : Views.CustomPages.CustomContentPage
    {
        public LocationTrackingPage()
        {
            InitializeComponent();

            // Hides the navigation bar on every platform. On Android it also hides the back
            // button.
            NavigationPage.SetHasNavigationBar(this, false);

            NavigationPage.SetBackButtonTitle(this, "");

            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }

            GhostModeSwitch.IsToggled = Common.AppConfiguration.IsGhostModeEnabled;
            ShareMyLocationSwitch.IsToggled = Common.AppConfiguration.IsLocationEnabled;
            // Attached once the switches show the saved settings, so only the driver's toggles run them.
            ShareMyLocationSwitch.Toggled += async (sender, e) => await ShareMyLocationSwitch_Toggled(sender, e);
            GhostModeSwitch.Toggled += async (sender, e) => await GhostModeSwitch_Toggled(sender, e);
        }
        /// <summary>
        /// Saves the choice before acting on it. Turning sharing on forces ghost mode off. If the
        /// ghost switch was on, setting it to false re-enters GhostModeSwitch_Toggled, which saves
        /// that preference and, because location is already enabled by then, calls
        /// StartLocationServices again.
        /// </summary>
        public async Task ShareMyLocationSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            await BackgroundServices.DatabaseInstance.SignUpDatabase.SaveLocationPreference(e.Value);

            if (e.Value)
            {

                // The alert appears only when sharing was off beforehand, such as a driver's
                // toggle from off to on.
                if (!Common.AppConfiguration.IsLocationEnabled)
                {
                    await Application.Current.MainPage.DisplayAlert(Translate("alert6658"), Translate("enablingLoc8998"), Translate("btnOk"));
                }

                Common.AppConfiguration.IsLocationEnabled = true;

                DependencyService.Get<Common.Contracts.IDeviceSettingsService>().StartLocationServices();
                // This is always false, because IsLocationEnabled was just set to true.
                GhostModeSwitch.IsToggled = !Common.AppConfiguration.IsLocationEnabled;
                Common.AppConfiguration.IsGhostModeEnabled = false;

            }
            else
            {
                Common.AppConfiguration.IsLocationEnabled = false;
                DependencyService.Get<Common.Contracts.IDeviceSettingsService>().StopLocationServices();

            }

            UpdateGPSBanner();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            UpdateGPSBanner();

            // Re-syncs the switches with the stored settings. The handlers are attached by now, so
            // any change here fires them and saves the preference again.
            ShareMyLocationSwitch.IsToggled = Common.AppConfiguration.IsLocationEnabled;
            GhostModeSwitch.IsToggled = Common.AppConfiguration.IsGhostModeEnabled;
        }
        /// <summary>
        /// Asks the view model to recheck GPS tracking. It is skipped while BindingContext is null,
        /// and a context that does not derive from ViewModels.BindableBase fails the cast.
        /// </summary>
        public void UpdateGPSBanner()
        {

            if (BindingContext != null)
            {
                ((ViewModels.BindableBase)BindingContext).CheckGPSTracking();
            }


        }

        public void ShareMyLocationToFuelSwitch_Toggled(object sender, ToggledEventArgs e)
        {
        }
        /// <summary>
        /// Ghost mode and location sharing exclude each other. Turning ghost mode on stops location
        /// services and flips the share switch off, which runs ShareMyLocationSwitch_Toggled with
        /// false and saves that preference as well.
        /// </summary>
        public async Task GhostModeSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            await BackgroundServices.DatabaseInstance.SignUpDatabase.SaveGhostModePreference(e.Value);

            if (e.Value)
            {
                Common.AppConfiguration.IsGhostModeEnabled = true;

                DependencyService.Get<Common.Contracts.IDeviceSettingsService>().StopLocationServices();
                // IsGhostModeEnabled is already true here, so this sets the share switch to false.
                ShareMyLocationSwitch.IsToggled = !Common.AppConfiguration.IsGhostModeEnabled;

                Common.AppConfiguration.IsLocationEnabled = false;
            }
            else
            {
                // Turning ghost mode off does not turn sharing back on. Services restart only if
                // location is still enabled, which is false after ghost mode was turned on through
                // this handler.
                Common.AppConfiguration.IsGhostModeEnabled = false;

                if (Common.AppConfiguration.IsLocationEnabled)
                {
                    DependencyService.Get<Common.Contracts.IDeviceSettingsService>().StartLocationServices();

                }
            }

            UpdateGPSBanner();

        }
    }
}
