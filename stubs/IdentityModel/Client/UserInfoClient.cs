// Stand-in for IdentityModel's old UserInfoClient (IdentityModel.Client): a GET of the user-info
// address with the access token as Bearer, answered by a UserInfoResponse.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace IdentityModel.Client
{
    public class UserInfoClient : IDisposable
    {
        private readonly HttpClient _client = new HttpClient();

        public UserInfoClient(string endpoint)
        {
            Address = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
        }

        public string Address { get; }

        public async Task<UserInfoResponse> GetAsync(string token, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = new HttpRequestMessage(HttpMethod.Get, Address);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            HttpResponseMessage response;
            try
            {
                response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException) || !cancellationToken.IsCancellationRequested)
            {
                return new UserInfoResponse(ex);
            }

            using (response)
            {
                var body = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return new UserInfoResponse(response.StatusCode, response.ReasonPhrase, body);
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
