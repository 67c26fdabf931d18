/*
 * Holds one weapon's configuration row as serializable fields and turns it into a WeaponProperty
 * through Parse. Parse copies most fields unchanged and splits the comma-separated level id string
 * into an integer list.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class WeaponInfoTmp
{
    public int weaponId ;
    public string weaponName ;
    public string spriteName ;
    public string prefabName ;
    public int maxLevel;
    public string spriteNameAtDisable ;
    public string weaponShortDesc ;

    /// <summary>
    /// 36:每一级武器所用的LevelProperty配置表id
    /// </summary>
    public string levelInfoIds;

    /// <summary>
    /// 37:当前武器升下一级 后的 武器id（下一级不在该武器界面直接显示 需要 点升一级按钮才能看到）
    /// </summary>
    public int nextLevelWeaponId;

    public int oneKeyUpgradeConfigId;

    /// <summary>
    /// 38:一键升级按该ID去配置表中取配置
    /// </summary>
    public int callPayConfigId;

    public string showText1;
    public string showText2;
    /// <summary>
    /// 型主动技能的ID
    /// </summary>
    public int skillId;

    public string levelSpriteName ;

    public WeaponProperty Parse()
    {
        WeaponProperty tmp = new WeaponProperty();
        tmp.weaponId = weaponId;
        tmp.weaponName = weaponName;
        tmp.spriteName = spriteName;
        tmp.prefabName = prefabName;
        tmp.maxLevel = maxLevel;
        tmp.spriteNameAtDisable = spriteNameAtDisable;
        tmp.weaponShortDesc = weaponShortDesc;
        tmp.showText1 = showText1;
        tmp.showText2 = showText2;
        tmp.levelInfosIds = new List<int>();
        tmp.levelSpriteName = levelSpriteName;

        // A null levelInfoIds throws here. For "3,5,8" the loop adds 3, 5 and 8 in that order.
        string[] ids = levelInfoIds.Split(',');
        int len = ids.Length;
        int converted = -1;

        for(int i=0; i<len; ++i)
        {
            // A failed parse sets converted to 0, so a bad entry reaches the error branch instead
            // of reusing the previous id.
            int.TryParse(ids[i], out converted);
            // Only positive ids are kept. Zero, negative or unparseable entries are logged and
            // skipped, so the list can be shorter than the number of entries.
            if(converted > 0)
            {
                tmp.levelInfosIds.Add(converted);
            }
            else
            {
                Debug.LogError("parse weapon property config error for weapon_id == "+ weaponId);
            }
        }
        tmp.nextLevelWeaponId = nextLevelWeaponId;
        tmp.oneKeyUpgradeConfigId = oneKeyUpgradeConfigId;
        tmp.callPayConfigId = callPayConfigId;
        tmp.skillId = skillId;
        return tmp;
    }
    
}
