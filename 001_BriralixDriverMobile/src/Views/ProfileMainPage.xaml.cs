using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The home's profile tab: the entries to the profile, support and settings pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileMainPage : CustomContentPage
    {
        public ProfileMainPage()
        {
            InitializeComponent();
        }
    }
}
