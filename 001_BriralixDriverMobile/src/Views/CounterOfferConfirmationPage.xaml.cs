/*
 * Builds its layout from the compiled XAML and sets itself to show no navigation bar when it sits
 * inside a NavigationPage.
 */
using Rg.Plugins.Popup.Animations;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CounterOfferConfirmationPage : CustomPopupPage
    {
		public CounterOfferConfirmationPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}
	}
}
