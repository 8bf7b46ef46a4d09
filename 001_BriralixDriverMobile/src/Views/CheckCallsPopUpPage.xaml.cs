/*
 * Builds a popup page from its XAML layout and hides the navigation bar a NavigationPage would
 * show.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class CheckCallsPopUpPage : CustomPopupPage
    {
        public CheckCallsPopUpPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the page already exists when the navigation bar
            // setting is applied.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
