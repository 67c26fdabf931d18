/*
 * Keeps PVE boss configs from "pveBossCfg" in a dictionary keyed by challengeTime and reloads them
 * when FileUtil reports that config as updated. It picks the config that fits a given fighter
 * count, sums team power from two roles, their weapon chains and pets, and keeps a per-day fight
 * counter through PlayerUtils. Initialize must run before GetPVEBossConfig can find any entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PVEFigterManager
{
#region 配置相关
    private static Dictionary<int, PVEBossConfig> bossConfigs = new Dictionary<int, PVEBossConfig>();
    private const string PVEBOSS_CONFIG_NAME = "pveBossCfg";
    public static void Initialize()
    {
        LoadBossConfig();
    }

    public static bool HasData()
    {
        return bossConfigs.Count > 0;
    }

    public static void CreateDefaultPVEConfig()
    {
        List<PVEBossConfig> config = new List<PVEBossConfig>();
        config.Add(new PVEBossConfig());
        config.Add(new PVEBossConfig());
        FileUtil.writeConfigToFile("tmpPVEBossCfg", config, false);
    }

    private static void LoadBossConfig()
    {
        List<PVEBossConfig> config = null;
        FileUtil.loadConfig<List<PVEBossConfig>>(PVEBOSS_CONFIG_NAME, ref config, OnConfigUpdated, false);
        // A missing or empty list leaves the previously loaded configs untouched.
        if (config == null || config.Count == 0)
        {
            Debug.Log("PVE-BOSS配置文件加载失败");
            return;
        }
        bossConfigs.Clear();
        PVEBossConfig cfg = null;
        for (int i = 0; i < config.Count; i++)
        {
            cfg = config[i];
            if (cfg == null)
                continue;

            cfg.Init();
            // If challengeTime values repeat, the later entry replaces the earlier one.
            bossConfigs[cfg.challengeTime] = cfg;
        }
    }

    static void OnConfigUpdated(string cfgName)
    {
        if (cfgName == PVEBOSS_CONFIG_NAME)
        {
            LoadBossConfig();
        }
    }
    #endregion

    #region 战斗力相关
    public static float CalcPVEFighter(int mainRoleId, int mainRolePetId, int helpRoleId, int helpRolePetId)
    {
        float fighter = 0f;
        // Ids of zero or less are skipped, so a solo team passes 0 for the helper and its pet.
        if (mainRoleId > 0)
        {
            RoleShownConfig roleCfg = RoleConfig.getRoleShownConfig(mainRoleId);
            if (roleCfg != null)
            {
                fighter += roleCfg.GetAttack();
                fighter += roleCfg.GetWingAttack();
                int weaponId = roleCfg.startWeaponId;
                // This walks the weapon upgrade chain from startWeaponId, adding every level's
                // attack until the next id is zero or less or has no config.
                while (weaponId > 0)
                {
                    WeaponProperty cfg = WeaponConfig.getWeaponVO(weaponId);
                    if (cfg != null)
                    {
                        fighter += cfg.GetAttack();
                        weaponId = cfg.nextLevelWeaponId;
                    }
                    else
                    {
                        weaponId = -1;
                    }
                }
            }
        }
        
        if (mainRolePetId > 0)
        {
            Pet pet = PetManager.SharedPetManager().getPet((ItemID)mainRolePetId);
            if (pet != null)
            {
                fighter += pet.GetAttack();
            }
        }

        if (helpRoleId > 0)
        {
            RoleShownConfig roleCfg = RoleConfig.getRoleShownConfig(helpRoleId);
            if (roleCfg != null)
            {
                fighter += roleCfg.GetAttack();
                fighter += roleCfg.GetWingAttack();
                int weaponId = roleCfg.startWeaponId;
                while (weaponId > 0)
                {
                    WeaponProperty cfg = WeaponConfig.getWeaponVO(weaponId);
                    if (cfg != null)
                    {
                        fighter += cfg.GetAttack();
                        weaponId = cfg.nextLevelWeaponId;
                    }
                    else
                    {
                        weaponId = -1;
                    }
                }
            }
        }

        if (helpRolePetId > 0)
        {
            Pet pet = PetManager.SharedPetManager().getPet((ItemID)helpRolePetId);
            if (pet != null)
            {
                fighter += pet.GetAttack();
            }
        }
        return fighter;
    }

    public static int FigherCount
    {
        // The key embeds today's short date in the current culture's format, so each day reads a
        // fresh key that starts at 0.
        get { return PlayerUtils.GetInt("pve_boss_fighter_count_" + DateTime.Now.ToString("d") + "_", 0); }
        set { PlayerUtils.Save("pve_boss_fighter_count_" + DateTime.Now.ToString("d") + "_", value); }
    }

    /// <summary>
    /// 通过战斗力取当前的PVE-BOSS数据
    /// </summary>
    public static PVEBossConfig GetPVEBossConfig(int fighterCount)
    {
        if (bossConfigs == null)
            return null;
        PVEBossConfig lastPVEConfig = null;
        // Keys are scanned in ascending order, and the config with the largest challengeTime not
        // above fighterCount wins. For example, with keys 0, 1000 and 5000, a count of 3000 picks
        // 1000, and a count below every key returns null.
        List<int> keys = new List<int>(bossConfigs.Keys);
        keys.Sort();
        foreach (int key in keys)
        {
            if (key > fighterCount)
                break;
            lastPVEConfig = bossConfigs[key];
        }
        return lastPVEConfig;
    }
    #endregion
}
