// Small working replacement for Easy Save 2, an asset-store plug-in that no registry serves: only
// the calls the game's code makes. Every tag is kept in one JSON file in the current folder,
// written on each Save.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

public static class ES2
{
    private const string FILE = "ES2.json";

    private static JObject load()
    {
        return File.Exists(FILE) ? JObject.Parse(File.ReadAllText(FILE)) : new JObject();
    }

    public static bool Exists(string tag)
    {
        return load().ContainsKey(tag);
    }

    public static T Load<T>(string tag)
    {
        return load()[tag].ToObject<T>();
    }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string tag)
    {
        return load()[tag].ToObject<Dictionary<TKey, TValue>>();
    }

    public static void Save<T>(T data, string tag)
    {
        JObject file = load();
        file[tag] = JToken.FromObject(data);
        File.WriteAllText(FILE, file.ToString());
    }
}
