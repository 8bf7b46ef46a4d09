using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// Start a move: the pickup the driver is en route to, the time and comments, and the confirm
    /// button that starts tracking the load (StartMovePageViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartMovePage : CustomContentPage
    {
        public StartMovePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as StartMovePageViewModel)?.OnGoBackCommand();
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as BindableBase)?.CheckGPSTracking();
        }
    }
}
