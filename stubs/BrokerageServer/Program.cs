// The stand-in server for the brokerage API: an ASP.NET Core program bound to 127.0.0.1 that
// answers the app's server calls from an in-memory store loaded from its data file (data.json).
//   BROKERAGE_SERVER_PORT  the port (default 5080; 0 takes any free port)
//   BROKERAGE_SERVER_DATA  the data file (default data.json beside the program)
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BrokerageServer
{
    public static class Program
    {
        public const int DefaultPort = 5080;

        public static async Task Main(string[] args)
        {
            var portSetting = Environment.GetEnvironmentVariable("BROKERAGE_SERVER_PORT");
            var port = string.IsNullOrEmpty(portSetting) ? DefaultPort : int.Parse(portSetting);
            var dataFile = Environment.GetEnvironmentVariable("BROKERAGE_SERVER_DATA");
            if (string.IsNullOrEmpty(dataFile))
            {
                dataFile = Path.Combine(AppContext.BaseDirectory, "data.json");
            }

            var (app, baseAddress) = await StartAsync(port, dataFile);
            Console.WriteLine($"Brokerage server on {baseAddress} with {Path.GetFullPath(dataFile)}");
            await app.WaitForShutdownAsync();
        }

        /// <summary>
        /// Builds and starts the server on 127.0.0.1:port (0 = any free port) with the data file;
        /// returns the running app (stop it with StopAsync/DisposeAsync) and its base address,
        /// such as http://127.0.0.1:5080.
        /// </summary>
        public static async Task<(WebApplication App, string BaseAddress)> StartAsync(int port, string dataFile)
        {
            var store = BrokerageStore.Load(dataFile);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSingleton(store);

            var app = builder.Build();
            app.UseBearerTokens();
            app.MapSignIn();
            app.MapRoutes();
            await app.StartAsync();
            return (app, app.Urls.First());
        }
    }
}
