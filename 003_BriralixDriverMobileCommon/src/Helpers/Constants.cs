namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// The load statuses the server sends and the move details page compares with.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A load accepted by the carrier and not started yet.
        /// </summary>
        public const string START_LOAD = "Accepted";

        /// <summary>
        /// A started load, on its way; the only status geo pings are sent for.
        /// </summary>
        public const string IN_PROGRESS_LOAD = "Dispatched";

        public const string COMPLETED_LOAD = "Complete";

        /// <summary>
        /// The height of one row of the move's stop list.
        /// </summary>
        public const int MOVE_WINDOW_ROW_HEIGHT = 40;
    }
}
