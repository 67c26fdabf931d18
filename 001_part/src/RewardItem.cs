using UnityEngine;
using System;

/// <summary>
/// 任务奖励
/// </summary>
[Serializable]
public class RewardItem
{
    [SerializeField]
    public string id;           //物品ID  
    [SerializeField]
    public int amount;              //数量
}
