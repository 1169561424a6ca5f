// Stand-in for Easy Save 2's ES2 static class (written from the game's calls).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Tagged values kept in files under Application.persistentDataPath. A path is "file?tag=name";
/// each file holds its tags side by side, so saving one tag keeps the others.
/// </summary>
public static class ES2
{
    public static void Save<T>(T value, string path)
    {
        string tag;
        string file = Split(path, out tag);
        var values = ReadTags(file);
        values[tag] = value;
        using (ES2Writer writer = ES2Writer.Create(file))
        {
            foreach (var pair in values)
            {
                writer.Write(pair.Key);
                writer.WriteValue(pair.Value);
            }
            writer.Save();
        }
    }

    public static T Load<T>(string path)
    {
        string tag;
        var values = ReadTags(Split(path, out tag));
        if (!values.ContainsKey(tag))
        {
            throw new KeyNotFoundException("ES2: no tag " + tag + " in " + path);
        }
        return (T)values[tag];
    }

    public static bool Exists(string path)
    {
        string tag;
        return ReadTags(Split(path, out tag)).ContainsKey(tag);
    }

    /// <summary>The file on disk for a relative ES2 file name.</summary>
    internal static string FullPath(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }

    private static string Split(string path, out string tag)
    {
        int index = path.IndexOf("?tag=");
        tag = index < 0 ? "" : path.Substring(index + 5);
        return index < 0 ? path : path.Substring(0, index);
    }

    private static Dictionary<string, object> ReadTags(string file)
    {
        var values = new Dictionary<string, object>();
        if (File.Exists(FullPath(file)))
        {
            using (ES2Reader reader = ES2Reader.Create(file))
            {
                while (!reader.AtEnd)
                {
                    string tag = reader.Read<string>();
                    values[tag] = reader.ReadValue();
                }
            }
        }
        return values;
    }
}
