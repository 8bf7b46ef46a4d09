/*
 * Popup page that loads its compiled XAML layout and cannot be closed with the device back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultipleEquipmentSelectionPage : CustomPages.CustomPopupPage
	{
		public MultipleEquipmentSelectionPage()
		{
			InitializeComponent();
		}
		protected override bool OnBackButtonPressed()
		{
			// Returning true marks the press as handled, so the default back navigation never
			// runs.
			return true;
		}
	}
}
