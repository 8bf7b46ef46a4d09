// The stand-in server for the brokerage API: its routes, each doing the real work on the store.
// A route reads its body with JsonBody.ReadAsync<T>(request), its caller with
// context.CurrentUser(), and answers with JsonBody.Result(value); routes that callers reach
// without signing in are marked AllowAnonymous().
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace BrokerageServer
{
    public static partial class Routes
    {
        public static void MapRoutes(this WebApplication app)
        {
            var store = app.Services.GetRequiredService<BrokerageStore>();

            app.MapGet("/api/health", () => JsonBody.Result(new { status = "ok" })).AllowAnonymous();
            MapLoadRoutes(app, store);
            MapAccountRoutes(app, store);
        }
    }
}
