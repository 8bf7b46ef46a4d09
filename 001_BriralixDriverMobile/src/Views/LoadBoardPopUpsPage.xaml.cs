/*
 * Code-behind for a popup page derived from CustomPopupPage; its constructor builds the XAML
 * layout and hides the navigation bar.
 */
namespace Briralix.DriverMobile.Views
{
    using Prism.Mvvm;
    using Rg.Plugins.Popup.Pages;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Briralix.DriverMobile.Views.CustomPages;

    public partial class LoadBoardPopUpsPage : CustomPopupPage
    {
        public LoadBoardPopUpsPage()
        {
            InitializeComponent();
            // Keeps a navigation bar from showing if this page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
