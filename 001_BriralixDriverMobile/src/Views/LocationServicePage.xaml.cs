/*
 * Builds a popup page from its XAML markup and hides the navigation bar.
 */
using FFImageLoading.Transformations;
using Prism.Mvvm;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LocationServicePage : CustomPopupPage
    {
        public LocationServicePage()
        {
            InitializeComponent();
            // The setting only takes effect when the page sits inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false); 
        }
    }
}
