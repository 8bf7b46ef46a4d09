/*
 * Holds the base address that the service calls are built on.
 */
namespace Briralix.DriverMobile.Services
{
    public static class Configuration
    {
        public const string ServiceBaseUrl = "https://apiconnecteu.example/Briralix.DriverMobile.Apiv2";
    }
}
