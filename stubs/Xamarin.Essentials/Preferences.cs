// Stand-in for Xamarin.Essentials (device APIs): Preferences, kept as strings in
// preferences.json in FileSystem.AppDataDirectory. Only the string and bool kinds the app uses.
using System;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly JsonFileStore Store = new JsonFileStore("preferences.json");

        public static bool ContainsKey(string key) => Store.TryGet(key, out _);

        public static void Remove(string key) => Store.Remove(key);

        public static string Get(string key, string defaultValue) =>
            Store.TryGet(key, out var value) ? value : defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            Store.TryGet(key, out var value) && bool.TryParse(value, out var result) ? result : defaultValue;

        public static void Set(string key, string value)
        {
            // As on the device, storing null removes the key.
            if (value == null)
                Store.Remove(key);
            else
                Store.Set(key, value);
        }

        public static void Set(string key, bool value) => Store.Set(key, value ? "true" : "false");
    }
}
