using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The answer to a load request: how many loads match it, or that none does yet.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadAvailabilityConfirmationPage : CustomContentPage
    {
        public LoadAvailabilityConfirmationPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((LoadAvailabilityConfirmationPageViewModel)BindingContext).OpenRequestLoadsPage();
        }
    }
}
