using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.Helper
{
    /// <summary>
    /// The driver's tracking status: the break lengths offered, the status sent with the active
    /// moves' positions, and the geo-ping timer.
    /// </summary>
    public static class TrackingHelper
    {
        /// <summary>
        /// The break lengths the driver can pick, shortest first.
        /// </summary>
        public static IReadOnlyList<BreakInterval> BreakIntervals { get; } = new List<BreakInterval>
        {
            new BreakInterval(15 * 60),
            new BreakInterval(30 * 60),
            new BreakInterval(45 * 60),
            new BreakInterval(60 * 60),
            new BreakInterval(2 * 60 * 60),
        };

        /// <summary>
        /// The text of a break length, such as "45 min" or "1 h 30 min".
        /// </summary>
        public static string GetBreakIntervalDisplayText(long intervalInSeconds)
        {
            return BreakIntervals.FirstOrDefault(interval => interval.IntervalInSeconds == intervalInSeconds)?.DisplayText
                   ?? BreakInterval.FormatDuration(intervalInSeconds);
        }

        /// <summary>
        /// Sends the new status with the driver's position as a geo ping of each active move; the
        /// comment is the status text, the break length while on a break, and the driver's own
        /// comment. Without a position nothing is sent.
        /// </summary>
        public static async Task SendUpdatedTrackingStatus(CommonUtilities.GpsBannerStatus status, long breakIntervalInSeconds, Location currentLocation, string comment, string displayText)
        {
            var brokerageService = DependencyService.Get<IBrokerageService>();
            if (currentLocation == null || brokerageService == null)
                return;

            var comments = string.IsNullOrEmpty(displayText) ? status.ToString() : displayText;
            if (breakIntervalInSeconds > 0 && status == CommonUtilities.GpsBannerStatus.TrackingOnBreak)
                comments += " (" + GetBreakIntervalDisplayText(breakIntervalInSeconds) + ")";
            if (!string.IsNullOrEmpty(comment))
                comments += ": " + comment;

            foreach (var moveId in AppConfiguration.ActiveMoveIds.Distinct().ToList())
            {
                try
                {
                    await brokerageService.GeoPing(GPSTrackingService.BuildGeoPosition(moveId, currentLocation, comments));
                }
                catch (Exception ex)
                {
                    LogService.TrackException($"TrackingHelper-SendUpdatedTrackingStatus {moveId}", ex);
                }
            }
        }

        /// <summary>
        /// Starts the geo pings of the active moves again at the driver's interval.
        /// </summary>
        public static async void StartGeoPingTimer()
        {
            try
            {
                await Utilities.Utilities.SendGeoPingIntervalAsync(DependencyService.Get<IGPSTrackingService>());
            }
            catch (Exception ex)
            {
                LogService.TrackException("TrackingHelper-StartGeoPingTimer", ex);
            }
        }
    }

    /// <summary>
    /// A break length the driver can pick.
    /// </summary>
    public class BreakInterval
    {
        public BreakInterval(long intervalInSeconds)
        {
            IntervalInSeconds = intervalInSeconds;
            DisplayText = FormatDuration(intervalInSeconds);
        }

        public long IntervalInSeconds { get; }

        public string DisplayText { get; }

        /// <summary>
        /// Hours and minutes: 2700 gives "45 min", 5400 gives "1 h 30 min".
        /// </summary>
        public static string FormatDuration(long seconds)
        {
            var duration = TimeSpan.FromSeconds(seconds);
            var hours = (int)duration.TotalHours;
            if (hours == 0)
                return $"{duration.Minutes} min";
            return duration.Minutes == 0 ? $"{hours} h" : $"{hours} h {duration.Minutes} min";
        }
    }
}
