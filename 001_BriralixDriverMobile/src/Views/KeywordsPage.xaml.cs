/*
 * Popup page built from compiled XAML that hides the navigation bar and swallows the hardware back
 * button.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KeywordsPage : CustomPopupPage
    {
        public KeywordsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page stays open.
            return true;
        }
    }
}
