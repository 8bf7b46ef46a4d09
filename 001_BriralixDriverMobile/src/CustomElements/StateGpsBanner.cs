using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// The GPS banner the round-trip summary binds part by part: lblButton shows the tracking
    /// status and runs the banner's command, lblLocation shows the last known place.
    /// </summary>
    public class StateGpsBanner : State.Grid
    {
        public Button lblButton { get; } = new Button { FontSize = 12, BackgroundColor = Color.Transparent, TextColor = Color.FromHex("#00C853"), AutomationId = "GpsBannerButton" };
        public Label lblLocation { get; } = new Label { FontSize = 12, VerticalTextAlignment = TextAlignment.Center, AutomationId = "GpsBannerLocation" };

        public StateGpsBanner()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Children.Add(lblButton, 0, 0);
            Children.Add(lblLocation, 1, 0);
        }
    }
}
