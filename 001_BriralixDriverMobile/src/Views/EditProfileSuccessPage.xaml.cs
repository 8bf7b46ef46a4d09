/*
 * Code-behind that builds the page from its compiled XAML, then hides the navigation bar.
 */
using Prism.Navigation;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfileSuccessPage
    {
        public EditProfileSuccessPage()
        {
            InitializeComponent();
            
            // Takes effect only when this page is hosted inside a NavigationPage, which otherwise
            // shows its bar by default.
            NavigationPage.SetHasNavigationBar(this, false);
        }

    }
}
