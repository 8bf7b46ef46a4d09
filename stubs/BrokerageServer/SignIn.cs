// The stand-in server for the brokerage API: the sign-in stand-in. POST /connect/token answers
// the password and refresh-token grants for the users of the data file (invalid_grant for anyone
// else), GET /connect/userinfo answers the token's user as claims, and a middleware answers 401
// on every other route, unless it allows anonymous callers, when the bearer token is missing or
// unknown. Handlers read the caller with HttpContext.CurrentUser().
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace BrokerageServer
{
    public static class SignIn
    {
        public const int ExpiresInSeconds = 3600;

        private const string UserKey = "BrokerageServer.User";

        /// <summary>
        /// The signed-in caller of this request, or null (only on anonymous routes).
        /// </summary>
        public static UserAccount CurrentUser(this HttpContext context)
        {
            return context.Items.TryGetValue(UserKey, out var user) ? (UserAccount)user : null;
        }

        /// <summary>
        /// Finds the caller from the bearer token; answers 401 when there is none and the route
        /// is neither /connect/* nor marked AllowAnonymous().
        /// </summary>
        public static void UseBearerTokens(this WebApplication app)
        {
            var store = app.Services.GetRequiredService<BrokerageStore>();
            app.Use(async (context, next) =>
            {
                var user = store.UserOfToken(BearerToken(context.Request));
                if (user != null)
                {
                    context.Items[UserKey] = user;
                }
                var anonymous = context.Request.Path.StartsWithSegments("/connect")
                    || context.GetEndpoint()?.Metadata.GetMetadata<IAllowAnonymous>() != null;
                if (user == null && !anonymous)
                {
                    await Unauthorized(context);
                    return;
                }
                await next(context);
            });
        }

        public static void MapSignIn(this WebApplication app)
        {
            var store = app.Services.GetRequiredService<BrokerageStore>();

            app.MapPost("/connect/token", async (HttpContext context) =>
            {
                if (!context.Request.HasFormContentType)
                {
                    return Error("invalid_request");
                }
                var form = await context.Request.ReadFormAsync();
                (string AccessToken, string RefreshToken)? tokens = null;
                switch ((string)form["grant_type"])
                {
                    case "password":
                        var user = store.FindUser(form["username"], form["password"]);
                        if (user != null)
                        {
                            tokens = store.IssueTokens(user);
                        }
                        break;
                    case "refresh_token":
                        tokens = store.Refresh(form["refresh_token"]);
                        break;
                    default:
                        return Error("unsupported_grant_type");
                }
                if (tokens == null)
                {
                    return Error("invalid_grant");
                }
                return JsonBody.Result(new
                {
                    access_token = tokens.Value.AccessToken,
                    refresh_token = tokens.Value.RefreshToken,
                    expires_in = ExpiresInSeconds,
                    token_type = "Bearer",
                });
            });

            app.MapMethods("/connect/userinfo", new[] { "GET", "POST" }, async (HttpContext context) =>
            {
                var user = context.CurrentUser();
                if (user == null)
                {
                    await Unauthorized(context);
                    return;
                }
                await JsonBody.Result(new
                {
                    sub = user.sub,
                    name = user.name,
                    role = user.role,
                    email = user.email,
                    preferred_username = user.username,
                    phone_number = user.phoneNumber,
                    carrier_code = user.carrierCodes,
                }).ExecuteAsync(context);
            });
        }

        private static string BearerToken(HttpRequest request)
        {
            var header = (string)request.Headers.Authorization;
            const string scheme = "Bearer ";
            if (header == null || !header.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return header.Substring(scheme.Length).Trim();
        }

        private static IResult Error(string error)
        {
            return JsonBody.Result(new { error }, StatusCodes.Status400BadRequest);
        }

        private static Task Unauthorized(HttpContext context)
        {
            context.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
            return JsonBody.Result(new { error = "invalid_token" }, StatusCodes.Status401Unauthorized).ExecuteAsync(context);
        }
    }
}
