/*
 * Stores each value as a string in SecureStorage under the property's own name. Reads and writes
 * run synchronously by blocking on the async calls. SaveCredentials writes all six keys,
 * UpdateToken replaces only the two tokens, and Logout removes all six.
 */
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(CredentialsService))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// The signed-in user's name, tokens and choices, kept in the device's secure storage.
    /// </summary>
    public class CredentialsService : ICredentialsService
    {
        public string UserName => Get(nameof(UserName));

        public string BearerToken => Get(nameof(BearerToken));

        public string RefreshToken => Get(nameof(RefreshToken));

        public string Permissions => Get(nameof(Permissions));

        /// <summary>
        /// The value was written by bool.ToString, so it is "True" or "False". A missing key reads
        /// as null and gives false.
        /// </summary>
        public bool ShouldRememberUser => Get(nameof(ShouldRememberUser)) == bool.TrueString;

        public string Language => Get(nameof(Language));

        public void SaveCredentials(string userName, bool shouldRememberUser, string bearerToken = "", string refreshToken = "", string permissions = "", string language = "")
        {
            Set(nameof(UserName), userName);
            Set(nameof(ShouldRememberUser), shouldRememberUser.ToString());
            Set(nameof(BearerToken), bearerToken);
            Set(nameof(RefreshToken), refreshToken);
            Set(nameof(Permissions), permissions);
            Set(nameof(Language), language);
        }

        public void UpdateToken(string bearerToken, string refreshToken)
        {
            Set(nameof(BearerToken), bearerToken);
            Set(nameof(RefreshToken), refreshToken);
        }

        public void Logout()
        {
            foreach (var key in new[] { nameof(UserName), nameof(ShouldRememberUser), nameof(BearerToken), nameof(RefreshToken), nameof(Permissions), nameof(Language) })
                SecureStorage.Remove(key);
        }

        /// <summary>
        /// Blocks the calling thread until SecureStorage answers; a key never set reads back as
        /// null.
        /// </summary>
        private static string Get(string key) => SecureStorage.GetAsync(key).GetAwaiter().GetResult();

        /// <summary>
        /// Null becomes an empty string, so a value saved as null reads back as "" rather than
        /// null.
        /// </summary>
        private static void Set(string key, string value) => SecureStorage.SetAsync(key, value ?? string.Empty).GetAwaiter().GetResult();
    }
}
