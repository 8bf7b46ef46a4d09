/*
 * Page that answers the hardware back button with an exit prompt instead of navigating back.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.CustomElements
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BackButtonPage : ContentPage
	{
		public BackButtonPage()
		{
			InitializeComponent();
		}

		protected override bool OnBackButtonPressed()
		{
			base.OnBackButtonPressed();
			// if return true the regular Back action will be cancelled

			Device.BeginInvokeOnMainThread(async () => {

				bool retVal = await DisplayAlert("Confirm", "Do you want to exit the app?", "Yes", "No");

				if (retVal)
				{
					System.Diagnostics.Process.GetCurrentProcess().Kill();
				}
			});

			// The prompt runs asynchronously after this returns. Only a Yes answer ends the
			// process; No leaves the page as it is.
			return true;

		}
	}
}
