/*
 * Describes a treasure whose unlock flag lives in PlayerPrefs under id + "_unlocked", with a
 * shared count of unlocked treasures under "current_treasure", all stored through MD5Code.
 */
using UnityEngine;
using System;

/// <summary>
/// 宝物信息
/// </summary>
[Serializable]
public class TreasureItem
{
    [SerializeField]
    public string id;           //物品ID  
    [SerializeField]
    public string name;         //物品名称
    [SerializeField]
    public string description;  //物品介绍
    [SerializeField]
    public string imageName;    //打开宝物界面的图片

    /// <summary>
    /// 读取到的解锁状态
    /// </summary>
    public int Unlocked
    {
        get
        {
            // Read-only here; unlocking goes through SetUnlockById, and a never-saved id reads as
            // 0.
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(id + "_unlocked"), MD5Code.Encode("0"))));
        }
    }

    /// <summary>
    /// 根据ID来升级，同时记录已获得宝物数量
    /// </summary>
    /// <param name="_id"></param>
    public static void SetUnlockById(string _id)
    {
        // The count grows only on the first unlock of an id, so repeated calls do not raise
        // CurTreasure again.
        if (1 != int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(_id + "_unlocked"), MD5Code.Encode("0")))))
        {
            PlayerPrefs.SetString(MD5Code.Encode(_id + "_unlocked"), MD5Code.Encode("1"));
            TreasureItem.CurTreasure = TreasureItem.CurTreasure + 1;
        } 
    }

    /// <summary>
    /// 当前已经获得的宝物数量
    /// </summary>
    public static int CurTreasure
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("current_treasure"), MD5Code.Encode("0"))));
        }

        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("current_treasure"), MD5Code.Encode(value + ""));
        }
    }
}
