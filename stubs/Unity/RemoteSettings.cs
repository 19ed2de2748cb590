// Stand-in for UnityEngine.RemoteSettings: serves one JSON object from the file named by UNITY_REMOTE_SETTINGS.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static event Action<bool, bool, int> Completed;

        static JObject values = new JObject();

        /// <summary>Reads the file, then raises Updated and Completed(true, true, 200); an unreadable file raises only Completed(false, false, 404).</summary>
        public static void ForceUpdate()
        {
            try
            {
                values = JObject.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("UNITY_REMOTE_SETTINGS") ?? ""));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is JsonException)
            {
                Completed?.Invoke(false, false, 404);
                return;
            }
            Updated?.Invoke();
            Completed?.Invoke(true, true, 200);
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>A text value as it is; an object or a number as its JSON.</summary>
        public static string GetString(string key, string defaultValue = "")
        {
            JToken token = values[key];
            return token == null ? defaultValue : token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return values[key]?.Value<bool>() ?? defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values[key]?.Value<int>() ?? defaultValue;
        }

        internal static void Reset()
        {
            Updated = null;
            Completed = null;
            values = new JObject();
        }
    }
}
