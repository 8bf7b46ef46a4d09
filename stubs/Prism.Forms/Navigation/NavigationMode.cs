// Stand-in for Prism's NavigationMode and GetNavigationMode (Prism.Navigation): whether the
// parameters a page receives come with a new page or with going back to it. The mode is kept
// beside the parameters, not among their keys.
using System.Runtime.CompilerServices;

namespace Prism.Navigation
{
    public enum NavigationMode
    {
        New,
        Back,
    }

    public static class NavigationParametersExtensions
    {
        private static readonly ConditionalWeakTable<INavigationParameters, object> Modes =
            new ConditionalWeakTable<INavigationParameters, object>();

        /// <summary>The mode of the navigation that handed over these parameters; New when none did.</summary>
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters)
        {
            return Modes.TryGetValue(parameters, out var mode) ? (NavigationMode)mode : NavigationMode.New;
        }

        internal static void SetNavigationMode(this INavigationParameters parameters, NavigationMode mode)
        {
            Modes.Remove(parameters);
            Modes.Add(parameters, mode);
        }
    }
}
