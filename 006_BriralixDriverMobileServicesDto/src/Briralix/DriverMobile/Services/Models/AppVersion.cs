namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// Contains information about the minimum AppVersion requirement.
    /// </summary>
    public class AppVersion
    {
        /// <summary>
        /// Gets or sets the current android AppVersion.
        /// </summary>
        /// <value>
        /// The android application version.
        /// </value>
        public string androidAppVersion { get; set; }

        /// <summary>
        /// Gets or sets the current iOS AppVersion.
        /// </summary>
        /// <value>
        /// The iOS application version.
        /// </value>
        public string iosAppVersion { get; set; }

        /// <summary>
        /// Gets or sets the criticalUpdate flag.
        /// </summary>
        /// <value>
        /// The criticalUpdate flag.
        /// </value>
        public bool? criticalUpdate { get; set; }
    }
}
