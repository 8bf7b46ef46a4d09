// Stand-in for IdentityModel's old TokenResponse (IdentityModel.Client): the result of a token
// request, read from the JSON body of the token endpoint (access_token, refresh_token,
// expires_in, token_type, error), or built from a failed status or an exception.
using System;
using System.Net;
using Newtonsoft.Json.Linq;

namespace IdentityModel.Client
{
    public class TokenResponse
    {
        public TokenResponse(HttpStatusCode statusCode, string reason, string raw)
        {
            HttpStatusCode = statusCode;
            Raw = raw;
            Json = JsonBody.TryParseObject(raw);
            var status = (int)statusCode;
            if (status < 200 || status > 299)
            {
                IsError = true;
                Error = JsonBody.Text(Json, "error") ?? reason ?? statusCode.ToString();
            }
            else if (Json == null)
            {
                IsError = true;
                Error = "The token response is not a JSON object.";
            }
            else if (Json["error"] != null)
            {
                IsError = true;
                Error = JsonBody.Text(Json, "error");
            }
        }

        public TokenResponse(Exception exception)
        {
            Exception = exception;
            IsError = true;
            Error = exception?.Message;
        }

        public string Raw { get; }

        public JObject Json { get; }

        public Exception Exception { get; }

        public bool IsError { get; }

        public string Error { get; }

        public HttpStatusCode HttpStatusCode { get; }

        public string AccessToken => JsonBody.Text(Json, "access_token");

        public string RefreshToken => JsonBody.Text(Json, "refresh_token");

        public string TokenType => JsonBody.Text(Json, "token_type");

        public int ExpiresIn => int.TryParse(JsonBody.Text(Json, "expires_in"), out var seconds) ? seconds : 0;
    }
}
