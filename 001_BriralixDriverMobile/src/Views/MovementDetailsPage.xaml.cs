/*
 * Code-behind for the movement details map. It forwards map taps, pin taps and page appearance as
 * MessagingCenter messages.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
	public partial class MovementDetailsPage : ContentPage
	{
		public MovementDetailsPage()
		{
			InitializeComponent();

            MovementMap.MapClicked += (sender, e) => 
            {
                if (BindingContext is MovementDetailsPageViewModel context)
                {
                    // On iOS the message carries ImageThumbB's image as a FileImageSource;
                    // elsewhere it carries null.
                    MessagingCenter.Instance.Send(this, AppConstant.MapClickedMsg, Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? ImageThumbB.ImageSource as FileImageSource : null);
                }
            };

            MovementMap.PinClicked += (sender, e) => 
            {
                if (BindingContext is MovementDetailsPageViewModel context)
                {                    
                    // Unlike HoldingPage, every pin here sends the message and opens its info
                    // window, anchored at top centre (0.5, 0).
                    MessagingCenter.Instance.Send(this, AppConstant.MapClickedMsg);
                    e.Pin.InfoWindowAnchor = new Point(0.5, 0);
                    e.Pin.IsInfoWindowShown = true;
                    
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Skipped while MovementMap is null.
            if(MovementMap!=null)
            MessagingCenter.Instance.Send<object>(this, AppConstant.UserChangedLocationMsg);

        }
    }
}
