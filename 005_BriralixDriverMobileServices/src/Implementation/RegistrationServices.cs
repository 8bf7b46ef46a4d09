/*
 * Registers the device's push notification token with the brokerage service and caches it in the
 * session store once the service accepts it. RegisterDeviceTokenForPushNotification compares the
 * current token with the one saved for the user and, only when they differ, sends both to
 * UpdateDeviceTokenForPushNotifications. UpdateDeviceTokenForPushNotificationOnSessionId
 * separately marks a token inactive under the session id.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Services.Implementation
{
    public class RegistrationServices
    {
        /// <summary>
        /// Returns false without any call when the token is null or empty. When a track-a-load
        /// phone number is configured, the token is registered by that number with a "+" prefix,
        /// the license plate and an empty user name; otherwise it is registered under the signed-in
        /// user's name.
        /// </summary>
        private static async Task<bool> UpdateDeviceTokenForPushNotifications(string deviceToken, bool isActive = true)
        {
            if (string.IsNullOrEmpty(deviceToken))
                return false;

            if (!string.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber))
            {
                return await DependencyService.Get<IBrokerageService>()
                .UpsertDeviceRegistrationForPushNotification(new UpsertDeviceRegistrationRequest()
                {
                    userName = string.Empty,
                    deviceCode = deviceToken,
                    isActive = isActive,
                    tenantId = 2,
                    phoneNumber = $"+{AppConfiguration.TrackALoadPhoneNumber}",
                    truckNumber = AppConfiguration.LicensePlateNumber
                });
            }

            var isRegistered = await DependencyService.Get<IBrokerageService>()
                                .UpsertDeviceRegistrationForPushNotification(new UpsertDeviceRegistrationRequest()
                                {
                                    userName = AppConfiguration.User.name,
                                    deviceCode = deviceToken,
                                    isActive = isActive
                                });
            return isRegistered;
        }

        public static async Task<bool> UpdateDeviceTokenForPushNotificationOnSessionId(string deviceToken)
        {
            var isRegistered = await DependencyService.Get<IBrokerageService>()
                                .UpsertDeviceRegistrationForPushNotification(new UpsertDeviceRegistrationRequest()
                                {
                                    userName = AppConfiguration.SessionId,
                                    deviceCode = deviceToken,
                                    isActive = false //state it inactive
                                });
            return isRegistered;

        }

        public static bool RegisterDeviceTokenForPushNotification()
        {
            bool isRegistered = false;
            string savedDeviceToken = DependencyService.Get<ISessionService>().GetDeviceToken(AppConfiguration.User.name);



            // Only a non-blank current token that differs from the saved one triggers
            // registration; when they match, or the current token is blank, the method returns
            // false and stores nothing.
            if (!string.IsNullOrWhiteSpace(AppConfiguration.DevicePushRegistrationToken)
                && !AppConfiguration.DevicePushRegistrationToken.Equals(savedDeviceToken))
            {
                // The saved token is re-sent with its active flag taken from
                // registeredForNotifications; this task is not waited on, and its result does not
                // affect the return value.
                Task<bool> s = Task.Run(async () =>
                {
                    return await UpdateDeviceTokenForPushNotifications(savedDeviceToken, DependencyService.Get<INotificationsInterface>().registeredForNotifications());
                });

                // Blocks the calling thread until the current token is registered as active; only
                // this result decides whether the token is saved.
                isRegistered = Task.Run(async () =>
                {
                    return await UpdateDeviceTokenForPushNotifications(AppConfiguration.DevicePushRegistrationToken,true);
                })
                  .Result;
            }

            if (isRegistered)
            {
                DependencyService.Get<ISessionService>().AddUserNameAndDeviceToken(AppConfiguration.DevicePushRegistrationToken);
            }
            return isRegistered;
        }
    }
}
