/*
 * Builds a popup page from its compiled XAML and turns off its navigation bar.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactSupportSuccessPage : CustomPopupPage
    {
        public ContactSupportSuccessPage()
        {
            InitializeComponent();

            // Without this, a NavigationPage hosting the popup would show its bar above it.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
