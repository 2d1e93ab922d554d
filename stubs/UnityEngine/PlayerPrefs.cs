// Stand-in for the Unity engine's PlayerPrefs: string values kept in memory, written to a file on
// Save and read from it at first use, so saves last between starts. The file lies in the user's
// home, as the engine's own does, unless the environment variable PLAYERPREFS_FILE names another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _path;
        private static Dictionary<string, string> _values;

        internal static string path
        {
            get
            {
                if (_path == null)
                {
                    _path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                    if (string.IsNullOrEmpty(_path))
                    {
                        _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "runner", "prefs.json");
                    }
                }
                return _path;
            }
        }

        private static Dictionary<string, string> values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>
        /// The empty string for a key that is not there, as in the engine.
        /// </summary>
        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }
}
