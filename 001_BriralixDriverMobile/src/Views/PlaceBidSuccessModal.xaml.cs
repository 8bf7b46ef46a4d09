/*
 * Popup page whose content is built from its compiled XAML markup and shown without a navigation
 * bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceBidSuccessModal : CustomPopupPage
    {
        public PlaceBidSuccessModal()
        {
            InitializeComponent();
            // This only has an effect when the page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
