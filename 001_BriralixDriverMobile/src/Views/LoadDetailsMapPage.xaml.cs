/*
 * Code-behind for the load details map page. When it appears and MapLoad is set, it broadcasts a
 * user-location-changed message with itself as sender.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
	public partial class LoadDetailsMapPage : ContentPage
	{
		public LoadDetailsMapPage()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if(MapLoad!=null)
            MessagingCenter.Instance.Send<object>(this, AppConstant.UserChangedLocationMsg);

        }
    }
}
