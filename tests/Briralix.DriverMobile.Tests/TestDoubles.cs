using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Prism.Navigation;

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
}
