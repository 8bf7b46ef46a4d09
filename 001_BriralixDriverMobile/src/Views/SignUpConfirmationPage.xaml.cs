/*
 * Popup page shown without a navigation bar; pressing back marks the search results view model as
 * first-time again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class SignUpConfirmationPage : CustomPopupPage
    {
        public SignUpConfirmationPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            LoadSearchResultsPageViewModel.IsFirst = true;

            // Returning false leaves the back press to the default handling.
            return false;
        }
    }
}
