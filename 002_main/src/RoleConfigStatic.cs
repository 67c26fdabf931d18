using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The roles (items ItemID.ROLE1 = 100, 101 ...): their shown records (config "RoleShownConfig")
/// and their level records (config "RoleLevelConfig", levels 0 to 10 per role, level 0 being the
/// locked role), and the state of each role's weapon chain (startWeaponId, then each weapon's
/// nextLevelWeaponId) read from the owned items.
/// </summary>
public static class RoleConfig {
    private static string Role_Shown_Config_Name = "RoleShownConfig";
    private static string Role_Level_Config_Name = "RoleLevelConfig";
    private static string Role_Gift_Key = "RoleGiftHasBought";

    private static List<RoleShownConfig> roleShownList = new List<RoleShownConfig>();
    private static Dictionary<int, RoleShownConfig> roleShownMap = new Dictionary<int, RoleShownConfig>();
    private static Dictionary<int, Dictionary<int, RoleLevelProperty>> roleLevelMap = new Dictionary<int, Dictionary<int, RoleLevelProperty>>();

    public static void Initialize() {
        loadFileData_RoleShownConfig();
        loadFileData_RoleLevelProperty();
    }

    public static void loadFileData_RoleShownConfig() {
        List<RoleShownConfig> ret = new List<RoleShownConfig>();
        FileUtil.loadConfig<List<RoleShownConfig>>(Role_Shown_Config_Name, ref ret, OnCfgUpdateResult, false);
        if (ret != null && ret.Count > 0) {
            for (int i = 0; i < ret.Count; i++) {
                RoleShownConfig item = ret[i];
                if (item != null && !roleShownMap.ContainsKey(item.roleId)) {
                    roleShownMap.Add(item.roleId, item);
                    roleShownList.Add(item);
                }
            }
        } else {
            Debug.LogError("role shown config error");
        }
    }

    public static void loadFileData_RoleLevelProperty() {
        List<RoleLevelProperty> ret = new List<RoleLevelProperty>();
        FileUtil.loadConfig<List<RoleLevelProperty>>(Role_Level_Config_Name, ref ret, OnCfgUpdateResult, false);
        if (ret != null && ret.Count > 0) {
            for (int i = 0; i < ret.Count; i++) {
                RoleLevelProperty item = ret[i];
                if (item == null) continue;
                if (!roleLevelMap.ContainsKey(item.itemId)) {
                    roleLevelMap.Add(item.itemId, new Dictionary<int, RoleLevelProperty>());
                }
                roleLevelMap[item.itemId][item.level] = item;
            }
        } else {
            Debug.LogError("load role level config error");
        }
    }

    private static void OnCfgUpdateResult(string cfgName) {
        if (cfgName == Role_Shown_Config_Name) {
            roleShownMap.Clear();
            roleShownList.Clear();
            loadFileData_RoleShownConfig();
        } else if (cfgName == Role_Level_Config_Name) {
            roleLevelMap.Clear();
            loadFileData_RoleLevelProperty();
        }
    }

    public static int RoleCount {
        get {
            return roleShownList.Count;
        }
    }

    public static RoleShownConfig getRoleShownConfig(int roleId) {
        if (roleShownMap.ContainsKey(roleId)) {
            return roleShownMap[roleId];
        }
        return null;
    }

    public static RoleShownConfig getRoleShownConfig(ItemID roleId) {
        return getRoleShownConfig((int)roleId);
    }

    /// <summary>
    /// The level record of the role at level (a negative level: the role's current level);
    /// null when the config has no such level (past the last one).
    /// </summary>
    public static RoleLevelProperty getRoleLevelInfo(int roleId, int level = -1) {
        if (level < 0) {
            level = ItemManager.instance.GetItem(roleId).Level;
        }
        if (roleLevelMap.ContainsKey(roleId) && roleLevelMap[roleId].ContainsKey(level)) {
            return roleLevelMap[roleId][level];
        }
        return null;
    }

    public static RoleLevelProperty getRoleLevelInfo(ItemID roleId, int level = -1) {
        return getRoleLevelInfo((int)roleId, level);
    }

    /// <summary>
    /// The weapon at place index (0 = the start weapon) of the role's weapon chain, -1 past its end.
    /// </summary>
    public static int getRoleWeaponIdByIndex(int roleId, int index) {
        RoleShownConfig vo = getRoleShownConfig(roleId);
        if (vo == null || index < 0) {
            return -1;
        }
        WeaponProperty wVo = WeaponConfig.getWeaponVO(vo.startWeaponId);
        for (int i = 0; i < index && wVo != null; i++) {
            wVo = WeaponConfig.getWeaponVO(wVo.nextLevelWeaponId);
        }
        return wVo != null ? wVo.weaponId : -1;
    }

    /// <summary>
    /// How many weapons of its chain the role owns (0 = none, 1 = the start weapon ...).
    /// </summary>
    public static int getRoleWeaponIndex(int roleId) {
        RoleShownConfig vo = getRoleShownConfig(roleId);
        if (vo == null) {
            return 0;
        }
        int index = 0;
        WeaponProperty wVo = WeaponConfig.getWeaponVO(vo.startWeaponId);
        while (wVo != null && wVo.Have()) {
            index++;
            wVo = WeaponConfig.getWeaponVO(wVo.nextLevelWeaponId);
        }
        return index;
    }

    /// <summary>
    /// The role's current weapon: the last one it owns along its chain, or the start weapon when it
    /// owns none.
    /// </summary>
    public static WeaponID getRoleWeaponId(int roleId) {
        RoleShownConfig vo = getRoleShownConfig(roleId);
        if (vo == null) {
            return WeaponID.None;
        }
        int index = getRoleWeaponIndex(roleId);
        if (index <= 0) {
            return (WeaponID)vo.startWeaponId;
        }
        return (WeaponID)getRoleWeaponIdByIndex(roleId, index - 1);
    }

    public static WeaponID getRoleWeaponId(ItemID roleId) {
        return getRoleWeaponId((int)roleId);
    }

    public static WeaponStatus getRoleWeaponStatus(int roleId) {
        if (getRoleWeaponIndex(roleId) <= 0) {
            return WeaponStatus.None;
        }
        WeaponProperty wVo = WeaponConfig.getWeaponVO((int)getRoleWeaponId(roleId));
        bool hasNext = wVo.nextLevelWeaponId > 0 && WeaponConfig.getWeaponVO(wVo.nextLevelWeaponId) != null;
        if (wVo.isMaxLevel()) {
            return hasNext ? WeaponStatus.Max_Have_Next : WeaponStatus.Max;
        }
        return hasNext ? WeaponStatus.Have_Next : WeaponStatus.Have_No_Next;
    }

    public static bool IsRoleHasWeapon(int roleId) {
        return getRoleWeaponIndex(roleId) > 0;
    }

    public static bool hasOwnedAllRole() {
        for (int i = 0; i < RoleCount; i++) {
            if (ItemManager.instance.GetItem(roleShownList[i].roleId).Count <= 0) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Whether the all-roles gift ("rolegift") was bought: the saved flag RoleGiftHasBought (1),
    /// in PlayerPrefs through MD5Code.
    /// </summary>
    public static bool hasBoughtRoleGift() {
        return MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(Role_Gift_Key), "")) == "1";
    }

    /// <summary>
    /// The wing type (WingType) the role at place index (0 = ItemID.ROLE1) wakes up with.
    /// </summary>
    public static int getWakeupID(int index) {
        if (index < 0 || index >= RoleCount) {
            return 0;
        }
        return roleShownList[index].wakeupId;
    }

    /// <summary>
    /// Editor tool: writes the default role level config (levels 0 to 10 of each role).
    /// </summary>
    public static void initRoleLevelConfig(bool flag) {
        List<RoleLevelProperty> levels = new List<RoleLevelProperty>();
        int[] unlockPayConfigIds = { 30, 31, 32, 33, 34, 35 };
        for (int i = 0; i < unlockPayConfigIds.Length; i++) {
            for (int j = 0; j <= 10; j++) {
                RoleLevelProperty lVo = new RoleLevelProperty();
                lVo.itemId = 100 + i;
                lVo.level = j;
                lVo.attackLevel = Math.Min(j, 5);
                lVo.defenseLevel = Math.Min(j, 5);
                lVo.lifeLevel = 3 + Math.Min(j, 5) / 2;
                lVo.attack = 100 + 20 * i + 20 * j;
                lVo.defense = 50 + 10 * i + 10 * j;
                lVo.life = 3 + Math.Min(j, 5) / 2;
                lVo.mpValue = 100;
                lVo.coinAddRate = j > 5 ? j - 5 : 0;
                lVo.scoreAddRate = j > 5 ? j - 5 : 0;
                lVo.payConfigId = j <= 1 ? unlockPayConfigIds[i] : (j <= 5 ? 40 : 41);
                lVo.skillLevel = j > 5 ? j - 5 : 0;
                lVo.skillRate = j > 5 ? 100 * (j - 5) : 0;
                lVo.powerLevel = j > 5 ? j - 5 : 0;
                lVo.additionLevel = j > 5 ? j - 5 : 0;
                lVo.TouchAttack = 10 + 2 * j;
                levels.Add(lVo);
            }
        }
        FileUtil.writeConfigToFile<List<RoleLevelProperty>>(Role_Level_Config_Name, levels, flag);
    }
}

/// <summary>
/// How a role is shown and sold: its item id, its pet, its weapon chain's start, its sprites
/// and texts, and the pay configs of its one-key upgrade, wing-up and wake-up.
/// </summary>
public class RoleShownConfig {
    public int roleId;
    public int petId;
    public int startWeaponId;
    public int minLevel;
    public string prefabName;
    public string logoName;
    public string logoNameAtDisable;
    public string middleLogoName;
    public string largeLogoName;
    public string m_Flag;
    public string shortDesc;
    public int oneKeyPayConfigId;
    public int wingUpPayConfigId;
    public int wakeUpPayConfigId;
    public int wakeupId;
    public string wakeupDesc;
    public string wakeupPower;
    public string wakeupScore;

    /// <summary>
    /// The attack of the role at its current level, 0 when it is not owned.
    /// </summary>
    public float GetAttack() {
        Item item = ItemManager.instance.GetItem(roleId);
        if (item.Count <= 0) {
            return 0;
        }
        RoleLevelProperty vo = RoleConfig.getRoleLevelInfo(roleId, item.Level);
        return vo != null ? vo.attack : 0;
    }

    /// <summary>
    /// The attack of the role's wing (its level's skillRate; 0 before it wakes up or when not owned).
    /// </summary>
    public float GetWingAttack() {
        Item item = ItemManager.instance.GetItem(roleId);
        if (item.Count <= 0) {
            return 0;
        }
        RoleLevelProperty vo = RoleConfig.getRoleLevelInfo(roleId, item.Level);
        return vo != null ? vo.skillRate : 0;
    }
}
