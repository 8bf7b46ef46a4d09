/*
 * A popup page that loads its XAML layout, hides the navigation bar and ignores the hardware back
 * button.
 */
namespace Briralix.DriverMobile.Views {
    using Xamarin.Forms;
    
    
    /// <summary>
    /// TutorialsMorePage
    /// </summary>
    public partial class TutorialsMorePage : global::Briralix.DriverMobile.Views.CustomPages.CustomPopupPage {

        public TutorialsMorePage() {
            this.InitializeComponent();
            global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed() {
            // Returning true marks the back press as handled, so it never closes this page.
            return true;
        }
    }
}
