/*
 * Hides the navigation bar, has a PostedTrucksPageViewModel binding context prepare the UI on each
 * appearance, and keeps a static flag for whether this page is showing.
 */
using Prism.Mvvm;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
namespace Briralix.DriverMobile.Views
{
	public partial class PostedTrucksPage : CustomContentPage
	{
		/// <summary>
		/// Static, so every instance shares the one flag.
		/// </summary>
		public static bool IsPostedTruckPage { get; set; }
		public PostedTrucksPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}
		protected override async void OnAppearing()
		{
			// The exact type match skips subclasses of the view model.
			if (BindingContext != null && BindingContext.GetType() == typeof(PostedTrucksPageViewModel))
			{
				await (BindingContext as PostedTrucksPageViewModel).SetupUI();
			}
			// Set only after SetupUI has completed.
			IsPostedTruckPage = true;
		}
		protected override void OnDisappearing()
		{
			IsPostedTruckPage = false;
			base.OnDisappearing();
		}
	}
}
