using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Views;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>A bearer token the test got from the server's sign-in.</summary>
    class TestToken : IBearerTokenProvider
    {
        public string Value;
        public string GetBearerToken() => Value;
        public Task RenewBearerToken() => Task.CompletedTask;
    }

    /// <summary>Keeps the pages navigated to, with their parameters.</summary>
    class RecordingNavigation : INavigationService
    {
        public readonly List<(string Name, INavigationParameters Parameters)> Pages = new List<(string, INavigationParameters)>();
        Task<INavigationResult> Done(string name, INavigationParameters parameters = null)
        {
            Pages.Add((name, parameters));
            return Task.FromResult<INavigationResult>(new NavigationResult { Success = true });
        }
        /// <summary>The names alone, in order.</summary>
        public List<string> Names => Pages.Select(p => p.Name).ToList();
        public Task<INavigationResult> GoBackAsync() => Done("back");
        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => Done("back", parameters);
        public Task<INavigationResult> NavigateAsync(Uri uri) => Done(uri.ToString());
        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters) => Done(uri.ToString(), parameters);
        public Task<INavigationResult> NavigateAsync(string name) => Done(name);
        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => Done(name, parameters);
        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true) => Done(name, parameters);
    }

    /// <summary>TaskRunner starts this after each online task; nothing to start in the tests.</summary>
    class NoAutoStartMove : ITaskManagerAutoStartMove
    {
        public void Start() { }
        public void Stop() { }
        public bool Isrunning() => false;
    }

    /// <summary>The ways the tests sign in to the stand-in server.</summary>
    static class TestSignIn
    {
        /// <summary>The service as the user, with a token from the server's sign-in.</summary>
        public static async Task<BrokerageService> Token(string username, string password)
        {
            var token = await new BriralixOAuth2Client().RequestResourceOwnerPasswordAsync(username, password, "openid");
            var provider = new TestToken { Value = token.AccessToken };
            return new BrokerageService(new BriralixHttpClient(provider), provider);
        }

        /// <summary>jdriver's service, registered where the app's own classes look for it.</summary>
        public static async Task<IBrokerageService> AsDriver()
        {
            var service = await Token("jdriver", "Driver#2026");
            DependencyService.RegisterSingleton<IBrokerageService>(service);
            return service;
        }

        /// <summary>
        /// The app launched, jdriver signed in through its login provider for his carrier, and the
        /// page opened as the app opens it (the container hands its view model the services).
        /// </summary>
        public static async Task<App> LaunchedAsDriver(string page)
        {
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(DependencyService.Get<IBrokerageService>(), DependencyService.Get<ICredentialsService>()).Login("jdriver", "Driver#2026", null)).Status);
            (AppConfiguration.CarrierCode, AppConfiguration.CarrierName) = ("2-2-C100", "Ridgeline Freight LLC");
            var app = (App)Application.Current;
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/" + page)).Success);
            return app;
        }

        /// <summary>jdriver signed in through the app's login provider, for his carrier 2-2-C100.</summary>
        public static async Task<BrokerageService> AsCarrier()
        {
            TestDevice.Start();
            TestDevice.Online = true;
            var service = new BrokerageService();
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(service, DependencyService.Get<ICredentialsService>()).Login("jdriver", "Driver#2026", null)).Status);
            (AppConfiguration.CarrierCode, AppConfiguration.CarrierName) = ("2-2-C100", "Ridgeline Freight LLC");
            return service;
        }
    }
}
