using UnityEngine;

/// <summary>
/// 宠物信息实例化类
/// </summary>
[System.Serializable]
public class UIPrefabInfoShow
{
    public PveUIPrefabType type;
    public UISprite background;
    public UISprite icon;
    public UISprite empty;
    public UILabel name;

    /// <summary>
    /// 宠物ID
    /// </summary>
    public int Id;

    /// <summary>
    /// 战力
    /// </summary>
    public int fight;

    /// <summary>
    /// 选中当前按键的状态
    /// </summary>
    public PveUISelectState curState;
}
