namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// Defines the MyLoadsCategoryTab.
    /// </summary>
    public enum MyLoadsCategoryTab
    {
        /// <summary>
        /// Defines the LessThanTruckload.
        /// </summary>
        LessThanTruckload,

        /// <summary>
        /// Defines the Truckload.
        /// </summary>
        Truckload,

        /// <summary>
        /// Defines the Intermodal.
        /// </summary>
        Intermodal,

        /// <summary>
        /// Defines the Managed.
        /// </summary>
        Managed,

        /// <summary>
        /// Defines the Rail.
        /// </summary>
        Rail
    }
}
