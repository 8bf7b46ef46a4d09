using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// Opened by App.HandleTrackingTimeout when the driver's break or delay has run out.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackingPopupPage : CustomPages.CustomPopupPage
    {
        public TrackingPopupPage()
        {
            InitializeComponent();
        }
    }
}
