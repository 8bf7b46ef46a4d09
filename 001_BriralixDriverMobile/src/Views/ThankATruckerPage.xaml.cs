/*
 * Builds a Xamarin.Forms page from compiled XAML and shows it without a navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThankATruckerPage : CustomContentPage
    {
        public ThankATruckerPage()
        {
            InitializeComponent();
            // The attached setting only shows when this page is hosted in a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        } 
    }
}
