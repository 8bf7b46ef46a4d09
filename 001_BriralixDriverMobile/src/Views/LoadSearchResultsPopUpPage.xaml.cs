/*
 * Popup page code-behind that loads its XAML layout and then hides any navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadSearchResultsPopUpPage : CustomPopupPage
    {
        public LoadSearchResultsPopUpPage()
        {
            InitializeComponent();

            // Takes effect only when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
