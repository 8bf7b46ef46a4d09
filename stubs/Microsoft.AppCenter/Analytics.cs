// Stand-in for Microsoft.AppCenter.Analytics: Analytics.TrackEvent. There is no App Center service
// here, so each event is written to the console log instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Console.WriteLine("[AppCenter] event " + name + Describe(properties));
        }

        internal static string Describe(IDictionary<string, string> properties) =>
            properties == null || properties.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}
