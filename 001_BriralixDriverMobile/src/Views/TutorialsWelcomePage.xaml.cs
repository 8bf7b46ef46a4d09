/*
 * Shows a tutorial welcome page with no navigation bar, which the back button cannot leave.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class TutorialsWelcomePage : CustomContentPage
    {
        public TutorialsWelcomePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the page is not popped.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
