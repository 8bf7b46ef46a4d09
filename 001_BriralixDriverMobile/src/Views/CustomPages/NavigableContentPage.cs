/*
 * A content page that hides its navigation bar on Android and offers the shared Translate helper.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Extensions;

namespace Briralix.DriverMobile.Views.CustomPages
{
	public class NavigableContentPage : ContentPage
	{
		public static string Translate(string key) => key.GetTranslation(TranslateExtension.CultureInfo);

		public NavigableContentPage()
		{

            // Only takes effect when the page is hosted in a NavigationPage; other platforms keep
            // the bar.
            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
