/*
 * Runs a channel activity with a lucky wheel. On Awake it loads the default activity list and the
 * charge configs through FileUtil, and it reloads the matching set whenever FileUtil reports that
 * a config changed. Each successful payment for a listed charge id adds spins to a counter read
 * and written through PlayerUtils, as are several other activity values exposed as properties.
 * GetLuckyImages takes the wheel slots and restarts a coroutine. That coroutine loads each slot
 * image from a local cache or the network, fills DownLoadedLuckyImageDict, and then notifies
 * UIChannelActivityMainPanel if one exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UIChannelActivityManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a later Awake replaces it.
    /// </summary>
    public static UIChannelActivityManager instance;
    [HideInInspector]
    public List<ChannelActivityConfig> ChannelActivityDefaultConfigList;
    [HideInInspector]
    public Dictionary<int, ChannelActivityConfig> ChannelActivityDefaultConfigDict;
    [HideInInspector]
    public Dictionary<int, LuckyWheelConfig> LuckyWheelConfigDict;
    [HideInInspector]
    public Dictionary<int, Texture2D> DownLoadedLuckyImageDict;
    [HideInInspector]
    public string ActivityImageCachePath;
    [HideInInspector]
    public string ActivityTitle;
    [HideInInspector]
    public Dictionary<int, ChargeIdAddTimesConfig> ChargeIdAddTimesConfigDict;
    /// <summary>
    /// Not held in a field: every get and set goes through PlayerUtils under a fixed key, as with
    /// the other property-backed values below.
    /// </summary>
    [HideInInspector]
    public string chargeText
    {
        get
        {
            return PlayerUtils.GetString("LuckyWheelChargeText");
        }
        set
        {
            PlayerUtils.Save("LuckyWheelChargeText", value);
        }
    }
    /// <summary>
    /// OnPayResult adds each paid charge's Times to this value. For example, 2 stored plus 3 gives
    /// 5.
    /// </summary>
    [HideInInspector]
    public int times
    {
        get
        {
            return PlayerUtils.GetInt("LuckyWheelTimes");
        }
        set
        {
            PlayerUtils.Save("LuckyWheelTimes", value);
        }
    }

    [HideInInspector]
    public string LuckyStartTime
    {
        get
        {
            return PlayerUtils.GetString("LuckyStartTime");
        }
        set
        {
            PlayerUtils.Save("LuckyStartTime", value);
        }
    }
    [HideInInspector]
    public string LuckyEndTime
    {
        get
        {
            return PlayerUtils.GetString("LuckyEndTime");
        }
        set
        {
            PlayerUtils.Save("LuckyEndTime", value);
        }
    }
    [HideInInspector]
    public string ActivityLabelText;
    [HideInInspector]
    public int ActivityID
    {
        get
        {
            return PlayerUtils.GetInt("ActivityID");
        }
        set
        {
            PlayerUtils.Save("ActivityID", value);
        }
    }
    [HideInInspector]
    public List<ChargeMissionConfig> ChargeMissionConfigList = new List<ChargeMissionConfig>();
    [HideInInspector]
    public List<ChargeConditionConfig> ChargeConditionConfigList = new List<ChargeConditionConfig>();
    void Awake()
    {
        instance = this;
        // Configs load before the payment subscription, so OnPayResult always finds
        // ChargeIdAddTimesConfigDict built. PaymentManager.instance must already exist at this
        // point.
        LoadDefaultConfigXml();
        LoadChargeConfigXml();
        PaymentManager.instance.onPayResult += OnPayResult;
        // Created up front so File.WriteAllBytes in DownLoadLuckyImages has a directory to write
        // into.
        ActivityImageCachePath = Application.persistentDataPath + "/ImageCache/";
        if (!Directory.Exists(ActivityImageCachePath))
        {
            Directory.CreateDirectory(ActivityImageCachePath);
        }
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        // Removes the handler so the payment event no longer calls into a destroyed manager.
        PaymentManager.instance.onPayResult -= OnPayResult;
    }

    private void LoadDefaultConfigXml()
    {
        // FileUtil gets OnCfgUpdateResult, which calls back here when this config updates. If the
        // list comes back null, the previous dictionary is kept.
        FileUtil.loadConfig<List<ChannelActivityConfig>>("ChannelActivityDefaultConfigList", ref ChannelActivityDefaultConfigList, OnCfgUpdateResult);
        if (ChannelActivityDefaultConfigList == null)
        {
            Debug.Log("加载DefalutConfigError!");
            return;
        }
        // Rebuilt from scratch on each load. A duplicate sequenceId makes Add throw.
        ChannelActivityDefaultConfigDict = new Dictionary<int, ChannelActivityConfig>();
        foreach (ChannelActivityConfig config in ChannelActivityDefaultConfigList)
        {
            ChannelActivityDefaultConfigDict.Add(config.sequenceId, config);
        }
    }

    // The charges the activity counts (each adds its spins of the lucky wheel) and its charge
    // missions, whose labels are the activity's text.
    private void LoadChargeConfigXml()
    {
        List<ChargeIdAddTimesConfig> addTimesList = new List<ChargeIdAddTimesConfig>();
        FileUtil.loadConfig<List<ChargeIdAddTimesConfig>>("ChargeIdAddTimesConfigList", ref addTimesList, OnCfgUpdateResult);
        // Keyed by chargeId, so a duplicate chargeId makes Add throw.
        ChargeIdAddTimesConfigDict = new Dictionary<int, ChargeIdAddTimesConfig>();
        foreach (ChargeIdAddTimesConfig config in addTimesList)
        {
            ChargeIdAddTimesConfigDict.Add(config.chargeId, config);
        }
        FileUtil.loadConfig<List<ChargeMissionConfig>>("ChargeMissionConfigList", ref ChargeMissionConfigList, OnCfgUpdateResult);
        // Puts one label per line, so labels "A" and "B" give "A\nB". An empty list gives an empty
        // string.
        ActivityLabelText = string.Join("\n", ChargeMissionConfigList.ConvertAll(mission => mission.chargeLabel).ToArray());
    }

    private void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        ChargeIdAddTimesConfig config;
        // Only a successful payment whose chargeId is in the table counts. Any other result leaves
        // times unchanged.
        if (resultCode == PaymentResultCode.PAYMENT_SUCCESS && ChargeIdAddTimesConfigDict.TryGetValue(chargeId, out config))
        {
            times = times + config.Times;
        }
    }

    private void OnCfgUpdateResult(string cfgName)
    {
        // Routes the notification by config name. Names not listed here are ignored.
        if (cfgName == "ChannelActivityDefaultConfigList")
        {
            LoadDefaultConfigXml();
        }
        else if (cfgName == "ChargeIdAddTimesConfigList" || cfgName == "ChargeMissionConfigList")
        {
            LoadChargeConfigXml();
        }
    }

    /// <summary>
    /// Editor context-menu helper that writes a file holding a single default record.
    /// </summary>
    [ContextMenu("CreateChannelActivityDefaultXml")]
    public void CreateChannelActivityDefaultXml()
    {
        List<ChannelActivityConfig> ChannelActivityDefaultConfigList = new List<ChannelActivityConfig>();
        ChannelActivityConfig config = new ChannelActivityConfig();
        ChannelActivityDefaultConfigList.Add(config);
        FileUtil.writeConfigToFile<List<ChannelActivityConfig>>("ChannelActivityDefaultConfigList", ChannelActivityDefaultConfigList);
    }

    [ContextMenu("CreateLuckyWheelConfigXml")]
    public void CreateLuckyWheelConfigXml()
    {
        List<LuckyWheelConfig> LuckyWheelConfigList = new List<LuckyWheelConfig>();
        LuckyWheelConfig config = new LuckyWheelConfig();
        LuckyWheelConfigList.Add(config);
        FileUtil.writeConfigToFile<List<LuckyWheelConfig>>("LuckyWheelConfigList", LuckyWheelConfigList);
    }

    public void GetLuckyImages(Dictionary<int, LuckyWheelConfig> ConfigDict)
    {
        LuckyWheelConfigDict = ConfigDict;
        // Stopping by name ends a previous run started by name, so only one pass fills
        // DownLoadedLuckyImageDict at a time.
        StopCoroutine("DownLoadLuckyImages");
        StartCoroutine("DownLoadLuckyImages");
    }

    IEnumerator DownLoadLuckyImages()
    {
        // A fresh dictionary each pass drops the results of any earlier pass.
        DownLoadedLuckyImageDict = new Dictionary<int, Texture2D>();
        // Indexing by i requires the dictionary keys to be 0 through Count-1.
        for (int i = 0; i < LuckyWheelConfigDict.Count; i++)
        {
            // The last URL segment names the cache file, so two URLs ending in the same name share
            // one file.
            var url = GetFileNameFromUrl(LuckyWheelConfigDict[i].ImgUrl);

            if (LuckyWheelConfigDict[i].isInGame == 0)
            {
                WWW www = null;
                if (File.Exists(ActivityImageCachePath + url))
                {
                    string localPath = "file:///" + ActivityImageCachePath + url;
                    www = new WWW(localPath);
                    yield return www;
                }
                else
                {
                    // Makes up to three attempts one second apart, disposing each failed request.
                    // After three failures tries reaches 3 and the loop stops.
                    int tries = 0;
                    do
                    {
                        if (www != null)
                        {
                            www.Dispose();
                            yield return new WaitForSeconds(1f);
                        }
                        www = new WWW(LuckyWheelConfigDict[i].ImgUrl);
                        yield return www;
                    }
                    while (!string.IsNullOrEmpty(www.error) && ++tries < 3);
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // The texture is re-encoded as PNG before caching, whatever format was
                        // downloaded.
                        var bytes = www.texture.EncodeToPNG();
                        File.WriteAllBytes(ActivityImageCachePath + url, bytes);
                    }
                }
                // A failed load stores null, so the slot still has an entry.
                DownLoadedLuckyImageDict.Add(i, string.IsNullOrEmpty(www.error) ? www.texture : null);
                www.Dispose();
            }
        }

        // With no open main panel, the results stay in DownLoadedLuckyImageDict unannounced.
        if (UIChannelActivityMainPanel.instance == null)
        {
            yield break;
        }
        UIChannelActivityMainPanel.instance.DoDownloadAllResourcesSuccess();
    }

    /// <summary>
    /// Returns the text after the last '/', so "a/b/c.png" gives "c.png". Split yields at least one
    /// element, so a string without '/' comes back whole and a trailing '/' gives an empty string.
    /// </summary>
    public string GetFileNameFromUrl(string url)
    {
        string name = null;
        string[] names = url.Split('/');
        if (names.Length > 0)
        {
            name = names[names.Length - 1];
        }

        return name;
    }
}

public class ChannelActivityConfig
{
    public int sequenceId;
    public int ActivityType = 1;
    public string ImgUrl = "";
    public int isOpen = 0;
    public string moreUrl = "";

    public ChannelActivityConfig()
    {

    }
}

public class LuckyWheelConfig
{
    public int sequenceId;
    /// <summary>
    /// ItemId and Nums are stored through PlayerUtils under keys built from sequenceId, so records
    /// with the same sequenceId share these values.
    /// </summary>
    public int ItemId
    {
        get
        {
            return PlayerUtils.GetInt("LuckyWheelConfig_" + sequenceId + "_ItemId");
        }
        set
        {
            PlayerUtils.Save("LuckyWheelConfig_" + sequenceId + "_ItemId", value);
        }
    }
    public int Nums
    {
        get
        {
            return PlayerUtils.GetInt("LuckyWheelConfig_" + sequenceId + "_Nums");
        }
        set
        {
            PlayerUtils.Save("LuckyWheelConfig_" + sequenceId + "_Nums", value);
        }
    }
    public int isInGame = 1;
    public string ImgUrl = "";
    public string name = "";

    public LuckyWheelConfig()
    {

    }
}

public class ChargeIdAddTimesConfig
{
    public int chargeId;
    /// <summary>
    /// Stored per chargeId through PlayerUtils, and read by OnPayResult when adding spins.
    /// </summary>
    public int Times
    {
        get
        {
            return PlayerUtils.GetInt("LuckyWheelConfig_ChargeIdAddTimes_" + chargeId + "_Times");
        }
        set
        {
            PlayerUtils.Save("LuckyWheelConfig_ChargeIdAddTimes_" + chargeId + "_Times", value);
        }
    }
}

public class ChargeMissionConfig
{
    public int id;
    public bool singleCharge = false;
    public int chargeTimes;
    public string chargeLabel;
    /// <summary>
    /// Stored per mission id through PlayerUtils rather than in the record itself.
    /// </summary>
    public string chargeData
    {
        get
        {
            return PlayerUtils.GetString("LuckyWheelChargeData_" + id);
        }
        set
        {
            PlayerUtils.Save("LuckyWheelChargeData_" + id, value);
        }
    }
}

public class ChargeConditionConfig
{
    public int id;
    public string conditiontext;
    public int complete = 0;
}
