/*
 * Code-behind for a page that hides its navigation bar, hides the back button on Android, and
 * gives the Description control keyboard focus when a tap is recognized.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDiscrepanciesPage : CustomContentPage
    {
        public AddDiscrepanciesPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
            if(Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);   
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Focus is requested only when Description lacks it, so repeated taps leave an already
            // focused field alone.
            if (!Description.IsFocused)
            {
                Description.Focus();
            }
        }
    }
}
