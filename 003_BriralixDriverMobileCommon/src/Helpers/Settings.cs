using Xamarin.Essentials;

namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// The app's own settings, kept in the device preferences.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Whether the loads list is fetched again after the settings popup saved; on until
        /// switched off.
        /// </summary>
        public static bool ShouldRefresh
        {
            get => Preferences.Get(nameof(ShouldRefresh), true);
            set => Preferences.Set(nameof(ShouldRefresh), value);
        }
    }
}
