/*
 * Hides the navigation bar, sets the view model's title, and calls the view model's
 * OpenRequestLoadsPage each time the page appears.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelCardSignUpPage : CustomContentPage
    { 
        public FuelCardSignUpPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // BindingContext must already hold a FuelCardSignUpPageViewModel here, or the cast in
            // UpdateUI throws.
            UpdateUI();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, not only the first.
            base.OnAppearing();
            ((ViewModels.FuelCardSignUpPageViewModel)BindingContext).OpenRequestLoadsPage();
        }

        public void UpdateUI()
        {
            ((ViewModels.FuelCardSignUpPageViewModel)BindingContext).NavigationTitle = "Fuel Card Program";
        }
    }
}
