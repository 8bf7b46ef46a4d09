// Stand-in for Xamarin.Essentials (device APIs): the key/value files behind Preferences and
// SecureStorage, one JSON object of strings per file in FileSystem.AppDataDirectory.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Values are stored as plain text; on Android, Essentials keeps Preferences in
    /// SharedPreferences and encrypts SecureStorage with the Keystore.
    /// </summary>
    internal sealed class JsonFileStore
    {
        private readonly string _fileName;
        private readonly object _gate = new object();

        public JsonFileStore(string fileName)
        {
            _fileName = fileName;
        }

        private string FilePath => Path.Combine(FileSystem.AppDataDirectory, _fileName);

        public bool TryGet(string key, out string value)
        {
            lock (_gate)
                return Read().TryGetValue(key, out value);
        }

        public void Set(string key, string value)
        {
            lock (_gate)
            {
                var values = Read();
                values[key] = value;
                Write(values);
            }
        }

        public bool Remove(string key)
        {
            lock (_gate)
            {
                var values = Read();
                if (!values.Remove(key))
                    return false;
                Write(values);
                return true;
            }
        }

        private Dictionary<string, string> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                ?? new Dictionary<string, string>();
        }

        private void Write(Dictionary<string, string> values)
        {
            // Written to a side file and moved over, so a reader never sees half a file.
            var path = FilePath;
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(values, Formatting.Indented));
            if (File.Exists(path))
                File.Replace(temp, path, null);
            else
                File.Move(temp, path);
        }
    }
}
