/*
 * Checks whether the stored tracking reminder has expired and, if so, publishes a
 * "NavigateToTrackingReminder" message that carries the tracking record. InitTask creates one
 * shared instance on first use. A flag on that instance makes a second ExecuteTasks call return at
 * once while an earlier call is still awaiting the database.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Services.BackgroundServices
{
    public sealed class TrackingReminderTask
    {
        public static TrackingReminderTask Current { get; private set; }
        public volatile bool _isExecutingTask;

        public TrackingReminderTask()
        {

        }

        public static TrackingReminderTask InitTask()
        {
            if (Current == null)
            {
                Current = new TrackingReminderTask();

            }
            return Current;
        }

        public async Task ExecuteTasks(CancellationToken cancellationToken)
        {
            // Skips the whole check while the reminder is already open or another run is underway.
            if (AppConfiguration.IsTrackingReminderOpen || _isExecutingTask)
                return;
            _isExecutingTask = true;
            TrackingInfo? trackingInformation = await DatabaseInstance.SignUpDatabase.GetTrackingInfo();
            // A missing record or a missing expiry sends nothing, and an expiry equal to the
            // current time does not trigger.
            if (trackingInformation?.TrackingReminderExpiryUtc != null && trackingInformation?.TrackingReminderExpiryUtc < DateTime.UtcNow)
            {
                MessagingCenter.Send(new NavigationTrackingMessage(), "NavigateToTrackingReminder", trackingInformation);
            }
            _isExecutingTask = false;
        }
    }
}
