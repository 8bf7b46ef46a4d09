/*
 * Sends authenticated GET, DELETE, POST and PUT requests on top of HttpClient, retrying once with
 * a renewed token when the server answers 401 or 403. The injected bearer token provider is the
 * shared state: DELETE, POST and PUT read the current token from it, and all four ask it to renew
 * and then read the new token before the retry. Request bodies are buffered into bytes before the
 * first send so CopyContent can rebuild them for the retry. Any exception, including the timeout
 * firing, comes back as a 408 response rather than being thrown.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Common.Clients
{
	public class BriralixHttpClient : HttpClient, IBriralixHttpClient
	{
		private readonly IBearerTokenProvider _bearerTokenProvider;

		public BriralixHttpClient(IBearerTokenProvider bearerTokenProvider)
		{
			_bearerTokenProvider = bearerTokenProvider;
		}

		/// <summary>
		/// Explicit interface member so callers holding only IBriralixHttpClient can still set
		/// default headers, which HttpClient adds to every send, retries included.
		/// </summary>
		HttpRequestHeaders IBriralixHttpClient.DefaultRequestHeaders => DefaultRequestHeaders;

		/// <summary>
		/// Rebuilds a body from the bytes read before the first send and carries over every content
		/// header, such as Content-Type, without validating the values; a null body gives null, so
		/// a bodiless request stays bodiless on retry.
		/// </summary>
		private static HttpContent CopyContent(HttpContent content, byte[] contentBytes)
		{
			if (content == null)
			{
				return null;
			}

			var copy = new ByteArrayContent(contentBytes);
			foreach (var header in content.Headers)
			{
				copy.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}

			return copy;
		}

		/// <summary>
		/// Unlike the other verbs, the first attempt uses the caller's token, and a null or blank
		/// one sends no Authorization header; only the retry takes its token from the provider.
		/// </summary>
		public async Task<HttpResponseMessage> GetAsync(Uri requestUri, string bearerToken)
		{
			try
			{
				var request = new HttpRequestMessage(HttpMethod.Get, requestUri);
				// One source per call: the AppConfiguration timeout in seconds covers the first
				// send, the renewal and the retry together, so a slow first attempt leaves less
				// time for the second.
				CancellationTokenSource Cts = new CancellationTokenSource(TimeSpan.FromSeconds(AppConfiguration.TimeOutPeriod));

				if (!string.IsNullOrWhiteSpace(bearerToken))
				{
					request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
				}

				var response = await SendAsync(request, Cts.Token);

				// Both 401 and 403 lead to exactly one renewal and one retry; whatever the retry
				// returns, even another 401, is handed back.
				if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
				{
					await _bearerTokenProvider.RenewBearerToken();

					bearerToken = _bearerTokenProvider.GetBearerToken();

					// A new message is built because HttpClient refuses to send the same
					// HttpRequestMessage twice.
					request = new HttpRequestMessage(HttpMethod.Get, requestUri);
					if (!string.IsNullOrWhiteSpace(bearerToken))
					{
						request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
					}

					response = await SendAsync(request, Cts.Token);
				}

				return response;
			}
			catch (Exception)
			{
				// Any failure, whether the timeout cancelling SendAsync, a network error or a
				// throwing renewal, is reported as 408, so callers only inspect status codes.
				return new HttpResponseMessage(HttpStatusCode.RequestTimeout);
			}
		}

		public async Task<HttpResponseMessage> DeleteAsync(Uri requestUri, HttpContent content)
		{
			try
			{
				var bearerToken = _bearerTokenProvider.GetBearerToken();

				var Cts = new CancellationTokenSource(TimeSpan.FromSeconds(AppConfiguration.TimeOutPeriod));

				// The body is buffered before the first send; with a null body contentBytes stays
				// null and CopyContent later returns null as well.
				var contentBytes = content == null ? null : await content.ReadAsByteArrayAsync();

				var request = new HttpRequestMessage(HttpMethod.Delete, requestUri)
				{
					Content = content
				};

				if (!string.IsNullOrWhiteSpace(bearerToken))
				{
					request.Headers.Authorization =
						new AuthenticationHeaderValue("Bearer", bearerToken);
				}

				var response = await SendAsync(request, Cts.Token);

				if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
				{
					await _bearerTokenProvider.RenewBearerToken();

					bearerToken = _bearerTokenProvider.GetBearerToken();

					// The retry request gets a fresh copy of the content, since the first send may
					// already have consumed or disposed it.
					request = new HttpRequestMessage(HttpMethod.Delete, requestUri)
					{
						Content = CopyContent(content, contentBytes)
					};

					if (!string.IsNullOrWhiteSpace(bearerToken))
					{
						request.Headers.Authorization =
							new AuthenticationHeaderValue("Bearer", bearerToken);
					}

					response = await SendAsync(request, Cts.Token);
				}

				return response;
			}
			catch (Exception)
			{
				return new HttpResponseMessage(HttpStatusCode.RequestTimeout);
			}
		}

		public async Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content)
		{
			try
			{
				var bearerToken = _bearerTokenProvider.GetBearerToken();

				var Cts = new CancellationTokenSource(TimeSpan.FromSeconds(AppConfiguration.TimeOutPeriod));

				// Same buffering as DELETE, done before the content is attached so the retry can
				// send identical bytes and headers.
				var contentBytes = content == null ? null : await content.ReadAsByteArrayAsync();

				var request = new HttpRequestMessage(HttpMethod.Post, requestUri);

				request.Content = content;

				if (!string.IsNullOrWhiteSpace(bearerToken))
				{
					request.Headers.Authorization =
						new AuthenticationHeaderValue("Bearer", bearerToken);
				}

				var response = await SendAsync(request, Cts.Token);

				if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
				{
					await _bearerTokenProvider.RenewBearerToken();

					bearerToken = _bearerTokenProvider.GetBearerToken();

					request = new HttpRequestMessage(HttpMethod.Post, requestUri);

					request.Content = CopyContent(content, contentBytes);

					if (!string.IsNullOrWhiteSpace(bearerToken))
					{
						request.Headers.Authorization =
							new AuthenticationHeaderValue("Bearer", bearerToken);
					}

					// The retry reuses the same cancellation token, so it only gets whatever
					// remains of the original timeout.
					response = await SendAsync(request, Cts.Token);

				}

				return response;
			}
			catch (Exception)
			{
				return new HttpResponseMessage(HttpStatusCode.RequestTimeout);
			}
		}

		public async Task<HttpResponseMessage> PutAsync(Uri requestUri, HttpContent content)
		{
			try
			{
				var bearerToken = _bearerTokenProvider.GetBearerToken();

				var Cts = new CancellationTokenSource(TimeSpan.FromSeconds(AppConfiguration.TimeOutPeriod));

				var contentBytes = content == null ? null : await content.ReadAsByteArrayAsync();

				var request = new HttpRequestMessage(HttpMethod.Put, requestUri)
				{
					Content = content
				};

				if (!string.IsNullOrWhiteSpace(bearerToken))
				{
					request.Headers.Authorization =
						new AuthenticationHeaderValue("Bearer", bearerToken);
				}

				var response = await SendAsync(request, Cts.Token);

				if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
				{
					await _bearerTokenProvider.RenewBearerToken();

					bearerToken = _bearerTokenProvider.GetBearerToken();

					request = new HttpRequestMessage(HttpMethod.Put, requestUri)
					{
						Content = CopyContent(content, contentBytes)
					};

					if (!string.IsNullOrWhiteSpace(bearerToken))
					{
						request.Headers.Authorization =
							new AuthenticationHeaderValue("Bearer", bearerToken);
					}

					// The retry's response replaces the first one; the first response is not
					// returned to the caller.
					response = await SendAsync(request, Cts.Token);
				}

				return response;
			}
			catch (Exception)
			{
				return new HttpResponseMessage(HttpStatusCode.RequestTimeout);
			}
		}
	}
}
