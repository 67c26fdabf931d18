/*
 * Loads channel-keyed string tables from the "localize" config through FileUtil and answers
 * lookups by key. The static constructor runs before GetString. It keeps the entries for the
 * current channel, read from GameDataManager, in one map and the entries for the DefaultChannel
 * constant in a fallback map. GetString checks the channel map, then the fallback map, then the
 * caller's default. CreateDefault writes a sample config, and CreateResCls reads that same config
 * to generate a Res class with one constant per distinct key.
 */
using System.Collections.Generic;
using System.IO;


public class LocalizeManager
{
    /// <summary>
    /// Entries under this channel fill the fallback map, which GetString uses when the current
    /// channel has no non-empty value for a key.
    /// </summary>
    private const string DefaultChannel = "9999999";
    private static Dictionary<string, string> mLocalizeMap;
    private static Dictionary<string, string> mDefaultLocalizeMap;

    /// <summary>
    /// Overwrites the "localize" config with two channels, each holding two LocalizeItems whose key
    /// and value are empty strings; CreateResCls skips such empty keys.
    /// </summary>
    public static void CreateDefault()
    {
        List<Localize> localizes = new List<Localize>();

        Localize localize = new Localize();
        localize.channel = "0002160";
        localize.items = new List<LocalizeItem>();
        localize.items.Add(new LocalizeItem());
        localize.items.Add(new LocalizeItem());

        localizes.Add(localize);

        localize = new Localize();
        localize.channel = DefaultChannel;
        localize.items = new List<LocalizeItem>();
        localize.items.Add(new LocalizeItem());
        localize.items.Add(new LocalizeItem());

        localizes.Add(localize);


        FileUtil.writeConfigToFile<List<Localize>>("localize", localizes, false);
    }

    public static void CreateResCls(string clsPath)
    {
        List<Localize> localizes = new List<Localize>();
        // If loading leaves the list null, the generated class contains no constants.
        FileUtil.loadConfig<List<Localize>>("localize", ref localizes, null, false);

        List<string> items = new List<string>();

        if (localizes != null)
        {
            int length = localizes.Count;
            for (int i = 0; i < length; ++i)
            {
                Localize temp = localizes[i];

                int length2 = temp.items.Count;
                for (int j = 0; j < length2; ++j )
                {
                    LocalizeItem item = temp.items[j];

                    // Keys are deduplicated across all channels in first-seen order, e.g. keys A,B
                    // in one channel and B,C in another produce A,B,C.
                    if (!string.IsNullOrEmpty(item.key) && !items.Contains(item.key))
                    {
                        items.Add(item.key);
                    }
                }
            }
        }

        string path = clsPath + "/Res.cs";

        FileInfo thisFile = new FileInfo(path);
        // The existing file is deleted first because FileMode.CreateNew throws when the file
        // already exists.
        if (thisFile.Exists)
        {
            File.Delete(path);

        }
        FileStream fs1 = new FileStream(path, FileMode.CreateNew);//创建写入文件 
        StreamWriter sw = new StreamWriter(fs1);

        sw.WriteLine("public class Res {\n");
        int length3 = items.Count;
        for (int i = 0; i < length3; ++i)
        {
            string key = items[i];
            // Each key becomes both the constant's name and its value, so keys must be valid C#
            // identifiers for Res.cs to compile.
            sw.WriteLine("\t\tpublic const string " + key + " = \"" + key + "\";\n");
        }
        sw.WriteLine("}");

        sw.Close();
        fs1.Close();
    }

    /// <summary>
    /// If a channel appears more than once, the first entry for a key wins because later Adds for
    /// that key are skipped.
    /// </summary>
    static LocalizeManager()
    {
        mLocalizeMap = new Dictionary<string, string>();
        mDefaultLocalizeMap = new Dictionary<string, string>();
        List<Localize> localizes = new List<Localize>();
        FileUtil.loadConfig<List<Localize>>("localize", ref localizes, null, false);
        string channel = GameDataManager.getValstr(G_DataType.CHANNEL, false);
        if (localizes != null)
        {
            int length = localizes.Count;
            for (int i = 0; i < length; ++i)
            {
                Localize localize = localizes[i];
                // If the current channel equals DefaultChannel, its items go only into
                // mLocalizeMap because this branch is checked first, leaving the fallback map
                // empty.
                if (localize.channel.Equals(channel))
                {
                    int length2 = localize.items.Count;
                    for (int j = 0; j < length2; j++)
                    {
                        LocalizeItem temp = localize.items[j];
                        if (!mLocalizeMap.ContainsKey(temp.key))
                        {
                            mLocalizeMap.Add(temp.key, temp.value);
                        }
                    }
                }
                else if (DefaultChannel.Equals(localize.channel))
                {
                    int length2 = localize.items.Count;
                    for (int j = 0; j < length2; j++)
                    {
                        LocalizeItem temp = localize.items[j];
                        if (!mDefaultLocalizeMap.ContainsKey(temp.key))
                        {
                            mDefaultLocalizeMap.Add(temp.key, temp.value);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// An empty value counts as missing: a channel value "" with a default-map value "Hi" returns
    /// "Hi", and if both are empty or absent, defaultVal is returned.
    /// </summary>
    public static string GetString(string key, string defaultVal)
    {
        string ret = "";
        if (mLocalizeMap.ContainsKey(key))
        {
            ret = mLocalizeMap[key];
        }

        if (string.IsNullOrEmpty(ret) && mDefaultLocalizeMap.ContainsKey(key))
        {
            ret = mDefaultLocalizeMap[key];
        }

        if (string.IsNullOrEmpty(ret))
        {
            ret = defaultVal;
        }

        return ret;
    }
}

[System.Serializable]
public class Localize
{
    public List<LocalizeItem> items;
    public string channel = "";
}

public class LocalizeItem
{
    public string key = "";
    public string value = "";
}
