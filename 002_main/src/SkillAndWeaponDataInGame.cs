/*
 * Groups image and usage-hint objects for two skills and two weapons shown in game.
 */
using UnityEngine;

/// <summary>
/// 游戏里的技能和神器信息
/// </summary>
public class SkillAndWeaponDataInGame
{
    public GameObject skillImg1;//技能1图片
    public GameObject skillImg2;//技能2图片
    public GameObject weaponImg1;//神器1图片
    public GameObject weaponImg2;//神器2图片
    public GameObject skillUse1;//技能1使用介绍
    public GameObject skillUse2;//技能2使用介绍
    /// <summary>
    /// Starts every reference as null until callers assign them.
    /// </summary>
    public SkillAndWeaponDataInGame()
    {
        skillImg1 = null;
        skillImg2 = null;
        weaponImg1 = null;
        weaponImg2 = null;
        skillUse1 = null;
        skillUse2 = null;
    }
}
