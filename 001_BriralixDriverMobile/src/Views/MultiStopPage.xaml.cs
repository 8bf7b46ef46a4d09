/*
 * Shows a popup page, built from its compiled XAML, that the hardware back button cannot close.
 */
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiStopPage : CustomPopupPage
    {
        public MultiStopPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before any of them
            // are used.
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Prevent Hardware Back Button to close the Modal
            return true;
        }

    }
}
