using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// Finds a load by the driver's phone number and the load's number, without signing in.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackALoadPage : CustomContentPage
    {
        public TrackALoadPage()
        {
            InitializeComponent();
        }
    }
}
