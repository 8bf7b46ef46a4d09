using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Common.Clients
{
	/// <summary>
	/// The bearer-token HTTP calls the services make; a failure comes back as a 408 response.
	/// </summary>
	public interface IBriralixHttpClient
	{
		HttpRequestHeaders DefaultRequestHeaders { get; }

		Task<HttpResponseMessage> GetAsync(Uri requestUri, string bearerToken);

		Task<HttpResponseMessage> DeleteAsync(Uri requestUri, HttpContent content);

		Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content);

		Task<HttpResponseMessage> PutAsync(Uri requestUri, HttpContent content);
	}
}
