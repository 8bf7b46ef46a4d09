/*
 * Constructs the load search page without the NavigationPage's own bar.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadSearchPage : CustomContentPage
    {
        public LoadSearchPage()
        {
            InitializeComponent();
            // The XAML draws its own NavigationBar.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
