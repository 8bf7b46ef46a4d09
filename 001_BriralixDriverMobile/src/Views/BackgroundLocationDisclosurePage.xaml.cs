/*
 * Shows a compiled XAML page with its navigation bar hidden, and keeps the hardware back button
 * from leaving it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackgroundLocationDisclosurePage : CustomContentPage
    {
        public BackgroundLocationDisclosurePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped by it.
            return true;
        }
    }
}
