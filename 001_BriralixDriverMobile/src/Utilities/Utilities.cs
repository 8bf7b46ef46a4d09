using System.Threading.Tasks;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Small device tasks the pages share.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The geo-ping interval, in seconds, used while the driver has set none.
        /// </summary>
        public const double DefaultGeoPingIntervalSeconds = 600d;

        /// <summary>
        /// Opens the store page of another app, such as "transflo" or "drivexpo", on the device's
        /// own store.
        /// </summary>
        public static void OpenAppropriateApp(string appName)
        {
            DependencyService.Get<IOpenApp>()?.OpenAppstoreApp(appName);
        }

        /// <summary>
        /// Starts the geo pings of the active moves at the driver's saved interval, or at the
        /// default one while none is chosen (0, as LocationTrackingPage shows it); "do not send"
        /// (-1) sends none.
        /// </summary>
        public static async Task SendGeoPingIntervalAsync(IGPSTrackingService gpsTrackingService)
        {
            var preferences = await DatabaseInstance.SignUpDatabase.GetUserPreferences();
            if (preferences == null || preferences.PreferredGeoPingInterval == 0)
                gpsTrackingService?.StartGeoPingWithInterval(DefaultGeoPingIntervalSeconds);
            else if (preferences.PreferredGeoPingInterval > 0)
                gpsTrackingService?.StartGeoPingWithInterval(preferences.PreferredGeoPingInterval);
        }
    }
}
