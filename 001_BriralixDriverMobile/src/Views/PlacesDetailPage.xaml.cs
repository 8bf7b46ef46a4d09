/*
 * Hides the navigation bar and back title and, on Android, the back arrow, then calls the view
 * model's OpenRequestLoadsPage each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlacesDetailPage : CustomPages.CustomContentPage
	{
		public PlacesDetailPage()
		{
			NavigationPage.SetBackButtonTitle(this, ""); // Removes back text for child pages
			if (Device.RuntimePlatform == Device.Android) // Removes back arrow on Android
			{
				NavigationPage.SetHasBackButton(this, false);
			}
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}

		/// <summary>
		/// BindingContext must already be a PlacesDetailPageViewModel, or the cast throws.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			((PlacesDetailPageViewModel)BindingContext).OpenRequestLoadsPage();
		}
	}
}
