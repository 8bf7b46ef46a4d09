/*
 * A popup page that builds its layout from compiled XAML and shows no navigation bar when hosted
 * in a NavigationPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BidBuyConfirmationPage : CustomPages.CustomPopupPage
    {
        public BidBuyConfirmationPage()
        {
            // Creates the XAML-defined controls, so any code that touches them must come after
            // this call.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
