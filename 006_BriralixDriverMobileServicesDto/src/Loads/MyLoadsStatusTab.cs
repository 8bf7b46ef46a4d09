namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// Defines the MyLoadsStatusTab
    /// </summary>
    public enum MyLoadsStatusTab
    {
        /// <summary>
        /// Defines the Upcoming
        /// </summary>
        Upcoming,

        /// <summary>
        /// Defines the Active
        /// </summary>
        Active,

        /// <summary>
        /// Defines the OnHold
        /// </summary>
        OnHold,

        /// <summary>
        /// Defines the Completed
        /// </summary>
        Completed,

        /// <summary>
        /// Defines the AWAITING
        /// </summary>
        AWAITING,

        /// <summary>
        /// Defines the AADAY
        /// </summary>
        AADAY,

        /// <summary>
        /// Defines the IN_TRANSIT
        /// </summary>
        IN_TRANSIT,

        /// <summary>
        /// Defines the DELIVERED
        /// </summary>
        DELIVERED,

        /// <summary>
        /// Defines the CONTRACTED
        /// </summary>
        CONTRACTED
    }
}
