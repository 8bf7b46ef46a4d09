/*
 * Wraps IdentityModel token and user-info clients, built once in the constructor against the token
 * server, to offer password and refresh-token grants and user-info lookups.
 */
using IdentityModel.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Common.Clients
{
	public class BriralixOAuth2Client : IBriralixOAuth2Client
	{
		// The token server's address comes from BRIRALIX_TOKEN_SERVER_BASE_URL when it is set.
		private static readonly string TOKEN_SERVER_BASE_URL = Environment.GetEnvironmentVariable("BRIRALIX_TOKEN_SERVER_BASE_URL")?.TrimEnd('/') ?? "https://identity.example";
		/// <summary>
		/// Both endpoints hang off the base address with any trailing slash removed, so a base
		/// ending in "/" still yields a single slash before "connect".
		/// </summary>
		private static readonly string DEFAULT_TOKEN_SERVER_PATH = TOKEN_SERVER_BASE_URL + "/connect/token";
		private static readonly string BRIRALIX_USER_INFO_ENDPOINT = TOKEN_SERVER_BASE_URL + "/connect/userinfo";
		private const string CLIENT_ID = "YOUR_CLIENT_ID";

		private UserInfoClient _userInfoClient;
		private TokenClient tokenClient;

		public BriralixOAuth2Client()
		{
			_userInfoClient = new UserInfoClient(BRIRALIX_USER_INFO_ENDPOINT);
			tokenClient = new TokenClient(DEFAULT_TOKEN_SERVER_PATH, CLIENT_ID, Configuration.CLIENT_SECRET);
		}

		/// <summary>
		/// Exceptions thrown by the token client come back as a TokenResponse built from the
		/// exception, so callers check the response for an error instead of catching.
		/// </summary>
		public async Task<TokenResponse> RequestResourceOwnerPasswordAsync(string userName, string password, string scope, Dictionary<string, string> additionalValues = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			try
			{
				return await tokenClient.RequestResourceOwnerPasswordAsync(userName, password, scope, additionalValues, cancellationToken);
			}
			catch (Exception ex)
			{
				return new TokenResponse(ex);
			}
		}

		public async Task<TokenResponse> RequestRefreshTokenAsync(string refreshToken, Dictionary<string, string> additionalValues = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// There is no catch here, so exceptions from the refresh request reach the caller,
			// unlike the password grant.
			return await tokenClient.RequestRefreshTokenAsync(refreshToken, additionalValues, cancellationToken);
		}

		public Task<UserInfoResponse> GetAsync(string token)
		{
			// Uses the one user-info client created in the constructor and passes the access token
			// on each call.
			return _userInfoClient?.GetAsync(token);
		}

		private UserInfoClient CreateUserInfoClient(string authToken)
		{
			return new UserInfoClient(BRIRALIX_USER_INFO_ENDPOINT);
		}
	}
}
