/*
 * Popup page whose layout comes from its compiled XAML; the constructor loads that layout, then
 * hides the navigation bar.
 */
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteDriverConfirmationPage : CustomPopupPage
    {
        public DeleteDriverConfirmationPage()
        {
            InitializeComponent();

            // Has effect only when the page sits inside a NavigationPage stack.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
