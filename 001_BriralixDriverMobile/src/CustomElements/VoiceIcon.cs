using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// The round microphone button of the voice assistant: a tap runs the VoiceCommand of the
    /// page's view model, which it takes as binding context from the page.
    /// </summary>
    public class VoiceIcon : ContentView
    {
        public VoiceIcon()
        {
            AutomationId = "VoiceIcon";
            Content = new SvgCachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.mic_speaknow.svg"),
                WidthRequest = 60,
                HeightRequest = 60,
                Margin = new Thickness(0, 0, 15, 15)
            };

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "VoiceCommand");
            GestureRecognizers.Add(tap);
        }
    }
}
