/*
 * Shows a popup page without a navigation bar whose hardware back-button press is always consumed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GuidancePage : CustomPages.CustomPopupPage
	{
		public GuidancePage ()
		{
			InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
		}

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the back button cannot close this
            // page.
            return true;
        }
    }
}
