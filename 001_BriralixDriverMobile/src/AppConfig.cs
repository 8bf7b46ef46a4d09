namespace Briralix.DriverMobile
{
    /// <summary>
    /// App-wide constants the pages' texts name.
    /// </summary>
    public static class AppConfig
    {
        public const string AppTitle = "Briralix";
    }
}
