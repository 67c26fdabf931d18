using UnityEngine;
using System;

/// <summary>
/// 宝箱中物品信息
/// </summary>
[Serializable]
public class ChestItem
{
    [SerializeField]
    public string id;           //物品ID  
    [SerializeField]
    public int probability;     //概率
    [SerializeField]
    public int amount;          //数量
}
