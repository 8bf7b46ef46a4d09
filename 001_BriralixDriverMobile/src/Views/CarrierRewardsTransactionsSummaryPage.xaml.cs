/*
 * Builds the page from its XAML markup, then changes how a surrounding NavigationPage shows it.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class CarrierRewardsTransactionsSummaryPage : CustomContentPage
    {
        public CarrierRewardsTransactionsSummaryPage()
        {
            // Must run first so the controls declared in XAML exist before the constructor uses
            // them.
            InitializeComponent();
            // Hides the bar a NavigationPage would otherwise draw above this page.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
