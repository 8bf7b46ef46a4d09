/*
 * Shows tutorials without a navigation bar and ignores the hardware back button.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class TutorialsPage : Views.CustomPages.CustomContentPage
    {
        public TutorialsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
