// Stand-in for Easy Save 3 (ES3): each file is a JSON object of keys under Application.persistentDataPath, written through Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    public static void Save<T>(string key, T value, string filePath)
    {
        JObject data = Read(filePath) ?? new JObject();
        // The bare value is stored under the key, without the type-and-value wrapper that ES3
        // writes for each key, so these files don't match real ES3 save files.
        data[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        Write(filePath, data);
    }

    public static T Load<T>(string key, string filePath)
    {
        JObject data = Read(filePath);
        if (data == null)
            throw new FileNotFoundException("File \"" + filePath + "\" could not be found.");
        if (!data.TryGetValue(key, out JToken token))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + filePath + "\".");
        return token.ToObject<T>();
    }

    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        JObject data = Read(filePath);
        return data != null && data.TryGetValue(key, out JToken token) ? token.ToObject<T>() : defaultValue;
    }

    public static bool KeyExists(string key, string filePath)
    {
        JObject data = Read(filePath);
        return data != null && data.ContainsKey(key);
    }

    public static bool FileExists(string filePath)
    {
        return File.Exists(PathOf(filePath));
    }

    public static void DeleteFile(string filePath)
    {
        if (FileExists(filePath))
            File.Delete(PathOf(filePath));
    }

    public static void DeleteKey(string key, string filePath)
    {
        JObject data = Read(filePath);
        if (data != null && data.Remove(key))
            Write(filePath, data);
    }

    // A relative path is relative to persistentDataPath, as in ES3's default settings.
    static string PathOf(string filePath)
    {
        return Path.Combine(Application.persistentDataPath, filePath);
    }

    static JObject Read(string filePath)
    {
        string path = PathOf(filePath);
        return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
    }

    static void Write(string filePath, JObject data)
    {
        string path = PathOf(filePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data.ToString());
    }
}
