namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The flag the pages read when they appear: set, the first page to appear opens the
    /// request-loads page and clears it. The rest of the settings page's view model is its own.
    /// </summary>
    public partial class SettingsPageViewModel
    {
        public static bool OpenRequestLoads { get; set; }
    }
}
