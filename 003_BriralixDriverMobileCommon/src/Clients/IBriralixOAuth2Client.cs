/*
 * Contract for an IdentityModel-based OAuth2 client that gets tokens from a user name and
 * password, renews them with a refresh token, and fetches user info with a token string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IdentityModel.Client;


namespace Briralix.DriverMobile.Common.Clients
{
    public interface IBriralixOAuth2Client
    {
        /// <summary>
        /// Extra request values default to null and cancellation to none.
        /// </summary>
        Task<TokenResponse> RequestResourceOwnerPasswordAsync(string userName, string password,
            string scope, Dictionary<string, string> additionalValues = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<TokenResponse> RequestRefreshTokenAsync(string refreshToken, Dictionary<string, string> additionalValues = null,
            CancellationToken cancellationToken = default(CancellationToken));

        Task<UserInfoResponse> GetAsync(string token);
    }
}
