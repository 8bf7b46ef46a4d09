// Stand-in for Xamarin.Essentials (device APIs): SecureStorage, kept in secure_storage.json in
// FileSystem.AppDataDirectory. Not encrypted: the stand-in phone has no key store.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly JsonFileStore Store = new JsonFileStore("secure_storage.json");

        public static Task<string> GetAsync(string key) =>
            Task.FromResult(Store.TryGet(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                Store.Remove(key);
            else
                Store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => Store.Remove(key);
    }
}
