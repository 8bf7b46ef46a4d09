/*
 * Shows the haul selection page without a navigation bar and sends the hardware back button to the
 * view model's close handler.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HaulSelectionPage : NavigableContentPage
    {
        public HaulSelectionPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Only a HaulSelectionPageViewModel context is told about the back press; with any
            // other context nothing runs.
            if (BindingContext != null && BindingContext is HaulSelectionPageViewModel viewModel)
            {
                viewModel.OnClose();
            }

            // Returning true marks the press as handled, so the default back navigation never
            // happens, even when OnClose was not called.
            return true;
        }
    }
}
