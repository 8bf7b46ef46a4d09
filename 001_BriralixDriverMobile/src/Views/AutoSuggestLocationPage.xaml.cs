/*
 * Loads the page's XAML layout, hides its navigation bar, and swallows hardware back presses.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.CustomPages;
namespace Briralix.DriverMobile.Views
{
    public partial class AutoSuggestLocationPage : CustomContentPage
    {
        public AutoSuggestLocationPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so the page stays open.
            return true;
        }
    }
}
