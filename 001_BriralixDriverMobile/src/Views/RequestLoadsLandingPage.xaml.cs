using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The trucks and load requests: request loads for a lane, post a truck, the posted trucks and
    /// their alert settings.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestLoadsLandingPage : CustomContentPage
    {
        public RequestLoadsLandingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
