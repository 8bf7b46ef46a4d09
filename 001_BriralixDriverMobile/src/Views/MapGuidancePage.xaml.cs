/*
 * Shows a popup page without a navigation bar that the hardware back button cannot dismiss.
 */
namespace Briralix.DriverMobile.Views {
	using global::Xamarin.Forms;
	
	
	public partial class MapGuidancePage : Briralix.DriverMobile.Views.CustomPages.CustomPopupPage {
		
		public MapGuidancePage() {
			this.InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}
		
		/// <summary>
		/// Returning true marks the press as handled, so the page stays open.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			// To prevent back button
			return true;
		}
	}
}
