/*
 * Full-screen page without a navigation bar that passes the hardware back button to its view
 * model's OnClose.
 */
using Xamarin.Forms;
namespace Briralix.DriverMobile.Views
{
    public partial class ShareLocationTrackingPage : Views.CustomPages.NavigableContentPage
    {    
        public ShareLocationTrackingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override bool OnBackButtonPressed()
        {
            if ((BindingContext as ViewModels.ShareLocationTrackingPageViewModel) != null)
            {
                (BindingContext as ViewModels.ShareLocationTrackingPageViewModel).OnClose();
            }
            // Returning true consumes the press, so the page never pops itself, even when the
            // binding context is another type.
            return true;
        }
    }
}
