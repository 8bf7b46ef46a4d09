/*
 * Shows a page with its navigation bar hidden whose hardware back button does nothing.
 */
using Prism.Services.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CongratulationsPage : CustomContentPage
    {
        #region Constructors
        public CongratulationsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms the back press is handled, so the page is not
            // popped and stays on screen.
            return true;
        }
        #endregion
    }
}
