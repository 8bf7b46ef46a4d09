/*
 * Configures this page's navigation chrome: an empty back-button title, no back button on Android,
 * the iOS safe area, and a hidden navigation bar.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeningToVoicePage : CustomContentPage
    {
        public ListeningToVoicePage()
        {
            // The empty title is used for the back button on pages pushed on top of this one.
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");

            if (Device.RuntimePlatform == Device.Android)
            {
                Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            }
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

        }
    }
}
