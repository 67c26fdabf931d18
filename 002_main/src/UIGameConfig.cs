using UnityEngine;

/// <summary>
/// 需要手动配置的内容
/// </summary>
public class UIGameConfig
{
    //限时商品配置ID
    public static int Role_Gift_Charge_ID = 13;
    public static int Pet_Gift_Charge_ID = 22;
    //角色个数
    public const int roleCout = 5;
}
