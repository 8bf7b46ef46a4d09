/*
 * Sign-up screen without a navigation bar, whose hardware back button goes to the bound view model
 * instead of default navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : CustomPages.CustomContentPage
    {
        public SignUpPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            if (this.BindingContext != null)
            {
                ((SignUpPageViewModel)BindingContext).OnSignUpGOBackCommand();
            }
            // Returning true marks the press as handled, so the platform never pops the page
            // itself, even when no view model is bound.
            return true;
        }
    }
}
