// Stand-in for the TextBlob handling inside SQLiteNetExtensions: copies each [TextBlob] property
// to and from its text property as JSON (Newtonsoft.Json).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    /// <summary>
    /// Reads each [TextBlob] property's JSON text with Newtonsoft.Json and stores the pairs found
    /// for each type in a lock-guarded cache. Unlike SQLiteNetExtensions, this stub has no
    /// SetTextSerializer, so another serializer cannot be plugged in.
    /// </summary>
    internal static class TextBlobOperations
    {
        private sealed class Blob
        {
            public PropertyInfo Value;
            public PropertyInfo Text;
        }

        private static readonly Dictionary<Type, Blob[]> Cache = new Dictionary<Type, Blob[]>();

        private static Blob[] BlobsOf(Type type)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue(type, out var found))
                {
                    return found;
                }
                var blobs = new List<Blob>();
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var attribute = property.GetCustomAttribute<TextBlobAttribute>(true);
                    if (attribute == null)
                    {
                        continue;
                    }
                    var text = type.GetProperty(attribute.TextProperty, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text == null || text.PropertyType != typeof(string))
                    {
                        throw new InvalidOperationException(
                            $"[TextBlob] on {type.Name}.{property.Name} names '{attribute.TextProperty}', which is not a string property of {type.Name}.");
                    }
                    blobs.Add(new Blob { Value = property, Text = text });
                }
                var result = blobs.ToArray();
                Cache[type] = result;
                return result;
            }
        }

        /// <summary>Writes each [TextBlob] property as JSON into its text property (null stays null).</summary>
        public static void Serialize(object element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var blob in BlobsOf(element.GetType()))
            {
                var value = blob.Value.GetValue(element);
                blob.Text.SetValue(element, value == null ? null : JsonConvert.SerializeObject(value));
            }
        }

        /// <summary>Reads each [TextBlob] property back from the JSON in its text property.</summary>
        public static void Deserialize(object element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var blob in BlobsOf(element.GetType()))
            {
                var text = (string)blob.Text.GetValue(element);
                var type = blob.Value.PropertyType;
                object value = string.IsNullOrEmpty(text)
                    ? (type.IsValueType ? Activator.CreateInstance(type) : null)
                    : JsonConvert.DeserializeObject(text, type);
                blob.Value.SetValue(element, value);
            }
        }

        public static void DeserializeAll<T>(IEnumerable<T> elements)
        {
            foreach (var element in elements)
            {
                Deserialize(element);
            }
        }
    }
}
