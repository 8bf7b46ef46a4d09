// Part of the IdentityModel stand-in: reading the JSON bodies of token and user-info responses.
using System;
using Newtonsoft.Json.Linq;

namespace IdentityModel.Client
{
    internal static class JsonBody
    {
        public static JObject TryParseObject(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
            {
                return null;
            }
            try
            {
                return JToken.Parse(raw) as JObject;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string Text(JObject json, string name)
        {
            var token = json?[name];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            return token.Type == JTokenType.String ? (string)token : token.ToString();
        }
    }
}
