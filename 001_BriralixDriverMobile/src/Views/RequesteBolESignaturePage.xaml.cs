/*
 * Xamarin.Forms page code-behind that loads its XAML layout and stops the hardware back button
 * from leaving the page.
 */
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class RequesteBolESignaturePage : CustomContentPage
    {
        public RequesteBolESignaturePage()
        {            
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page is not popped.
            return true;
        }
    }
}
