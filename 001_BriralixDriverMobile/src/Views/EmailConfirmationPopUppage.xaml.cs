/*
 * Defines a popup page whose content comes from compiled XAML; its constructor only loads that
 * layout and hides the navigation bar.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailConfirmationPopUpPage : CustomPopupPage
    {
        public EmailConfirmationPopUpPage()
        {
            // Builds the XAML-defined elements, which must run before any code touches them.
            InitializeComponent();
            // Hides the bar if the page is hosted in a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
