// Stand-in for Prism's NavigationParameters (Prism.Navigation): an ordered key/value collection.
// Keys compare ordinally; Add throws on a key already present. It can be read from and written
// as a query string ("?a=1&b=2"); values read from a query string are strings, converted on
// GetValue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Prism.Navigation
{
    public class NavigationParameters : INavigationParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        /// <summary>Reads "a=1&amp;b=2", with or without a leading '?'; keys and values are URL-decoded.</summary>
        public NavigationParameters(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }
            var text = query.Trim();
            var mark = text.IndexOf('?');
            if (mark >= 0)
            {
                text = text.Substring(mark + 1);
            }
            foreach (var part in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = part.IndexOf('=');
                var key = Decode(equals < 0 ? part : part.Substring(0, equals));
                var value = equals < 0 ? string.Empty : Decode(part.Substring(equals + 1));
                if (key.Length > 0)
                {
                    Add(key, value);
                }
            }
        }

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key).ToList();

        /// <summary>The value stored under the key, or null when the key is absent.</summary>
        public object this[string key]
        {
            get
            {
                var index = IndexOf(key);
                return index < 0 ? null : _entries[index].Value;
            }
        }

        public void Add(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            // A key already present throws here, unlike Prism's own parameters, which keep
            // duplicate keys and read them all back with GetValues; so a query string that repeats
            // a key, such as "a=1&a=2", makes the query constructor throw at its second Add.
            if (IndexOf(key) >= 0)
            {
                throw new ArgumentException($"An item with the key '{key}' has already been added.", nameof(key));
            }
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key) => IndexOf(key) >= 0;

        /// <summary>The value converted to T; default(T) when the key is absent or the value null.</summary>
        public T GetValue<T>(string key)
        {
            var index = IndexOf(key);
            if (index < 0)
            {
                return default(T);
            }
            return (T)Convert(_entries[index].Value, typeof(T));
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            var index = IndexOf(key);
            if (index < 0)
            {
                return false;
            }
            try
            {
                value = (T)Convert(_entries[index].Value, typeof(T));
                return true;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                return false;
            }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The parameters as a query string, "?a=1&amp;b=2", or "" when empty.</summary>
        public override string ToString()
        {
            if (_entries.Count == 0)
            {
                return string.Empty;
            }
            var builder = new StringBuilder("?");
            for (var i = 0; i < _entries.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append('&');
                }
                builder.Append(Uri.EscapeDataString(_entries[i].Key)).Append('=');
                builder.Append(Uri.EscapeDataString(System.Convert.ToString(_entries[i].Value, CultureInfo.InvariantCulture) ?? string.Empty));
            }
            return builder.ToString();
        }

        private int IndexOf(string key)
        {
            for (var i = 0; i < _entries.Count; i++)
            {
                if (string.Equals(_entries[i].Key, key, StringComparison.Ordinal))
                {
                    return i;
                }
            }
            return -1;
        }

        private static string Decode(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));

        private static object Convert(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
            {
                return value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, value);
            }
            if (target == typeof(Guid) && value is string guid)
            {
                return Guid.Parse(guid);
            }
            if (target == typeof(DateTime) && value is string date)
            {
                return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
