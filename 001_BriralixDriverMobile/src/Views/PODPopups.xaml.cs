/*
 * A popup page whose content comes from its compiled XAML, shown without a navigation bar.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Briralix.DriverMobile.Services;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PODPopups : Views.CustomPages.CustomPopupPage
    {
        public PODPopups()
        {
            // Builds the controls declared in XAML before the constructor does anything else.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
