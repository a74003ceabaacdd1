// Stand-in for Unity 4's UnityEngine: PlayerPrefs, a store kept in the file named by RR_PLAYERPREFS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> store;    // null until first use; read from the file then

        static Dictionary<string, string> Store
        {
            get
            {
                if (store == null)
                    Load();
                return store;
            }
        }

        public static void SetString(string key, string value) { Store[key] = value; }

        public static string GetString(string key)
        {
            string value;
            return Store.TryGetValue(key, out value) ? value : "";
        }

        public static bool HasKey(string key) { return Store.ContainsKey(key); }

        public static void Save()
        {
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                WriteIndented = true,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            // Writes every key and value as indented JSON, replacing the whole file; this class
            // writes to disk nowhere else, unlike Unity, which also saves preferences on its own
            // when the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Store, options));
        }

        // The environment variable RR_PLAYERPREFS, else "rr.playerprefs" in the current directory.
        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("RR_PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? "rr.playerprefs" : path;
            }
        }

        internal static void Load()
        {
            string text = File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
            store = text.Trim().Length > 0
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(text)
                : new Dictionary<string, string>();
        }
    }
}
