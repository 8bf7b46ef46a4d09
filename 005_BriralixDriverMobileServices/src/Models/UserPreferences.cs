/*
 * Static properties hold one language and one currency preference, shared by all code in the
 * process.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class UserPreferences
    {
        public static string UserLanguagePreference { get; set; }
        public static string UserCurrencyPreference { get; set; }
    }
}
