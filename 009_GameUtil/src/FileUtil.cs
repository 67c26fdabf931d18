using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes the named XML configs. A config named N is the file Resources/Config/N.xml
/// beside the binaries, in the shape XmlSerializer gives the type the caller passes
/// (a List&lt;X&gt; has the root ArrayOfX, the elements are the public field names).
/// </summary>
public static class FileUtil
{
    private static string ConfigPath(string name)
    {
        return Path.Combine(AppContext.BaseDirectory, "Resources", "Config", name + ".xml");
    }

    /// <summary>
    /// Fills data from the config name and returns true; when the file is missing or unreadable,
    /// data is left as the caller set it and false is returned.
    /// onUpdated is the reader's reload hook, called with the config name when a newer copy of the
    /// config arrives from the server. No server exists here, so no newer copy arrives and it is
    /// never called. No caller shows what the last flag means (every load passes false or leaves
    /// it out), so it changes nothing.
    /// </summary>
    public static bool loadConfig<T>(string name, ref T data, Action<string> onUpdated = null, bool flag = false)
    {
        return getResourceAtPath<T>(ConfigPath(name), ref data);
    }

    /// <summary>
    /// Writes obj as the config name, in the shape loadConfig reads (the editor tools' defaults).
    /// The flag changes nothing, as for loadConfig.
    /// </summary>
    public static void writeConfigToFile<T>(string name, T obj, bool flag = false)
    {
        string path = ConfigPath(name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StreamWriter writer = new StreamWriter(path))
        {
            serializer.Serialize(writer, obj);
        }
    }

    /// <summary>
    /// Reads the XML file at path into data and returns true; false (data unchanged) when it is
    /// missing or does not read as T.
    /// </summary>
    public static bool getResourceAtPath<T>(string path, ref T data)
    {
        if (!File.Exists(path))
        {
            UnityEngine.Debug.LogWarning("config not found: " + path);
            return false;
        }
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamReader reader = new StreamReader(path))
            {
                data = (T)serializer.Deserialize(reader);
            }
            return true;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("config " + path + " does not read: " + e.Message);
            return false;
        }
    }
}
