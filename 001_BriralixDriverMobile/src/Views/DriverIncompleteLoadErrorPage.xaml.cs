/*
 * Popup page whose layout comes from compiled XAML and which hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverIncompleteLoadErrorPage : CustomPages.CustomPopupPage
    {
        public DriverIncompleteLoadErrorPage()
        {
            InitializeComponent();

            // Takes effect only when this page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
