/*
 * Describes an upgradable item whose level is kept in PlayerPrefs under id + "_level", plus static
 * tables of per-level effects and two shared counters of how many times items reached level 1 and
 * level 5.
 */
using UnityEngine;
using System;

/// <summary>
/// 奖励升级信息
/// </summary>
[Serializable]
public class UpgradeItem
{
    public static int[] levelCost = { 500, 750, 1500, 3000, 5000 };
    /// <summary>
    /// These tables have six entries, one per level 0 to 5, so level 0 gives no bonus; levelCost
    /// has five.
    /// </summary>
    public static int[] magnetLastTime = { 0, 1, 3, 6, 10, 15 };
    public static int[] invincibleLastTime = { 0, 1, 2, 3, 4, 6 };

    public static int[] luckyIncrease = { 0, 1, 3, 6, 10, 15 };
    public static int[] vitalIncrease = { 0, 1, 2, 3, 4, 5 };

    [SerializeField]
    public string id;           //物品ID  
    [SerializeField]
    public string name;         //物品名称
    [SerializeField]
    public string description;         //物品介绍

    // Id + _level,表示物品物品当前级别
    public int Level
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(id + "_level"), MD5Code.Encode("0"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode(id + "_level"), MD5Code.Encode(value + ""));
            // Each write of 5 or 1 bumps the matching counter, so raising an item from 0 to 1 adds
            // one to CurLevel1, and writing the same level twice counts twice.
            if (value == 5)
            {
                CurLevel5 = CurLevel5 + 1;
            }
            if (value == 1)
            {
                CurLevel1 = CurLevel1 + 1;
            }
        }
    }

    /// <summary>
    /// 根据ID获取物品当前级别
    /// </summary>
    /// <returns></returns>
    public static int GetLevelById(string _id)
    {
        // Same key and default as Level, for callers that hold only an id.
        return  int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(_id + "_level"), MD5Code.Encode("0"))));
    }

    /// <summary>
    /// 当前物品为 5级的数量
    /// </summary>
    public static int CurLevel5
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("current_level5"), MD5Code.Encode("0"))));
        }

        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("current_level5"), MD5Code.Encode(value + ""));
        }
    }

    /// <summary>
    /// 当前物品为 1级的数量
    /// </summary>
    public static int CurLevel1
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("current_level1"), MD5Code.Encode("0"))));
        }

        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("current_level1"), MD5Code.Encode(value + ""));
        }
    }
}
