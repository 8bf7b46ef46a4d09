// Stand-in for IdentityModel's old UserInfoResponse (IdentityModel.Client): the user-info JSON
// object turned into claims, one claim per property (one per element for arrays).
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Claims;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IdentityModel.Client
{
    public class UserInfoResponse
    {
        public UserInfoResponse(HttpStatusCode statusCode, string reason, string raw)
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
                Error = "The user info response is not a JSON object.";
            }
            else
            {
                Claims = ClaimsOf(Json);
            }
        }

        public UserInfoResponse(Exception exception)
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

        public IEnumerable<Claim> Claims { get; } = new Claim[0];

        private static List<Claim> ClaimsOf(JObject json)
        {
            var claims = new List<Claim>();
            foreach (var property in json.Properties())
            {
                if (property.Value is JArray array)
                {
                    foreach (var item in array)
                    {
                        claims.Add(new Claim(property.Name, ValueOf(item)));
                    }
                }
                else
                {
                    claims.Add(new Claim(property.Name, ValueOf(property.Value)));
                }
            }
            return claims;
        }

        private static string ValueOf(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Null:
                    return string.Empty;
                case JTokenType.String:
                    return (string)token;
                case JTokenType.Boolean:
                    return (bool)token ? "true" : "false";
                case JTokenType.Object:
                case JTokenType.Array:
                    return token.ToString(Formatting.None);
                default:
                    return Convert.ToString(((JValue)token).Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
