// Stand-in for Easy Save 3 (a paid engine package no registry serves): a small working key/value
// store in a JSON file. The default file is SaveFile.es3; relative names are under
// Application.persistentDataPath. Safe to call from the save thread. Not the package itself.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    const string DefaultFile = "SaveFile.es3";
    static readonly object gate = new object();
    static readonly JsonSerializer serializer = JsonSerializer.Create(Serialization.UnityContract.Settings);

    static string PathOf(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

    static JObject Read(string path) => File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();

    public static void Save<T>(string key, T value) => Save(key, value, DefaultFile);
    public static void Save<T>(string key, T value, string filePath)
    {
        lock (gate)
        {
            string path = PathOf(filePath);
            JObject data = Read(path);
            data[key] = new JObject { ["__type"] = typeof(T).FullName, ["value"] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer) };
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, data.ToString());
        }
    }

    public static T Load<T>(string key) => Load<T>(key, DefaultFile);
    public static T Load<T>(string key, string filePath)
    {
        lock (gate)
        {
            string path = PathOf(filePath);
            if (!File.Exists(path)) throw new FileNotFoundException("File \"" + path + "\" could not be found.");
            if (!Read(path).TryGetValue(key, out JToken entry)) throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + filePath + "\".");
            return entry["value"].ToObject<T>(serializer);
        }
    }

    public static bool KeyExists(string key) => KeyExists(key, DefaultFile);
    public static bool KeyExists(string key, string filePath)
    {
        lock (gate) return Read(PathOf(filePath)).ContainsKey(key);
    }

    public static bool FileExists() => FileExists(DefaultFile);
    public static bool FileExists(string filePath)
    {
        lock (gate) return File.Exists(PathOf(filePath));
    }
}
