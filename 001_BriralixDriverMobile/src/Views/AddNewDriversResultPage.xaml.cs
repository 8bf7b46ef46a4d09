/*
 * Code-behind for a popup page that loads its compiled XAML layout and hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewDriversResultPage : CustomPages.CustomPopupPage
    {
        public AddNewDriversResultPage()
        {
            InitializeComponent();
            // The setting only has a visible effect when this page is shown inside a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
