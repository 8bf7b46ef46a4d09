/*
 * Loads this page's compiled XAML layout and hides the navigation bar for it when the page is
 * built.
 */
using Prism.Commands;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeletePopupPage : CustomPopupPage
    {
        public DeletePopupPage()
        {
            InitializeComponent();
            // Without this, a hosting NavigationPage would draw its title bar above this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }

}
