/*
 * Code-behind for a compiled XAML page that builds its layout, hides the navigation bar and blocks
 * the hardware back button.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrencySelectionPage : NavigableContentPage
    {
        public CurrencySelectionPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }

    }
}
