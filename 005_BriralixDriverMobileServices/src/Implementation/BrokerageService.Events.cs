/*
 * Posts log text and session events to the server. The session event overloads all end in
 * KeystoneSessionEvent(SessionRequest), which starts the POST and drops its task, so callers never
 * learn whether the event arrived. The shared send path catches its own failures, and
 * KeystoneALFSessionEvent swallows anything thrown while it builds the request.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Logs and usage events; the session events are sent without waiting for the answer.
    /// </summary>
    public partial class BrokerageService
    {
        public Task<bool> SendLogs(string logEvents)
        {
            // The log text is serialized as a JSON string, so it arrives quoted and escaped, not
            // as raw text.
            return PostAsync<bool>(Api("/api/logs"), logEvents);
        }

        public void KeystoneSessionEvent(SessionRequest sessionEvent)
        {
            _ = PostAsync<bool>(Api("/api/sessionevents"), sessionEvent);
        }

        public void KeystoneSessionEvent(string page, string eventName, string action)
        {
            // Short form that sends both the sub page and the event identifiers as null.
            KeystoneALFSessionEvent(page, eventName, action, null, null);
        }

        /// <summary>
        /// Fills the event with the session's user, carrier and device, as the tracking service
        /// does.
        /// </summary>
        public void KeystoneALFSessionEvent(string page, string eventName, string action, string subPage, EventIdentifiers eventIdentifiers)
        {
            try
            {
                var user = AppConfiguration.User;
                var deviceSettings = DependencyService.Get<IDeviceSettingsService>();
                // userName stays blank unless the name is set, is not "NONE" and contains an '@';
                // a name like "jdoe" sends "". With no carrier code, partnerIdentifier becomes
                // "2-2-GUEST", and with no driver number the track-a-load number is sent. Any
                // platform other than iOS reports as Android, and the GPS and push statuses are
                // false when their service can't be resolved.
                KeystoneSessionEvent(new SessionRequest()
                {
                    deviceName = Device.RuntimePlatform == "iOS" ? "iOS" : "Android",
                    sessionId = AppConfiguration.SessionId,
                    userName = user == null || user.name == null || "NONE".Equals(user.name) || !user.name.Contains("@") ? "" : user.name,
                    partnerIdentifier = string.IsNullOrEmpty(AppConfiguration.CarrierCode) ? "2-2-GUEST" : AppConfiguration.CarrierCode,
                    phoneNumber = string.IsNullOrEmpty(AppConfiguration.DriverPhoneNumber) ? AppConfiguration.TrackALoadPhoneNumber : AppConfiguration.DriverPhoneNumber,
                    partnerName = AppConfiguration.CarrierName ?? string.Empty,
                    language = DependencyService.Get<ICredentialsService>()?.Language,
                    gpsStatus = deviceSettings?.CheckLocationSettings() ?? false,
                    pushNotificationStatus = DependencyService.Get<INotificationsInterface>()?.registeredForNotifications() ?? false,
                    layer = "FE",
                    page = page,
                    subPage = subPage,
                    action = action,
                    eventName = eventName,
                    versionNumber = deviceSettings?.CheckVersionNumber(),
                    truckPlateNumber = AppConfiguration.LicensePlateNumber ?? "",
                    eventIdentifiers = eventIdentifiers
                });
            }
            catch (Exception e)
            {
                // Only the message and stack trace reach the console, and the event is not sent.
                Console.WriteLine("Message: " + e.Message + " , StackStrace : " + e.StackTrace);
            }
        }
    }
}
