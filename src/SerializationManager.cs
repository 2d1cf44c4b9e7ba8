using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps each value in its own file, "&lt;persistentDataPath&gt;/&lt;name&gt;.dat": the first line holds
/// the value's type, the rest the value itself, so a read gives back an object the callers can cast
/// (a saved int comes back an int, a SavedPlayerData a SavedPlayerData). A name never saved gives
/// back the default passed in.
/// </summary>
public static class SerializationManager
{
    static readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

    public static void SaveFile(string name, object value)
    {
        string typeName = value == null ? string.Empty : value.GetType().AssemblyQualifiedName;
        File.WriteAllText(FilePath(name), typeName + "\n" + JsonConvert.SerializeObject(value, settings));
    }

    public static object ReadFileObject(string name, object defaultValue)
    {
        string path = FilePath(name);
        if (!File.Exists(path))
            return defaultValue;

        string text = File.ReadAllText(path);
        int lineEnd = text.IndexOf('\n');
        string typeName = text.Substring(0, lineEnd);
        // A saved null comes back as null.
        if (typeName == string.Empty)
            return null;
        return JsonConvert.DeserializeObject(text.Substring(lineEnd + 1), Type.GetType(typeName), settings);
    }

    public static string ReadFileString(string name, string defaultValue)
    {
        return (string)ReadFileObject(name, defaultValue);
    }

    public static bool ReadFileBool(string name, bool defaultValue)
    {
        return (bool)ReadFileObject(name, defaultValue);
    }

    static string FilePath(string name)
    {
        return Application.persistentDataPath + "/" + name + ".dat";
    }
}
