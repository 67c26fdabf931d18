using UnityEngine;
using System;

/// <summary>
/// 通用物品信息
/// </summary>
[Serializable]
public class GeneralItem
{
    [SerializeField]
    public string id;           //物品ID  
    [SerializeField]
    public string name;         //物品名称
    [SerializeField]
    public string description;  //物品介绍
}
