using UnityEngine;
using System;

/// <summary>
/// 角色信息
/// </summary>
[Serializable]
public class CharacterItem
{
    [SerializeField]
    public string id;           //物品ID  
    [SerializeField]
    public string name;         //物品名称
    [SerializeField]
    public int price;         //价格
}
