// Stand-in for Prism's INavigationResult and NavigationResult (Prism.Navigation): whether a
// navigation succeeded, and the exception when it did not.
using System;

namespace Prism.Navigation
{
    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }
}
