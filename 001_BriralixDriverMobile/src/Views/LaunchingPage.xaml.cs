using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The launch screen: log in, track a load by phone number, continue as a guest, rest areas,
    /// sign up and the language.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LaunchingPage : CustomPages.CustomContentPage
    {
        public LaunchingPage()
        {
            InitializeComponent();
        }
    }
}
