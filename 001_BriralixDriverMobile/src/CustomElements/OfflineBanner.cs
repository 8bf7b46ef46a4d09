using Xamarin.Forms;
using Briralix.DriverMobile.Extensions;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// The strip a page shows at its top while the device is offline: the app's network-error
    /// text on grey. The page decides when it shows (offline mode on and no internet).
    /// </summary>
    public class OfflineBanner : ContentView
    {
        public OfflineBanner()
        {
            BackgroundColor = Color.FromHex("#858585");
            Padding = new Thickness(10, 5);
            Content = new Label
            {
                Text = TranslateExtension.GetTranslation("Network_Error_Message_Text", TranslateExtension.CultureInfo),
                TextColor = Color.White,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "OfflineBannerText"
            };
        }
    }
}
