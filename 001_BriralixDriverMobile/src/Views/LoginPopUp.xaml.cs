/*
 * Builds the login popup from its XAML layout and hides the navigation bar for it.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LoginPopUp
    {

        public LoginPopUp()
        {
            InitializeComponent();
            // Takes effect only while this page sits inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }

    }
}
