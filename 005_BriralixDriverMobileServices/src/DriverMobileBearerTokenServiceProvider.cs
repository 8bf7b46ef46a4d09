/*
 * Supplies the bearer token for outgoing calls by reading it from the credentials service, and
 * renews it through an OAuth2 refresh-token request. The new access and refresh tokens are written
 * back to that same service, so after a renewal, later GetBearerToken calls return the new token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Services
{
    internal class DriverMobileBearerTokenServiceProvider : IBearerTokenProvider
    {
        private readonly IBriralixOAuth2Client _oauth2Client;
        private readonly ICredentialsService _credentialsService;

        public DriverMobileBearerTokenServiceProvider()
        {
            _oauth2Client = new BriralixOAuth2Client();
            // The credentials service comes from the Xamarin.Forms DependencyService at
            // construction time, so a platform implementation must be registered before this
            // provider is created.
            _credentialsService = DependencyService.Get<ICredentialsService>();
        }

        public string GetBearerToken()
        {
            return _credentialsService.BearerToken;
        }

        public async Task RenewBearerToken()
        {
            var additionalTokenRequestParameters = new Dictionary<string, string>()
            {
                { "acr_values", "allow-multi-partner-login"}
            };

            var response = await _oauth2Client.RequestRefreshTokenAsync(_credentialsService.RefreshToken, additionalTokenRequestParameters);

            // Both returned tokens replace the stored pair, so the next renewal uses the new
            // refresh token rather than the one sent here.
            _credentialsService.UpdateToken(response.AccessToken, response.RefreshToken);
        }
    }
}
