/*
 * Keeps player settings in PlayerPrefs, storing each value as MD5Code-encoded text under a key
 * made by encoding the caller's key joined with a device identifier. The static constructor
 * resolves that identifier before any read or write, from a saved value, a one-time search or
 * SystemInfo.deviceUniqueIdentifier. Because every key includes the identifier, changing it
 * through SetFlatform hides entries saved under the previous one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;

/// <summary>
/// 玩家 持久化存储类 
/// </summary>
public class PlayerUtils {
    /// <summary>
    /// Suffix mixed into every storage key; set in the static constructor and replaced by
    /// SetFlatform.
    /// </summary>
    private static string imei = null;
    private static string oriImei = "";//设备唯一标识码
    private static string platfrom = "";//平台

    /// <summary>
    /// 类初始化
    /// </summary>
    static PlayerUtils() {
        Debug.LogError("SystemInfo.deviceUniqueIdentifier:" + SystemInfo.deviceUniqueIdentifier);
        // Runs before any member is used, so GetKey sees a resolved identifier.
        TryGetPreIMEI();
    }

    private static void TryGetPreIMEI() {
        long current = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        imei = PlayerPrefs.GetString("imei", "");
        bool preImeiEmpty = string.IsNullOrEmpty(imei);
        // The flag is written before the search, so the search runs at most once per install, even
        // if it throws.
        bool hasSearched = PlayerPrefs.GetInt("hasSearched", 0) == 1;
        if(!hasSearched) {
            PlayerPrefs.SetInt("hasSearched", 1);
            try {
                string preData = "";
                Debug.Log("preData=" + preData);
                if(!string.IsNullOrEmpty(preData)) {
                    Dictionary<string, object> preMap = Json.Deserialize(preData) as Dictionary<string, object>;
                    foreach(string key in preMap.Keys) {
                        if(string.IsNullOrEmpty(key)) {
                            continue;
                        }
                        // Both prefixes are six characters long, so Substring(6) keeps what
                        // follows: "_l_s_kABC" gives "ABC".
                        if(key.StartsWith("_l_s_k") || key.StartsWith("_l_s_l")) {
                            imei = key.Substring(6);
                            break;
                        }
                    }
                }
            }
            catch(Exception) {

            }
        }
        // Falls back to the system device id when neither the saved value nor the search gave one.
        if(string.IsNullOrEmpty(imei)) {
            imei = SystemInfo.deviceUniqueIdentifier;
        }
        // Only a first run saves the identifier, so later launches reuse it and keep finding the
        // same keys.
        if(preImeiEmpty) {
            PlayerPrefs.SetString("imei", imei);
            PlayerPrefs.Save();
        }
        long curr = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        Debug.LogError("use : " + (curr - current) + " ms");
    }

    public static void SetFlatform(string plat) {
        platfrom = plat;
        // Keys depend on imei, so values saved before this call are no longer found.
        imei = oriImei + plat;
    }

    #region 从持久化缓存中获取数据
    /// <summary>
    /// 向硬盘存储中保存字符串
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void Save(string key, string value) {
        PlayerPrefs.SetString(GetKey(key), MD5Code.Encode(value));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 硬盤存儲中獲取字符串
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetString(string key,string defaultValue = "") {
        // A missing key yields the encoded default, which Decode turns back into defaultValue.
        return MD5Code.Decode(PlayerPrefs.GetString(GetKey(key), MD5Code.Encode(defaultValue)));
    }

    /// <summary>
    /// 向硬盤存儲中保存整數
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void Save(string key, int value) {
        // Numbers are stored as encoded text; GetInt and GetFloat parse them back.
        PlayerPrefs.SetString(GetKey(key), MD5Code.Encode(value.ToString()));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 從硬盤存儲中取得整數
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static int GetInt(string key,int defaultValue = 0) {
        int ret = defaultValue;
        if(!int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(GetKey(key), MD5Code.Encode(defaultValue.ToString()))), out ret)) {
            ret = defaultValue;
        }
        return ret;
    }

    public static void Save(string key, float value) {
        PlayerPrefs.SetString(GetKey(key), MD5Code.Encode(value.ToString()));
        PlayerPrefs.Save();
    }

    public static float GetFloat(string key,float defaultValue) {
        float ret = defaultValue;
        if(!float.TryParse(MD5Code.Decode(PlayerPrefs.GetString(GetKey(key), MD5Code.Encode(defaultValue.ToString()))), out ret)) {
            ret = defaultValue;
        }
        return ret;
    }

    /// <summary>
    /// 判断是否包含该缓存键对应的数据
    /// </summary>
    /// <param name="key">缓存键</param>
    public static bool HasKey(string key) {
        return PlayerPrefs.HasKey(GetKey(key));
    }

    /// <summary>
    /// 取得加密的 key
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private static string GetKey(string key) {
        return MD5Code.Encode(key + imei);
    }
    #endregion
}
