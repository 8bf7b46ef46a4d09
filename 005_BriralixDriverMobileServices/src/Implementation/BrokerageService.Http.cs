using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Each member is one call to the server at AppConfiguration.ServiceBaseUrl. A failed call,
    /// which BriralixHttpClient reports as a 408 response, gives the member's failure value (null,
    /// false, 0 or an empty list) and is written to the console; no exception escapes.
    /// </summary>
    public partial class BrokerageService : IBrokerageService
    {
        private readonly IBriralixHttpClient _httpClient;
        private readonly IBearerTokenProvider _bearerTokenProvider;

        public BrokerageService()
        {
            var bearerTokenProvider = new DriverMobileBearerTokenServiceProvider();
            _bearerTokenProvider = bearerTokenProvider;
            _httpClient = new BriralixHttpClient(bearerTokenProvider);
        }

        /// <summary>
        /// Without a token provider, GET requests go without a token unless the member takes one.
        /// </summary>
        public BrokerageService(IBriralixHttpClient httpClient, IBearerTokenProvider bearerTokenProvider = null)
        {
            _httpClient = httpClient;
            _bearerTokenProvider = bearerTokenProvider;
        }

        /// <summary>
        /// The service address plus the route, and the query values that are not null, escaped.
        /// </summary>
        private static Uri Api(string route, params (string Name, object Value)[] query)
        {
            var values = query.Where(q => q.Value != null)
                .Select(q => q.Name + "=" + Uri.EscapeDataString(q.Value is bool b ? (b ? "true" : "false") : Convert.ToString(q.Value, CultureInfo.InvariantCulture)));
            var queryString = string.Join("&", values);
            return new Uri(AppConfiguration.ServiceBaseUrl.TrimEnd('/') + route + (queryString.Length > 0 ? "?" + queryString : string.Empty));
        }

        /// <summary>
        /// A null or empty token means the provider's current one.
        /// </summary>
        private Task<T> GetAsync<T>(Uri uri, string bearerToken = null)
        {
            return SendAsync<T>("GET", uri, () => _httpClient.GetAsync(uri, string.IsNullOrEmpty(bearerToken) ? _bearerTokenProvider?.GetBearerToken() : bearerToken));
        }

        private Task<T> PostAsync<T>(Uri uri, object body = null)
        {
            return SendAsync<T>("POST", uri, () => _httpClient.PostAsync(uri, ToJson(body)));
        }

        private Task<T> PutAsync<T>(Uri uri, object body)
        {
            return SendAsync<T>("PUT", uri, () => _httpClient.PutAsync(uri, ToJson(body)));
        }

        private Task<T> DeleteAsync<T>(Uri uri, object body = null)
        {
            return SendAsync<T>("DELETE", uri, () => _httpClient.DeleteAsync(uri, ToJson(body)));
        }

        /// <summary>
        /// A list member gives an empty list when the call fails.
        /// </summary>
        private static async Task<List<T>> OrEmpty<T>(Task<List<T>> call)
        {
            return await call ?? new List<T>();
        }

        private static HttpContent ToJson(object body)
        {
            return body == null ? null : new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Reads a success answer as JSON. A string answer may also come as plain text, bytes are
        /// taken as they come, and an empty success answer counts as true for a bool.
        /// </summary>
        private static async Task<T> SendAsync<T>(string method, Uri uri, Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                var response = await send();
                if (!response.IsSuccessStatusCode)
                {
                    Console.WriteLine($"BrokerageService: {method} {uri} failed with {(int)response.StatusCode}");
                    return default(T);
                }

                if (typeof(T) == typeof(byte[]))
                    return (T)(object)await response.Content.ReadAsByteArrayAsync();

                var body = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync();
                if (string.IsNullOrWhiteSpace(body))
                    return typeof(T) == typeof(bool) ? (T)(object)true : default(T);
                if (typeof(T) == typeof(string) && !body.TrimStart().StartsWith("\""))
                    return (T)(object)body;

                return JsonConvert.DeserializeObject<T>(body);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"BrokerageService: {method} {uri} failed: {ex.Message}");
                return default(T);
            }
        }
    }
}
