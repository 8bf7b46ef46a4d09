namespace Briralix.DriverMobile.Services.Dto
{
    /// <summary>
    /// App settings from the back end; the initializers apply when a field is missing.
    /// </summary>
    public class AppConfigDetails
    {
        /// <summary>
        /// Gets or sets the days to clear.
        /// </summary>
        /// <value>The days to clear.</value>
        public int DaysToClear { get; set; } = 10;

        /// <summary>
        /// Gets or sets the ebol flag.
        /// </summary>
        /// <value>The ebol flag.</value>
        public bool IsEbolEnabled { get; set; }

        /// <summary>
        /// Gets or sets the critical update flag.
        /// </summary>
        /// <value>The critical updated flag.</value>
        public bool IsCriticalUpdate { get; set; }

        /// <summary>
        /// Gets or sets the voice command flag.
        /// </summary>
        /// <value>The voice command flag.</value>
        public bool IsVoiceCommandEnabled { get; set; } = true;

        /// <summary>
        /// Gets or sets the recommendations flag.
        /// </summary>
        /// <value>The recommendations flag.</value>
        public bool IsRecommendationsEnabled { get; set; } = true;
       
    }
}
