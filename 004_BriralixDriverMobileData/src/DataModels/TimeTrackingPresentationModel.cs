/*
 * Describes a selectable tracking-interval choice: TimeTrack pairs a display label with a duration
 * in seconds, and the subclass adds selection state, with bold text when selected.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class TimeTrackingPresentationModel : TimeTrack
    {
        public string RememberMeImageSource => "check_icon";
        public FontAttributes FontWeight { get; set; }
        public bool Selected { get; set; } = true;
        /// <summary>
        /// For example, ("5 min", 300, true) gives Timeinterval "5 min", TrackingSeconds 300,
        /// Selected true and FontWeight Bold.
        /// </summary>
        public TimeTrackingPresentationModel(string timeinterval, double trackingSeconds, bool selected = false): base(timeinterval, trackingSeconds)
        {
            Selected = selected;
            FontWeight = selected ? FontAttributes.Bold : FontAttributes.None;
        }
    }

    public class TimeTrack
    {
        public string Timeinterval { get; set; }
        public double TrackingSeconds { get; set; }
        public TimeTrack(string timeinterval, double trackingSeconds)
        {
            Timeinterval = timeinterval;
            TrackingSeconds = trackingSeconds;
        }
    }
}
