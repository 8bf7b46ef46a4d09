/*
 * Code-behind for a popup page that builds its XAML layout and hides the navigation bar.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class CounterOfferAcceptRejectConfirmationPage : CustomPages.CustomPopupPage
    {
        public CounterOfferAcceptRejectConfirmationPage()
        {
            InitializeComponent();
            // The attached property only takes effect when the page is shown inside a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
