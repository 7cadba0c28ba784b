// Stand-in for the Unity engine, which is not rebuilt here: only the calls the game's code makes.
// Debug.Log prints on the console. PlayerPrefs keeps its keys in one file in the current folder,
// read on first use and written by Save().
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        private const string FILE = "PlayerPrefs.json";

        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> load()
        {
            if (prefs == null)
            {
                prefs = File.Exists(FILE) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FILE)) : new Dictionary<string, string>();
            }
            return prefs;
        }

        public static void SetString(string key, string value)
        {
            load()[key] = value;
        }

        public static string GetString(string key)
        {
            string value;
            return load().TryGetValue(key, out value) ? value : "";
        }

        public static void DeleteAll()
        {
            load().Clear();
        }

        public static void Save()
        {
            File.WriteAllText(FILE, JsonConvert.SerializeObject(load(), Formatting.Indented));
        }
    }
}
