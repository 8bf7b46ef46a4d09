/*
 * Xamarin.Forms main page whose constructor only loads its markup-defined layout through
 * InitializeComponent.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
		}
	}
}
