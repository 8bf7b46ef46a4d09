/*
 * Code-behind for a XAML page: the constructor loads the compiled layout and hides the navigation
 * bar, and on Android it also hides the back button.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDispatchPage : CustomContentPage
    {
        public AddDispatchPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, ""); 
            // Only Android hides the back button; other platforms keep it.
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }
        }
    }
}
