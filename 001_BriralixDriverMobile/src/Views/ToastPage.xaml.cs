using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The short note shown over the preview once its page is saved to the phone's gallery; the
    /// preview's view model takes it away after three seconds.
    /// </summary>
    public partial class ToastPage : CustomPopupPage
    {
        public ToastPage()
        {
            InitializeComponent();
        }
    }
}
