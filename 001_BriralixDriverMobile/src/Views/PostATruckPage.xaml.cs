/*
 * Constructs the page from its XAML markup and hides the navigation bar.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class PostATruckPage : CustomContentPage
    {
        public PostATruckPage()
        {
            InitializeComponent();
            // Applies only when the page is hosted in a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
