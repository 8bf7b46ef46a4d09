/*
 * Code-behind for a login page that loads its XAML layout, hides the navigation bar, ignores back
 * presses and, on tablets only, reshapes the login layout into a 390-wide centered column.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : CustomContentPage
    {
        public LoginView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Must follow InitializeComponent, which creates the loginLayout field this method
            // sets.
            UpdateDeviceSpecificProperties();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }

        private void UpdateDeviceSpecificProperties()
        {
            // Phones and other idioms keep the values defined in the XAML.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                this.loginLayout.Padding = new Thickness(0, 25, 0, 10);
                this.loginLayout.Spacing = 20;
                this.loginLayout.WidthRequest = 390;
                this.loginLayout.VerticalOptions = LayoutOptions.End;
                this.loginLayout.Orientation = StackOrientation.Vertical;
                this.loginLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
            }
        }
    }
}
