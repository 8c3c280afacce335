// Stand-in for the Facebook servers: reads the test account file and converts JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.Unity
{
    internal static class FacebookData
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        // The account file: FACEBOOK_ACCOUNT when set, else facebook_account.json beside the binaries. Read at each use.
        public static Dictionary<string, object> ReadAccount()
        {
            string path = Environment.GetEnvironmentVariable("FACEBOOK_ACCOUNT");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppContext.BaseDirectory, "facebook_account.json");
            }
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Facebook: account file not found: " + path, path);
            }
            return ParseObject(File.ReadAllText(path));
        }

        public static List<object> ListOf(Dictionary<string, object> account, string key)
        {
            object value;
            if (account.TryGetValue(key, out value) && value is List<object> list)
            {
                return list;
            }
            return new List<object>();
        }

        public static string TextOf(Dictionary<string, object> entry, string key)
        {
            object value;
            if (entry.TryGetValue(key, out value) && value != null)
            {
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return "";
        }

        public static string ToJson(object value)
        {
            return JsonSerializer.Serialize(value, Options);
        }

        public static Dictionary<string, object> ParseObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToObject(document.RootElement) as Dictionary<string, object>;
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = ToObject(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    if (element.TryGetInt64(out whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
