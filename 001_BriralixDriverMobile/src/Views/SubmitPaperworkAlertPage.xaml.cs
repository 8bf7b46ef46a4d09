/*
 * Popup page whose layout comes from its XAML markup and which is shown without a navigation bar.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class SubmitPaperworkAlertPage : CustomPopupPage
    {
      
        public SubmitPaperworkAlertPage()
        {
            InitializeComponent();

            // The attached property only takes effect when this page is hosted in a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
