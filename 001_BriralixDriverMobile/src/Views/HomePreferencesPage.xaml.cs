/*
 * Builds the page from its XAML markup, then hides the navigation bar that a NavigationPage would
 * otherwise show above it.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class HomePreferencesPage : CustomContentPage
    {
        public HomePreferencesPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
