/*
 * Code-behind for a directions page. When the page appears it broadcasts a location-changed
 * message, and its contact buttons hand tel:, sms: or mailto: links for the selected stop to the
 * view model.
 */
using System;

using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
	public partial class DirectionPage : ContentPage
	{
		public DirectionPage()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sent with this page as sender, and only when Map is set.
            if(Map!=null)
            MessagingCenter.Instance.Send<object>(this, AppConstant.UserChangedLocationMsg);

        }

        private async void MessageButton_Clicked(object sender, EventArgs e)
        {
            if (BindingContext is DirectionPageViewModel context)
            {
                // Any answer other than Call or Text, Dismiss included, does nothing. The contact
                // number is appended to the scheme exactly as stored.
                var result = await this.DisplayActionSheet("Phone number action", "Dismiss", null, context.PhoneNumberActionButtons);
                if (result == "Call")
                {
                    await context.OnPhoneClickedAsync("tel:" + context.SelectedLoadStop.ContactPhone);
                }
                else if (result == "Text")
                {                    
                    await context.OnSMSClickedAsync("sms:" + context.SelectedLoadStop.ContactPhone);
                }                
            }
        }

        private async void EmailButton_Clicked(object sender, EventArgs e)
        {
            if (BindingContext is DirectionPageViewModel context)
            {
                await context.OnEmailClickedAsync("mailto:" + context.SelectedLoadStop.ContactEmail);
            }
        }
    }
}
