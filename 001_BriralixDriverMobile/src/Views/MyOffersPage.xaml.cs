/*
 * Shows the offers page without a navigation bar, swallows back presses, and on each appearance
 * logs a view event and has its binding context check GPS tracking.
 */
namespace Briralix.DriverMobile.Views
{
	using Xamarin.Forms;
	using Briralix.DriverMobile.CustomElements;
	using Briralix.DriverMobile.Services.Contracts;
	using Briralix.DriverMobile.Utilities;
	using Briralix.DriverMobile.ViewModels;
	using Briralix.DriverMobile.Views.CustomPages;

	[Xamarin.Forms.Xaml.XamlFilePath("Views/MyOffersPage.xaml")]
	public partial class MyOffersPage : NavigableContentPage
	{
		public MyOffersPage()
		{
			this.InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true marks the back press handled, so the page stays.
			return true;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            DependencyService.Get<IBrokerageService>().KeystoneSessionEvent("MyOffers", null, "View");

            // Skipped when no context is set yet.
            if (BindingContext != null)
            {
                ((BindableBase)this.BindingContext).CheckGPSTracking();
            }            
        }
    }
}
