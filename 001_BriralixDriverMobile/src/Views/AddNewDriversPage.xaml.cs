/*
 * Code-behind for a form that creates a new driver: the constructor hides navigation chrome, then
 * asks the bound view model to check GPS tracking and sets its title, while tap handlers move
 * keyboard focus to the matching entry field.
 */
using System;
using Xamarin.Forms;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    public partial class AddNewDriversPage : CustomContentPage
    {
        public AddNewDriversPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");

            // Only Android also hides the back button; other platforms keep it, with its title
            // blanked above.
            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasBackButton(this, false);

			// Both calls rely on BindingContext being set by now; if it is null or not a
			// BindableBase, neither does anything.
			this.UpdateGPSBanner();
            this.UpdateUI();
        }

        /// <summary>
        /// The GPS check and title run once in the constructor, not on each appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }


        public void UpdateGPSBanner()
        {
            if (BindingContext is BindableBase viewModel)
                viewModel.CheckGPSTracking();
        }


        public void UpdateUI()
        {
            if (BindingContext is BindableBase content)
            {
                content.NavigationTitle = "Create New Driver";
            }
        }


        private void Handle_Tapped_First_Name(object sender, System.EventArgs e)
        {
            // Focus is queued on the main thread rather than set directly; every field handler
            // below does the same.
            Device.BeginInvokeOnMainThread(() => FirstName.Focus());
        }


        private void Handle_Tapped_Last_Name(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => LastName.Focus());
        }


        private void Handle_Tapped_Phone_Number(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => PhoneNumber.Focus());
        }


        private void Handle_Tapped_Country_Code(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => CountryCode.Focus());
        }


        private void Handle_Tapped_Email(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => Email.Focus());
        }
    }
}
