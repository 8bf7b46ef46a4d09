/*
 * Code-behind for the reload details map. Map and pin taps become MessagingCenter messages.
 * Contact taps launch tel:, sms: or mailto: links, or copy coordinates through the view model.
 * Sharing the ETD posts a pending odometer reading, saves the ETD against the current move, shows
 * a notification and closes the modal page.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Helper;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class ReloadDetailsMapPage : ContentPage
    {
        public ReloadDetailsMapPage()
        {
            InitializeComponent();

            LoadReloadDetail.MapClicked += (sender, e) =>
            {
                if (BindingContext is ReloadDetailsMapPageViewModel context)
                {
                    MessagingCenter.Instance.Send(this, AppConstant.MapClickedMsg, Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? ImageThumbB.ImageSource as FileImageSource : null);
                }
            };

            LoadReloadDetail.PinClicked += (sender, e) =>
            {
                if (BindingContext is ReloadDetailsMapPageViewModel context)
                {
                    MessagingCenter.Instance.Send(this, AppConstant.MapClickedMsg);
                    e.Pin.InfoWindowAnchor = new Point(0.5, 0);
                    e.Pin.IsInfoWindowShown = true;
                    
                }
            };
        }

        async void Phone_Tapped(object sender, System.EventArgs e)
        {
            // The gesture's parameter is formatted into a tel: URI and opened by the system
            // launcher; for example, 5551234 gives tel:5551234.
            if (e is TappedEventArgs t)
            {
                await Launcher.OpenAsync(new Uri(string.Format("tel:{0}", t.Parameter.ToString())));
            }
        }

        async void Email_Tapped(object sender, System.EventArgs e)
        {
            if (e is TappedEventArgs t)
            {
                await Launcher.OpenAsync(new Uri(string.Format("mailto:{0}", t.Parameter.ToString())));
            }
        }

        private async void MessageButton_Clicked(object sender, EventArgs e)
        {
            if (BindingContext is ReloadDetailsMapPageViewModel context)
            {
                // Call and Text use the stop's phone number. Copy passes "latitude,longitude",
                // such as "45.5,-73.6". Dismiss or any other choice does nothing.
                var result = await this.DisplayActionSheet("Follow through options", "Dismiss", null, context.PhoneNumberActionButtons);
                if (result == "Call")
                {
                    await context.OnPhoneClickedAsync("tel:" + context.SelectedLoadStop.ContactPhone);
                }
                else if (result == "Text")
                {                   
                    await context.OnSMSClickedAsync("sms:" + context.SelectedLoadStop.ContactPhone);
                }
                else if (result == "Copy")
                {
                    await context.OnCopyGPSClickedAsync(context.SelectedLoadStop.Latitude + "," + context.SelectedLoadStop.Longitude);
                }
            }
        }

        private async void ShareETD_Tapped(object sender, EventArgs e)
        {
            if (BindingContext is ReloadDetailsMapPageViewModel context)
            {
                // ETD is the picker's TimeSpan formatted as hh:mm; for example, 7 h 5 min gives
                // "07:05". The two reason fields are sent empty.
                var result = new
                {
                    ETD = context.EtdTimePicker.ToString(@"hh\:mm"),
                    ReasonCode = "",
                    ReasonCodeValue = "",
                };
                var tupleData = DependencyService.Get<IOdometerService>().OdometerReadingDetails();
                // An odometer reading with a positive id is posted first. The distance step runs
                // only when that post returns true, and the ETD is saved either way.
                if (tupleData.Id > 0)
                {
                    var OdometerResult = await DependencyService.Get<IDataService>().PostOdometervalueAsync();
                    if (OdometerResult == true)
                    {
                        OnTravelledDistance(tupleData.Id);

                    }
                }
                // The move id comes from Menu.MoveId, not from the view model. The save, the alert
                // and the notification run in this order before the page is closed.
                DAL.DAL_RoadRequestData.UpdateETDRCTSend(Convert.ToInt32(Menu.MoveId), result);
                await DependencyService.Get<IAlertService>().ShowSuccessAsync("ETD success");
                await NotificationHandler.Instance.DisplayDisplayNotification(Status.ShareExpectedTime, "ETDShareDetail", Convert.ToInt64(Menu.MoveId));

                
                // Closes with PopModalAsync, which requires this page to sit on the modal stack.
                await Navigation.PopModalAsync();
            }
        }
    }
}
