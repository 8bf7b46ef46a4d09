namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Tender states, as numbered by the server's tender status route.
    /// </summary>
    public enum TenderStatus
    {
        /// <summary>
        /// The tender was not answered in time.
        /// </summary>
        Expired = 4
    }
}
