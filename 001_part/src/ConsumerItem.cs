/*
 * Describes a consumable item and keeps its owned count in PlayerPrefs under the key id +
 * "_amount", with both key and value passed through MD5Code.Encode on write and the stored value
 * through Decode on read.
 */
using UnityEngine;
using System;

/// <summary>
/// 消耗品信息
/// </summary>
[Serializable]
public class ConsumerItem
{
    [SerializeField]
    public string id;           //物品ID  
    [SerializeField]
    public string name;         //物品名称
    [SerializeField]
    public string description;  //物品介绍
    [SerializeField]
    public int quantity = 1;    //使用功效数量

    [SerializeField]
    public int price;           //价格

    // ItemId + _amount,表示物品数量
    public int Amount
    {
        set
        {
            // The setter overwrites the count, while AddAmountById adds to it.
            PlayerPrefs.SetString(MD5Code.Encode(this.id + "_amount"), MD5Code.Encode(value + ""));
        }
        get
        {
            // A missing key falls back to the encoded "0", so an item never saved reads as 0.
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(this.id + "_amount"), MD5Code.Encode("0"))));
        }
    }

    /// <summary>
    /// 加或者减物品数量
    /// </summary>
    public static void AddAmountById(string _id,int _amount)
    {
        // Reads the current count and writes back the sum, so a negative _amount subtracts: a
        // stored 4 plus -1 leaves 3, and no lower bound is applied.
        PlayerPrefs.SetString(MD5Code.Encode(_id + "_amount"), MD5Code.Encode((_amount + GetAmountById(_id)) + ""));
    }

    /// <summary>
    /// 根据ID获取物品数量
    /// </summary>
    /// <returns></returns>
    public static int GetAmountById(string _id) { 
        return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(_id + "_amount"), MD5Code.Encode("0"))));
    }
}
