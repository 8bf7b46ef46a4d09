using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views.ControlTemplates
{
    /// <summary>
    /// The GPS banner at the top of a page. Its look is the control template of the implicit
    /// style in Styles/GpsBannerView.xaml; this class fills that template's parts: PART_Panel
    /// (the tracking status, with the live-chat icon in LiveChatStackLayout) shows unless
    /// GPSStatus is "Disabled", when PART_GPS_panel shows instead. The status label of each
    /// panel shows Location, or the status itself while no location is known. Tapping the banner
    /// runs OnTappedCommand with CommandParameter; the chat icon runs OnTappedCommandLiveChat.
    /// </summary>
    public class GpsBannerView : ContentView
    {
        public const string Disabled = "Disabled";

        public static readonly BindableProperty GPSStatusProperty =
            BindableProperty.Create(nameof(GPSStatus), typeof(object), typeof(GpsBannerView), null, propertyChanged: OnStateChanged);

        public static readonly BindableProperty LocationProperty =
            BindableProperty.Create(nameof(Location), typeof(string), typeof(GpsBannerView), null, propertyChanged: OnStateChanged);

        public static readonly BindableProperty IsLiveChatVisibleProperty =
            BindableProperty.Create(nameof(IsLiveChatVisible), typeof(bool), typeof(GpsBannerView), true, propertyChanged: OnStateChanged);

        public static readonly BindableProperty OnTappedCommandProperty =
            BindableProperty.Create(nameof(OnTappedCommand), typeof(ICommand), typeof(GpsBannerView));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(GpsBannerView));

        public static readonly BindableProperty OnTappedCommandLiveChatProperty =
            BindableProperty.Create(nameof(OnTappedCommandLiveChat), typeof(ICommand), typeof(GpsBannerView));

        private Grid trackingPanel;
        private Grid gpsDisabledPanel;
        private View liveChatPart;

        /// <summary>A CommonUtilities.GpsBannerStatus, or "Disabled".</summary>
        public object GPSStatus
        {
            get { return GetValue(GPSStatusProperty); }
            set { SetValue(GPSStatusProperty, value); }
        }

        public string Location
        {
            get { return (string)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

        public bool IsLiveChatVisible
        {
            get { return (bool)GetValue(IsLiveChatVisibleProperty); }
            set { SetValue(IsLiveChatVisibleProperty, value); }
        }

        public ICommand OnTappedCommand
        {
            get { return (ICommand)GetValue(OnTappedCommandProperty); }
            set { SetValue(OnTappedCommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public ICommand OnTappedCommandLiveChat
        {
            get { return (ICommand)GetValue(OnTappedCommandLiveChatProperty); }
            set { SetValue(OnTappedCommandLiveChatProperty, value); }
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            trackingPanel = GetTemplateChild("PART_Panel") as Grid;
            gpsDisabledPanel = GetTemplateChild("PART_GPS_panel") as Grid;
            liveChatPart = GetTemplateChild("LiveChatStackLayout") as View;
            Update();
        }

        private static void OnStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GpsBannerView)bindable).Update();
        }

        private void Update()
        {
            var disabled = GPSStatus?.ToString() == Disabled;
            var text = string.IsNullOrEmpty(Location) ? GPSStatus?.ToString() : Location;

            if (trackingPanel != null)
            {
                trackingPanel.IsVisible = !disabled;
                SetStatusText(trackingPanel, text);
            }

            if (gpsDisabledPanel != null)
            {
                gpsDisabledPanel.IsVisible = disabled;
                SetStatusText(gpsDisabledPanel, text);
            }

            if (liveChatPart != null)
                liveChatPart.IsVisible = IsLiveChatVisible;
        }

        private static void SetStatusText(Grid panel, string text)
        {
            var label = panel.Children.OfType<Label>().FirstOrDefault();
            if (label != null)
                label.Text = text;
        }
    }
}
