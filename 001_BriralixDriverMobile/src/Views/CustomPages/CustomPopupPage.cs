/*
 * A popup page base that gives popups the same Translate helper and geofence restriction alert as
 * CustomContentPage; its OnAppearing only defers to the base.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services;

namespace Briralix.DriverMobile.Views.CustomPages
{
	public class CustomPopupPage : PopupPage
	{
		public static string Translate(string key) => key.GetTranslation(TranslateExtension.CultureInfo);

		public CustomPopupPage()
		{
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        /// <summary>
        /// Fire-and-forget alert with an empty title, shown from the popup.
        /// </summary>
        protected async void DisplayModifyTimeAlert()
        {
            await DisplayAlert("", Translate("Geofence_Restriction_Message_Text"), "OK");
        }
    }
}
