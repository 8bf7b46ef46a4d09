/*
 * Code-behind for the holding map page. It relays map taps, pin taps and page appearance to
 * subscribers through MessagingCenter.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class HoldingPage : ContentPage
    {
        public HoldingPage()
        {
            InitializeComponent();

            HoldingMap.MapClicked += (sender, e) => 
            {
                if (BindingContext is HoldingPageViewModel context)
                {
                    // On iOS the message carries the ImageThumbB image source as a
                    // FileImageSource; on other platforms it carries null.
                    MessagingCenter.Instance.Send(this, AppConstant.MapClickedMsg, Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? ImageThumbB.ImageSource as FileImageSource : null);
                }
            };

            HoldingMap.PinClicked += (sender, e) =>
            {
                if (BindingContext is HoldingPageViewModel context)
                {
                    // Each tapped pin is read as a HoldingLocation. Only warehouse pins send the
                    // message and open an info window anchored at top centre (0.5, 0).
                    if ((e.Pin as HoldingLocation).Type == LocationType.Warehouse)
                    {
                        MessagingCenter.Instance.Send(this, AppConstant.MapClickedMsg);
                        e.Pin.InfoWindowAnchor = new Point(0.5, 0);
                        e.Pin.IsInfoWindowShown = true;
                    }                 

                }
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sent only when HoldingMap is set.
            if(HoldingMap!=null)
            MessagingCenter.Instance.Send<object>(this, AppConstant.UserChangedLocationMsg);

        }
    }
}
