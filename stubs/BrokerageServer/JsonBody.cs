// The stand-in server for the brokerage API: request and response bodies through Newtonsoft.Json,
// as the app reads and writes them, so property names and [JsonProperty] names match the app's.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace BrokerageServer
{
    public static class JsonBody
    {
        /// <summary>
        /// Default Newtonsoft settings, but the app's display colours (Xamarin.Forms Color) are
        /// neither written nor read: they are not server data, and the app keeps its own defaults.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new NoColorsResolver(),
        };

        /// <summary>
        /// The request body as T, or default(T) for an empty body.
        /// </summary>
        public static async Task<T> ReadAsync<T>(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body, Encoding.UTF8))
            {
                var text = await reader.ReadToEndAsync();
                return string.IsNullOrWhiteSpace(text) ? default(T) : JsonConvert.DeserializeObject<T>(text, Settings);
            }
        }

        /// <summary>
        /// The value written as JSON with the given status.
        /// </summary>
        public static IResult Result(object value, int statusCode = StatusCodes.Status200OK)
        {
            return Results.Text(Write(value), "application/json", Encoding.UTF8, statusCode);
        }

        public static string Write(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        public static T Read<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text, Settings);
        }

        /// <summary>
        /// A deep copy through JSON, so what leaves the store shares nothing with it.
        /// </summary>
        public static T Copy<T>(T value)
        {
            return value == null ? value : JsonConvert.DeserializeObject<T>(Write(value), Settings);
        }

        private class NoColorsResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (property.PropertyType == typeof(Xamarin.Forms.Color))
                {
                    property.Ignored = true;
                }
                return property;
            }
        }
    }
}
