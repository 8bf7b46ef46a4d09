/*
 * Hides the navigation bar, blanks the back-button title, and asks the view model to open the
 * request loads page each time the page appears.
 */
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
	public partial class SearchPlacesFilterPage : CustomContentPage
    {
        public SearchPlacesFilterPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            // The cast below fails unless BindingContext is a SearchPlacesFilterPageViewModel.
            base.OnAppearing();

            ((SearchPlacesFilterPageViewModel)BindingContext).OpenRequestLoadsPage();
        }
    }
}
