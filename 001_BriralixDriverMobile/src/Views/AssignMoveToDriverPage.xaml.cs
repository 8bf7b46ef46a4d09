/*
 * Page with no navigation bar, and on Android no back button, that asks its binding context to
 * check GPS tracking each time it appears and focuses the driver name element when its picker is
 * tapped.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignMoveToDriverPage : CustomContentPage
    {
        public AssignMoveToDriverPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // An empty title leaves only the arrow on the back button of pages pushed above this
            // one.
            NavigationPage.SetBackButtonTitle(this, "");

            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            UpdateGPSBanner();
        }

        public void UpdateGPSBanner()
        {
            // With no binding context the check is skipped; any other context must derive from
            // BindableBase or the cast throws.
            if (BindingContext != null)
                ((BindableBase)BindingContext).CheckGPSTracking();
        }

        void Handle_Tapped_DriverNamePicker(object sender, System.EventArgs e)
        {
            // Focus is queued onto the main thread, which owns the UI elements.
            Device.BeginInvokeOnMainThread(() =>
            {
                DriverNAme.Focus();
            });
        }
    }
}
