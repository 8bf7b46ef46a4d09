// Stand-in for Mono.Android's Android.OS: a Bundle of string extras and the device's API level.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;

        public void PutString(string key, string value) => values[key] = value;
    }

    public enum BuildVersionCodes { M = 23, Q = 29, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone stand-in reports Android 13.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}
