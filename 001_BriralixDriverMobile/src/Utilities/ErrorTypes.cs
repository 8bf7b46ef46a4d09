namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Values of a tender response's ErrorType.
    /// </summary>
    public static class ErrorTypes
    {
        /// <summary>
        /// The tender went through; any other value means it was refused.
        /// </summary>
        public const int None = 0;
    }
}
