/*
 * Builds the fuel card endorsement page and hides the NavigationPage bar that would otherwise sit
 * above it.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class FuelCardEndorsementPage : CustomContentPage
    {
        public FuelCardEndorsementPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
