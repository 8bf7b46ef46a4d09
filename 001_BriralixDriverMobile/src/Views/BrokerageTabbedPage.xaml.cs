using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The signed-in driver's home: one tab a section. Back does not leave it for the sign-in pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrokerageTabbedPage : CustomTabbedPage
    {
        public BrokerageTabbedPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
