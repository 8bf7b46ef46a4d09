/*
 * A tabbed page that adds no behaviour; OnAppearing only calls the base.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views.CustomPages
{
	public class CustomTabbedPage : TabbedPage
	{
		public CustomTabbedPage()
		{
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
