/*
 * Builds the page from its XAML markup, then hides the navigation bar.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadRequirmentsConfirmationPage : CustomPopupPage
    {
        public LoadRequirmentsConfirmationPage()
        {
            InitializeComponent();
            // Only takes effect when the page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
