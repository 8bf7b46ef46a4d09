/*
 * Holds the token server address as a constant and the client secret as a read-only property.
 */
namespace Briralix.DriverMobile.Common
{
    public static class Configuration
    {
        public const string TOKEN_SERVER_BASE_URL = "https://id-eu.company.example";

        public static string CLIENT_SECRET => "YOUR_CLIENT_SECRET";
    }
}
