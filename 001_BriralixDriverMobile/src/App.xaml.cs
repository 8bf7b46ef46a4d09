/*
 * Handles messaging-center callbacks in the Prism application. Load notification messages open
 * MoveDetailsPage. A GPS tracking message opens AddNewDriversResultPage. A tracking timeout either
 * resumes driving after a break or shows a delayed-tracking popup. The load handlers compare the
 * incoming load id with CommonUtilities.LastLocalNotificationCheckCallMoveId and, on a match,
 * unsubscribe a message and return; only NavigateToStartMove writes that id.
 */
using Autofac;
using Plugin.FirebasePushNotification;
using Prism.Autofac;
using Prism.Ioc;
using System;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Extensions;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Globalization;
using Briralix.DriverMobile.Common;
using System.Resources;
using Xamarin.Essentials;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Helper;
using Briralix.DriverMobile.Services.Contracts;
using System.Runtime.InteropServices;

namespace Briralix.DriverMobile
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Has no members beyond an empty parameterless constructor.
        /// </summary>
        public class AppShortcut
        {
            public AppShortcut()
            {
            }
        }

        private void NavigateToMoveDetailsPage(NavigationMessage sender, NavigationParameters navParams)
        {
            // A load id equal to the last recorded check-call id ends the handler after removing
            // the NavigateAutoTrack subscription.
            if (navParams.GetValue<string>("loadId").Equals(CommonUtilities.LastLocalNotificationCheckCallMoveId))
            {
                MessagingCenter.Unsubscribe<NavigationTrackingMessage, NavigationParameters>(this, "NavigateAutoTrack");
                return;
            }
            // Navigates only in the foreground, or when isRepeatNotification is present and true;
            // in the background with the flag false or absent, nothing happens.
            if (!AppConfiguration.IsBackground || (navParams.ContainsKey("isRepeatNotification") && navParams.GetValue<bool>("isRepeatNotification")))
            {
                // The flag is added to the received parameters object itself, so the sender's
                // instance also carries it afterwards.
                navParams.Add("NotificationTrigger", true);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.NavigateAsync("MoveDetailsPage", navParams);
                });
            }
        }

        private async void NavigateToStartMove(NavigationMoveDeatailsMessage sender, Dictionary<string, object> parameters)
        {
            if (parameters["loadId"].Equals(CommonUtilities.LastLocalNotificationCheckCallMoveId))
            {
                MessagingCenter.Unsubscribe<NavigationMoveDeatailsMessage, Dictionary<string, object>>(this, "NavigateToStartMove");
                return;
            }

            // Recorded before the main-thread work, so a later message for the same load returns
            // at the check above even if the user declines the alert below.
            CommonUtilities.LastLocalNotificationCheckCallMoveId = parameters["loadId"].ToString();
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool fromNotificatioEnRoute = (parameters.ContainsKey("fromLocalNotification") && (bool)parameters["fromLocalNotification"]);
                // On iOS in the foreground, an AutoStartMsg that did not come from a local
                // notification is shown as a Yes/No alert, and No stops here.
                if (Device.RuntimePlatform.Equals("iOS") && !AppConfiguration.IsBackground
                    && (parameters.ContainsKey("AutoStartMsg") && !fromNotificatioEnRoute)
                    )
                {
                    var autoStartNavigate = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", parameters["AutoStartMsg"].ToString(), "Yes", "No");
                    if (!autoStartNavigate)
                        return;
                }
                if (!AppConfiguration.IsBackground
                    || (parameters.ContainsKey("isRepeatNotification") && (bool)parameters["isRepeatNotification"])
                    )
                {
                    // No navigation when this load is already the active start-move order.
                    if (parameters["loadId"].Equals(AppConfiguration.ActiveStartMoveModelOrderId))
                        return;

                    // Builds fresh parameters, so only loadId and the trigger flag reach the page;
                    // other incoming entries are dropped.
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("loadId", parameters["loadId"]);
                    navigationParams.Add("NotificationTrigger", true);

                    await NavigationService.NavigateAsync("MoveDetailsPage", navigationParams);
                }
            });
        }

        private async void AddEnTrackingViewOnMainPage(GPSTrackingMessage sender, NavigationParameters navParams)
        {
            var _params = new NavigationParameters();
            _params.Add("EN_TRKNG", "EN_TRKNG");
            _params.Add("START_MOVE", navParams["START_MOVE"]);
            // Incremented on each GPS tracking message, before navigation completes.
            AppConfiguration.ESCALATION_COUNT_ENABLE_TRACKING++;
            await this.NavigationService.NavigateAsync("AddNewDriversResultPage", _params);
        }

        private async void HandleTrackingTimeout(NavigationTrackingMessage sender, TrackingInfo? trackingInfo)
        {
            // TrackingInfo is a nullable struct, so both the value and its status must be present
            // to continue.
            if (trackingInfo == null || trackingInfo?.LastUpdatedTrackingStatus == null)
                return;

            if (trackingInfo?.LastUpdatedTrackingStatus == CommonUtilities.GpsBannerStatus.TrackingOnBreak)
            {
                // Defaults to the first break interval's text and is replaced when a last known
                // break interval in seconds is available.
                var trackingOnBreakDisplayText = TrackingHelper.BreakIntervals[0].DisplayText;
                if (trackingInfo.Value.LastKnownBreakIntervalTimeInSeconds != null)
                    trackingOnBreakDisplayText = TrackingHelper.GetBreakIntervalDisplayText(trackingInfo.Value.LastKnownBreakIntervalTimeInSeconds.Value);

                var currentLocation = await Xamarin.Forms.DependencyService.Get<IEssentialsGeoLocationService>().GetLocation();
                // Fire-and-forget: the driving status update runs on the thread pool while the
                // location is saved to the database.
                _ = Task.Run(() => TrackingHelper.SendUpdatedTrackingStatus(CommonUtilities.GpsBannerStatus.Driving, 0, currentLocation, null, App.Lang("driving2734")));

                await SaveTrackingInfoInDB(currentLocation);

                var gpsTaskManagerService = Xamarin.Forms.DependencyService.Get<ITaskManagerAutoStartMove>();
                // Starts the auto-start-move task manager only when it is not already running,
                // then restarts the geo ping timer.
                if (!gpsTaskManagerService.Isrunning())
                    gpsTaskManagerService.Start();
                TrackingHelper.StartGeoPingTimer();

                var navigationParams = new NavigationParameters();
                navigationParams.Add("TrackingOnBreakExpiry", true);
                navigationParams.Add("TrackingOnBreakInterval", trackingOnBreakDisplayText);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.NavigationService.NavigateAsync("TrackingPopupPage", navigationParams);
                });
            }
            else if (trackingInfo?.LastUpdatedTrackingStatus == CommonUtilities.GpsBannerStatus.TrackingDelayed)
            {
                // A delayed-tracking timeout only shows the popup, with no status update or
                // database save.
                var navigationParams = new NavigationParameters();
                navigationParams.Add("TrackingDelayedExpiry", true);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.NavigationService.NavigateAsync("TrackingPopupPage", navigationParams);
                });
            }
        }

        /// <summary>
        /// Same lookup as Translate: the key is resolved against the culture held by
        /// TranslateExtension.
        /// </summary>
        internal static string Lang(string key)
        {
            return key.GetTranslation(TranslateExtension.CultureInfo);
        }

        internal static string Translate(string key)
        {
            return key.GetTranslation(TranslateExtension.CultureInfo);
        }
    }
}
