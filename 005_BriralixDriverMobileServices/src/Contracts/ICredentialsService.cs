/*
 * Declares the stored sign-in state: user name, tokens, permissions, language and remember-me
 * choice, with calls to save it, replace tokens and log out.
 */
namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ICredentialsService
    {
        string UserName { get; }
        string BearerToken { get; }
        string RefreshToken { get; }
        string Permissions { get; }
        bool ShouldRememberUser { get; }
        string Language { get; }
        /// <summary>
        /// The four strings after shouldRememberUser default to empty.
        /// </summary>
        void SaveCredentials(string userName, bool shouldRememberUser, string bearerToken = "", string refreshToken = "", string permissions = "", string language = "");
        void UpdateToken(string bearerToken, string refreshToken);
        void Logout();
    }
}
