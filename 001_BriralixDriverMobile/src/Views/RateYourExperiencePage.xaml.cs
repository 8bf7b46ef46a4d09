/*
 * A popup page for rating an experience, built from its compiled XAML; tapping the comments area
 * moves focus to the comments input and hides its placeholder.
 */
using System;

using Briralix.DriverMobile.Views.CustomPages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Rg.Plugins.Popup.Animations;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class RateYourExperiencePage : CustomPopupPage
    {
        public RateYourExperiencePage()
        {
            InitializeComponent();
            // Turns off the navigation bar if the page is shown inside a NavigationPage.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        private void Handle_Tapped_Comments(object sender, System.EventArgs e)
        {
            // Runs the focus and placeholder changes on the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                CommentsName.Focus();
                CommentsPlaceholder.IsVisible = false;
            });
        }
    }
}
