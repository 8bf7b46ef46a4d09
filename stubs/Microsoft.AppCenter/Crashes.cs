// Stand-in for Microsoft.AppCenter.Crashes: Crashes.TrackError and SetEnabledAsync. There is no
// App Center service here, so each handled error is written to the console log instead of being
// sent; while crash reporting is switched off, errors are dropped as the service would drop them.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        private static volatile bool _enabled = true;

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!_enabled)
                return;
            Console.WriteLine("[AppCenter] error " + exception.GetType().FullName + ": " + exception.Message + Analytics.Analytics.Describe(properties));
        }
    }
}
