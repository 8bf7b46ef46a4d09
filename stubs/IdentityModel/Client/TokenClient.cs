// Stand-in for IdentityModel's old TokenClient (IdentityModel.Client), which the served
// IdentityModel versions no longer have. Sends OAuth2 token requests as form posts to the token
// address, with the client id and secret in the form, and returns the parsed TokenResponse.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace IdentityModel.Client
{
    public class TokenClient : IDisposable
    {
        private readonly HttpClient _client = new HttpClient();

        public TokenClient(string address, string clientId, string clientSecret)
        {
            Address = address ?? throw new ArgumentNullException(nameof(address));
            ClientId = clientId;
            ClientSecret = clientSecret;
        }

        public string Address { get; }

        public string ClientId { get; }

        public string ClientSecret { get; }

        public Task<TokenResponse> RequestResourceOwnerPasswordAsync(string userName, string password, string scope = null,
            IDictionary<string, string> extra = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var form = new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", userName },
                { "password", password },
            };
            if (!string.IsNullOrEmpty(scope))
            {
                form["scope"] = scope;
            }
            return RequestAsync(form, extra, cancellationToken);
        }

        public Task<TokenResponse> RequestRefreshTokenAsync(string refreshToken,
            IDictionary<string, string> extra = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var form = new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "refresh_token", refreshToken },
            };
            return RequestAsync(form, extra, cancellationToken);
        }

        /// <summary>
        /// Posts the form with client_id, client_secret and the extra fields added. A transport
        /// failure comes back as an error response; cancellation is thrown.
        /// </summary>
        private async Task<TokenResponse> RequestAsync(IDictionary<string, string> form, IDictionary<string, string> extra = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var fields = new Dictionary<string, string>(form);
            // The old IdentityModel TokenClient sent the client id and secret as a Basic
            // Authorization header by default. This stub never sets that header; it adds them to
            // the posted form fields when they are not empty.
            if (!string.IsNullOrEmpty(ClientId))
            {
                fields["client_id"] = ClientId;
            }
            if (!string.IsNullOrEmpty(ClientSecret))
            {
                fields["client_secret"] = ClientSecret;
            }
            if (extra != null)
            {
                foreach (var pair in extra)
                {
                    if (!fields.ContainsKey(pair.Key))
                    {
                        fields[pair.Key] = pair.Value;
                    }
                }
            }

            HttpResponseMessage response;
            try
            {
                response = await _client.PostAsync(Address, new FormUrlEncodedContent(fields), cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException) || !cancellationToken.IsCancellationRequested)
            {
                return new TokenResponse(ex);
            }

            using (response)
            {
                var body = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return new TokenResponse(response.StatusCode, response.ReasonPhrase, body);
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
