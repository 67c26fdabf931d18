/*
 * Holds weapon definitions and per-level data in static lookup tables, and applies the weapon
 * progression rules that run on them. Weapons form chains through nextLevelWeaponId, and the
 * loader stores the reverse link in preWeaponIdMap. Code can then walk a chain forward, for a
 * role's index, upgradability and ownership, or backward, as checkWeapon does. Initialize must run
 * before any query, because every lookup reads weaponsMap, weaponLevelInfos or skillIdToWeapon;
 * the reload callback clears and refills the matching tables. Upgrades change weapon and level
 * state, save level progress and announce the change through one shared WeaponUpgradeEvent;
 * CalcBuffer turns the current level's coin and score rates into buffers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class WeaponConfig {
    private static string FILE_NAME = "WEAPON_CONFIG";
    private static string Weapon_Config_Name = "weapon_property_";
    private static string Weapon_Level_Config_Name = "weapon_level_property_";
    private static WeaponData mWeaponData;
    /// <summary>
    /// Maps a weapon id to the weapon whose nextLevelWeaponId points at it, which is the reverse of
    /// the chain link. If two weapons point at the same next weapon, the first one loaded is kept.
    /// </summary>
    private static Dictionary<int, int> preWeaponIdMap = new Dictionary<int, int>();
    /// <summary>
    /// Caches the role found by FindWeaponOwner. A result of 0, meaning no owner, is never cached.
    /// </summary>
    private static Dictionary<int, int> weaponOwner = new Dictionary<int, int>();
    /// <summary>
    /// A single event object reused for every upgrade. Its weaponId is overwritten before each
    /// dispatch, so a listener that keeps the object sees later values.
    /// </summary>
    private static WeaponUpgradeEvent mWeaponUpgradeEvent = new WeaponUpgradeEvent(WeaponID.None);

    /// <summary>
    /// Weapons are loaded before level entries. The two tables are independent, so either can
    /// reload on its own.
    /// </summary>
    public static void Initialize() {
        loadFileData_WeaponProperty();
        loadFileData_WeaponLevelProperty();
    }

    public static void loadFileData_WeaponProperty() {
        List<WeaponProperty> ret = new List<WeaponProperty>();
        FileUtil.loadConfig<List<WeaponProperty>>(Weapon_Config_Name,ref ret, OnCfgUpdateResult,false);

        if (ret != null && ret.Count > 0)
        {
            for (int i = 0; i < ret.Count; i++)
            {
                // Init runs on every entry before it is indexed.
                ret[i].Init();
                WeaponProperty item = ret[i];
                if (item != null)
                {
                    // Each table keeps the first entry for a key, so repeated weapon or skill ids
                    // in the file are ignored instead of throwing.
                    if(!weaponsMap.ContainsKey((WeaponID)item.weaponId)) weaponsMap.Add((WeaponID)item.weaponId, item);
                    if (!skillIdToWeapon.ContainsKey(item.skillId)) skillIdToWeapon.Add(item.skillId, item);
                    // A nextLevelWeaponId of 0 or below ends a chain and adds no reverse link.
                    if (item.nextLevelWeaponId > 0)
                    {
                        if (!preWeaponIdMap.ContainsKey(item.nextLevelWeaponId))
                        {
                            preWeaponIdMap.Add(item.nextLevelWeaponId, item.weaponId);
                        }
                    }

                }
            }
            // Only the temporary list is cleared; the indexed WeaponProperty objects remain
            // reachable through the maps.
            ret.Clear();
            ret = null;
        } else {
            UnityEngine.Debug.LogError("weapon config error");
        }
    }

    public static void loadFileData_WeaponLevelProperty() {
        List<WeaponLevelProperty> ret = new List<WeaponLevelProperty>();
        FileUtil.loadConfig<List<WeaponLevelProperty>>(Weapon_Level_Config_Name, ref ret, OnCfgUpdateResult, false);
        if (ret != null && ret.Count > 0)
        {
            WeaponLevelProperty item;
            for (int i = 0; i < ret.Count; i++)
            {
                item = ret[i];
                if (item != null)
                {
                    item.Initialize();
                    // Add throws on a repeated levelId, which is why a reload clears
                    // weaponLevelInfos first.
                    weaponLevelInfos.Add(item.levelId, item);
                }
            }
        } else {
            UnityEngine.Debug.LogError("load role level config error");
        }
    }

    /// <summary>
    /// Each config name clears only its own tables before reloading, so level data is kept when
    /// only the weapon list changes.
    /// </summary>
    private static void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == Weapon_Config_Name)
        {
            weaponsMap.Clear();
            skillIdToWeapon.Clear();
            preWeaponIdMap.Clear();
            loadFileData_WeaponProperty();
        }
        else if (cfgName == Weapon_Level_Config_Name )
        {
            weaponLevelInfos.Clear();
            loadFileData_WeaponLevelProperty();
        }
    }

    /// <summary>
    /// Fills the weapon and level tables from a single WeaponData bundle instead of the two
    /// separate files. It does not fill skillIdToWeapon, and it uses Add for weapons, so an id that
    /// is already in weaponsMap raises ArgumentException.
    /// </summary>
    public static void OnConfigLoadFinshed(WeaponData ret , bool isDirty) {
        if (ret != null && ret.weapons != null && ret.weapons.Count > 0) {
            mWeaponData = ret;
            int len = ret.weapons.Count;
            for (int i = 0; i < len; i++) {
                WeaponProperty item = ret.weapons[i];
                if (item != null) {
                    weaponsMap.Add((WeaponID)item.weaponId, item);
                    if (item.nextLevelWeaponId > 0) {
                        if (!preWeaponIdMap.ContainsKey(item.nextLevelWeaponId)) {
                            preWeaponIdMap.Add(item.nextLevelWeaponId, item.weaponId);
                        }
                    }
                }
            }
            len = ret.levelInfos.Count;
            for (int i = 0; i < len; i++) {
                WeaponLevelProperty item = ret.levelInfos[i];
                if (item != null) {
                    item.Initialize();
                    weaponLevelInfos.Add(item.levelId, item);
                }
            }
        }
        
    }

    /// <summary>
    /// Returns null when no weapon is tied to the skill id.
    /// </summary>
    public static WeaponProperty getWeaponVOBySkillID(int skillId) {
        if (skillIdToWeapon.ContainsKey(skillId)) {
            return skillIdToWeapon[skillId];
        }
        return null;
    }

    /// <summary>
    /// An unknown weapon id counts as having no next weapon.
    /// </summary>
    public static bool HasNextWeapon(int weaponId) {
        WeaponProperty vo = getWeaponVO(weaponId);
        if (null == vo)
            return false;
        return vo.nextLevelWeaponId > 0;
    }

    /// <summary>
    /// An unknown weapon id returns false, not true.
    /// </summary>
    public static bool isWeaponMaxLevel(int weaponId) {
        WeaponProperty vo = getWeaponVO(weaponId);
        if (null == vo)
            return false;
        return vo.isMaxLevel();

    }

    public static bool IsRoleHasWeapon(int weaponId) {
        // Ownership is decided only by the inventory count for the item whose id equals the weapon
        // id.
        return ItemManager.instance.GetItem(weaponId).Count > 0;
    }

    /// <summary>
    /// Returns true when the weapon has no predecessor. Otherwise it returns true only when the
    /// predecessor is in the inventory. For example, with the default chain 1100 to 1101,
    /// isPreWeaponLock(1101) is true only once item 1100 has a count above 0.
    /// </summary>
    public static bool isPreWeaponLock(int weaponId) {
        if (preWeaponIdMap.ContainsKey(weaponId)) {
            int preWeaponId = preWeaponIdMap[weaponId];
            Item v =  ItemManager.instance.GetItem(preWeaponId);
            return v.Count > 0;
        }
        return true;
    }

    /// <summary>
    /// Walks the owner role's chain from its start weapon and counts steps until it reaches
    /// weaponId. If the chain starts at 1100 with next 1101, weapon 1101 gives index 1; a weapon
    /// not on the chain runs the walk to null and gives -1.
    /// </summary>
    public static int getWeaponIndexForRole(int weaponId) {
        int index = -1;
        int roleId = FindWeaponOwner(weaponId);
        RoleShownConfig shownVo = RoleConfig.getRoleShownConfig(roleId);        
        WeaponProperty vo = getWeaponVO(shownVo.startWeaponId);
        do {
            index++;
            if (vo.weaponId == weaponId) {
                break;
            }
            vo = getWeaponVO(vo.nextLevelWeaponId);
        }while(vo != null);
        if (vo == null) {
            index = -1;
        }
        return index;
    }

    /// <summary>
    /// Returns -1 when the weapon is not the next weapon of any other weapon.
    /// </summary>
    public static int preWeaponId(int weaponId) {
        if (preWeaponIdMap.ContainsKey(weaponId)) {
            return preWeaponIdMap[weaponId];
        }
        return -1;
    }

    /// <summary>
    /// Walks forward along the chain and returns true at the first weapon whose current level is
    /// below its maxLevel. For example, if 1100 is at level 5 of 5 and 1101 is at level 2, the loop
    /// moves to 1101 and returns true. It returns false when the last weapon in the chain is maxed
    /// or an id is unknown.
    /// </summary>
    public static bool isCanUpgradeWeapon(int weaponId) {
        WeaponProperty vo;
        do
        {
            vo = getWeaponVO(weaponId);
            if (null == vo)
            {
                return false;
            }
            if (vo.GetLevel() < vo.maxLevel)
            {
                return true;
            }
            else
            {
                weaponId = vo.nextLevelWeaponId;
            }
        } while (vo.nextLevelWeaponId > 0);

        return false;
    }

    /// <summary>
    /// With unlock set, the weapon is only unlocked. Otherwise levelUp is added to the progress
    /// counter of the current level's entry, and the weapon gains one level when the counter
    /// reaches that entry's upgradeTimes. For example, with upgradeTimes 3 and a count of 2, one
    /// call makes it 3 and the weapon levels up. A known weapon always returns SUCCESS or
    /// SUCCESS_AND_LEVELUP and dispatches the event; an unknown one returns UNKOWN.
    /// </summary>
    public static WeaponUpgradeResult UpgradeWeapon(WeaponID weaponId, bool unlock, int levelUp = 1) {
        WeaponUpgradeResult ret = WeaponUpgradeResult.UNKOWN;
        WeaponProperty vo = getWeaponVO((int)weaponId);

        if (null != vo)
        {
            if (unlock)
            {
                vo.Unlock();
            }
            else
            {
                // The counter lives on the entry for the current level. After AddLevel, later
                // calls read the next level's entry, which has its own counter.
                WeaponLevelProperty lVo = getWeaponLevelInfo(weaponId, vo.GetLevel());
                lVo.alreadyUpgradeTimes += levelUp;
                if (lVo.alreadyUpgradeTimes >= lVo.upgradeTimes)
                {
                    vo.AddLevel(1);
                    ret = WeaponUpgradeResult.SUCCESS_AND_LEVELUP;
                }
                lVo.Save();
            }

            if (ret != WeaponUpgradeResult.SUCCESS_AND_LEVELUP) ret = WeaponUpgradeResult.SUCCESS;
            mWeaponUpgradeEvent.weaponId = weaponId;
            GameEventDispatcher.dispatcherEvent("WeaponUpgradeEvent", mWeaponUpgradeEvent);

            return ret;
        }
        PlayerPrefs.Save();
        return WeaponUpgradeResult.UNKOWN;
    }

    /// <summary>
    /// Marks every level entry of the weapon as fully upgraded and saves each one, then dispatches
    /// the event and sets the weapon to maxLevel. If the next weapon in the chain is not in the
    /// inventory, it is unlocked through UpgradeWeapon. The indexer on weaponLevelInfos throws
    /// KeyNotFoundException when a listed level id was never loaded.
    /// </summary>
    public static WeaponUpgradeResult QuickUpgradeWeapon(WeaponID weaponId) {
        WeaponUpgradeResult ret;
        WeaponProperty vo = getWeaponVO((int)weaponId);
        if (null != vo)
        {
            List<int> lInfoIds = vo.levelInfosIds;
            int len = lInfoIds.Count;

            for (int i = 0; i < len; i++)
            {
                WeaponLevelProperty lVo = weaponLevelInfos[lInfoIds[i]];
                //一键升级的时候升级次数等于大于总次数，和往常升级不一样啊
                lVo.alreadyUpgradeTimes = lVo.upgradeTimes;
                lVo.Save();
            }
            mWeaponUpgradeEvent.weaponId = weaponId;
            GameEventDispatcher.dispatcherEvent("WeaponUpgradeEvent", mWeaponUpgradeEvent);
            // The level is set after the event is dispatched, so listeners run while the weapon
            // still has its old level.
            vo.SetLevel(vo.maxLevel);
            if (vo.nextLevelWeaponId != 0)
            {
                WeaponProperty nextVo = getWeaponVO(vo.nextLevelWeaponId);
                if (ItemManager.instance.GetItem(vo.nextLevelWeaponId).Count <= 0)
                {
                    UpgradeWeapon((WeaponID)vo.nextLevelWeaponId, true,1);
                }
            }
            DataController.instance.SaveUpgradeItemId(DealReason.QuickUpgrade, (int)weaponId, 0);
            Debug.LogError("QuickUpgrade  " + (int)weaponId);
            ret = WeaponUpgradeResult.SUCCESS;
            
            return ret;
        }
            return WeaponUpgradeResult.UNKOWN;
    }

    /// <summary>
    /// Returns null for an id that is not loaded; most callers rely on this null to stop walking a
    /// chain.
    /// </summary>
    public static WeaponProperty getWeaponVO(int id) {
        if (weaponsMap.ContainsKey((WeaponID)id)) {
            return weaponsMap[(WeaponID)id];
        }
        return null;
    }

    /// <summary>
    /// First walks backward through preWeaponIdMap from weaponId and quick-upgrades each
    /// predecessor that is not at max level. Then, if the original weapon is in the inventory and
    /// its level is 0 or below, it unlocks that weapon. The walk stops at the first weapon with no
    /// predecessor.
    /// </summary>
    public static void checkWeapon(int weaponId) {
        WeaponProperty vo = getWeaponVO(weaponId);
        int targetId = weaponId;
        bool hasPre;
        do
        {
            hasPre = false;
            if (preWeaponIdMap.ContainsKey(weaponId))
            {
                weaponId = preWeaponIdMap[weaponId];
                // Uses the indexer instead of getWeaponVO, so a predecessor id missing from
                // weaponsMap throws KeyNotFoundException instead of ending the walk.
                vo = weaponsMap[(WeaponID)weaponId];

                if (vo != null) {
                    if (!vo.isMaxLevel())
                    {
                        QuickUpgradeWeapon((WeaponID)weaponId);
                    }
                    hasPre = true;
                }
                   
            }
        }while(hasPre);        

        // weaponId was changed during the backward walk, so the original id is restored before the
        // target is checked.
        weaponId = targetId;
        vo = getWeaponVO(weaponId);
        if(  ItemManager.instance.GetItem(weaponId).Count > 0 )
        {
            if (vo != null && vo.GetLevel() <= 0)
                {
                        vo.Unlock();
                }
        }
    }

    /// <summary>
    /// Casts the id and forwards it; a level of -1 means the weapon's current level.
    /// </summary>
    public static WeaponLevelProperty getWeaponLevelInfo(int weaponId , int level = -1) {
        return getWeaponLevelInfo( (WeaponID)weaponId, level);
    }

    public static int WeaponCount {
        get{
            return weaponsMap.Count;
        }
    }

    /// <summary>
    /// Role ids are probed in order as 100, 101 and so on, for RoleConfig.RoleCount roles, and the
    /// first role whose chain contains the weapon is cached and returned. When none match, it
    /// returns 0 without caching, so the next call probes again.
    /// </summary>
    public static int FindWeaponOwner(int weaponId) {
        if (weaponOwner.ContainsKey(weaponId)) {
            return weaponOwner[weaponId];
        }
        else
        {
            for (int i = 0; i < RoleConfig.RoleCount; i++)
            {
                if (isWeaponOwnerTo(weaponId, 100 + i))
                {
                    weaponOwner.Add(weaponId, 100 + i);
                    return 100 + i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Follows the chain from the role's start weapon. The length guard stops the walk after
    /// WeaponCount steps and logs an error, so a chain that loops back on itself cannot run
    /// forever.
    /// </summary>
    public static bool isWeaponOwnerTo(int weaponId , int roleId){
        bool owner = false;
        RoleShownConfig vo = RoleConfig.getRoleShownConfig(roleId);
        WeaponProperty wVo = getWeaponVO(vo.startWeaponId);
        int len = 0;
        while (null != wVo) {
            len++;
            if (wVo.weaponId == weaponId) {
                owner = true;
                break;
            }
            wVo = getWeaponVO(wVo.nextLevelWeaponId);
            if (WeaponCount <= len)
            {
                UnityEngine.Debug.LogError("CHECK IS Error : " + (wVo != null ? wVo.weaponId.ToString() : "null") + "__" + wVo);
                break;
            }
        }

        return owner;
    }

    /// <summary>
    /// A negative weaponId resets both buffers to zero. Otherwise the current level's rates are
    /// read, and a rate below 10 is used as a flat amount while a rate of 10 or more is used as a
    /// percentage. For example, coinAddRate 5 gives num1 5 and percentages 0, while 25 gives num1 0
    /// and percentages 25.
    /// </summary>
    public static void CalcBuffer(int weaponId) {
        if (weaponId < 0) {
            BufferManager.SetBuffer(BufferType.COIN, 1100, 0, 0);
            BufferManager.SetBuffer(BufferType.SCORE, 1100, 0, 0);
        }
        else
        {
            WeaponLevelProperty vo = getWeaponLevelInfo(weaponId, -1);
            float num1;
            float percentages;

            if (vo.coinAddRate > 0)
            {
                if (vo.coinAddRate < 10)
                {
                    // Both the int and float overloads are written on every branch. For a rate
                    // below 10 the int call gets zero and the float call gets the rate; for 10 or
                    // more the reverse applies, with the rate truncated to int.
                    GameDataManager.setVal(G_DataType.COIN_RATE, 0);
                    GameDataManager.setVal(G_DataType.COIN_RATE, vo.coinAddRate);
                    num1 = vo.coinAddRate;
                    percentages = 0;
                }
                else
                {
                    GameDataManager.setVal(G_DataType.COIN_RATE, (int)vo.coinAddRate);
                    GameDataManager.setVal(G_DataType.COIN_RATE, 0f);
                    num1 = 0;
                    percentages = vo.coinAddRate;
                }
            }
            else
            {
                GameDataManager.setVal(G_DataType.COIN_RATE, 0);
                GameDataManager.setVal(G_DataType.COIN_RATE, 0f);
                num1 = 0;
                percentages = 0;
            }
            BufferManager.SetBuffer(BufferType.COIN, 1100, num1, percentages);

            if (vo.scoreAddRate > 0)
            {
                if (vo.scoreAddRate < 10)
                {
                    GameDataManager.setVal(G_DataType.SCORE_RATE, 0);
                    GameDataManager.setVal(G_DataType.SCORE_RATE, vo.scoreAddRate);
                    num1 = vo.scoreAddRate;
                    percentages = 0;
                }
                else
                {
                    GameDataManager.setVal(G_DataType.SCORE_RATE, (int)vo.scoreAddRate);
                    GameDataManager.setVal(G_DataType.SCORE_RATE, 0f);
                    num1 = 0;
                    percentages = vo.scoreAddRate;
                }
            }
            else
            {
                GameDataManager.setVal(G_DataType.SCORE_RATE, 0);
                GameDataManager.setVal(G_DataType.SCORE_RATE, 0f);
                num1 = 0;
                percentages = 0;
            }
            BufferManager.SetBuffer(BufferType.SCORE, 1100, num1, percentages);
        }
    }

    /// <summary>
    /// These tables are declared here but filled by the loaders above, and static field
    /// initializers run before any method uses them.
    /// </summary>
    private static Dictionary<WeaponID, WeaponProperty> weaponsMap = new Dictionary<WeaponID, WeaponProperty>();
    private static Dictionary<int, WeaponLevelProperty> weaponLevelInfos = new Dictionary<int, WeaponLevelProperty>();
    private static Dictionary<int, WeaponProperty> skillIdToWeapon = new Dictionary<int, WeaponProperty>();

    /// <summary>
    /// Turns a level into an index into the weapon's levelInfosIds list. A negative level means the
    /// current level, a level above maxLevel is capped to maxLevel, and level L reads the entry at
    /// position L - 1. For example, a request for level 7 on a weapon with maxLevel 5 reads
    /// position 4. It returns null for an unknown weapon, an empty list, a level below 1, or a
    /// position past the end of the list.
    /// </summary>
    public static WeaponLevelProperty getWeaponLevelInfo(WeaponID weaponId, int level = -1) {

        WeaponProperty vo = getWeaponVO((int)weaponId);
        if (vo == null || vo.levelInfosIds.Count == 0) {
            return null;
        }
        if (level < 0) {
            level = vo.GetLevel();
        }
        if (level > vo.maxLevel)
        {
            level = vo.maxLevel;
        }
        if( level < 1 || !(vo.levelInfosIds.Count >(level - 1)))
        {
            return null;
        }

        if (weaponLevelInfos.ContainsKey( vo.levelInfosIds[level-1] )) {
            return weaponLevelInfos[vo.levelInfosIds[level - 1]];
        }
        return null;
    }


    /// <summary>
    /// Builds ten weapons with ids 1100 to 1109 and skill ids 0 to 9. Each even index links to the
    /// next id and each odd index ends its chain, which gives five two-weapon chains. Each weapon
    /// gets six level entries for j from 0 to 5 with levelId i * 6 + j, so weapon 1101 owns ids 6
    /// to 11, and its maxLevel is set to 5. The nested arrays must have at least six values per
    /// weapon.
    /// </summary>
    public static void createDefaultConfig()
    {
        mWeaponData = new WeaponData();
        mWeaponData.levelInfos = new List<WeaponLevelProperty>();
        mWeaponData.weapons = new List<WeaponProperty>();
        WeaponLevelProperty lVo;
        WeaponProperty wVo;

        string[] weaponNames = 
            { "漩蛸剑","漩蛸猛枪","熔麟刀","麒麟熔斧","飓影镖"
                ,"狂鸢烈弓","绝鞘刃","爆甲蝎盾", "天地雷霆剑" , "电光雷霆剑" };
            //天地雷霆剑技能关联
            string[] weaponShortDescs = 
            { "茨纳米专属武器\n可召唤技能：漩啸裂怪刺，面前数条水柱向前飞撞。"
            ,"茨纳米专属武器\n可召唤技能：漩蛸劈怪钻，无数水圈疯狂飞向前方。"
            ,"拿瓦专属武器\n可召唤技能：熔焰分魔劈，幻化的巨大火球从天而降，沿路地面成带火焦土。"
            ,"拿瓦专属武器\n可召唤技能：麒麟焦魔砍，瞬间产生数条火龙，向前发射。"
            ,"驮拏多专属武器\n可召唤技能：狂飓撕兽切，龙卷风席疯狂席卷一切。"
            ,"驮拏多专属武器\n可召唤技能：苍鸢穿妖爆，一阵一阵烟雾风卷所有。"
            ,"酷雷伏专属武器\n可召唤技能：绝峭灭恶煞，地面产生无数冰屑，向前铺洒。"
            ,"酷雷伏专属武器\n可召唤技能：峭蝎爆捶斩，从天而降无数冰雕，锥向前方。"
            ,"雅塔莱斯专属武器\n可召唤技能：雅塔莱斯天地斩，铺天盖地，光效四射，全程无敌。"
            ,"雅塔莱斯专属武器\n可召唤技能：雅塔莱斯雷霆煞，全屏闪电四射，屏幕内所有敌人，瞬间死亡。"
            };
            //真对角色（施放技能的那个角色）
            int[] skillBtnIds = { 9,0,9,0,9,0,9,0,9,0 };
            int[] callPayConfigIds = { 6,0,8,0,8,0,8,0,9,0 };
            int[] payConfigIds = {14,0,14,0,14,0,14,0,14,0 }; 

            string[] spriteNames = { "hero1_1"
            ,"hero1_2"
            ,"hero2_1"
            ,"hero2_2"
            ,"hero3_1"
            ,"hero3_2"
            ,"hero4_1"
            ,"hero4_2"
            ,"hero5_1"
            ,"hero5_2" };
            string[] spriteNameAtDisableList = { 
              "hero1_1"
            ,"hero1_2"
            ,"hero2_1"
            ,"hero2_2"
            ,"hero3_1"
            ,"hero3_2"
            ,"hero4_1"
            ,"hero4_2"
            ,"hero5_1"
            ,"hero5_2" };
            string[] prefabList = { 
              "weapon1_1"
            ,"weapon1_2"
            ,"weapon2_1"
            ,"weapon2_2"
            ,"weapon3_1"
            ,"weapon3_2"
            ,"weapon4_1"
            ,"weapon4_2"
            ,"weapon5_1"
            ,"weapon5_2"};

        int[][] powers = { new int[]{0, 200, 250, 400, 600, 800}
            ,new int[]{0, 1100, 1300, 1800, 2500, 4000}
            ,new int[]{0, 100, 200, 300, 400, 500}
            ,new int[]{0, 1000, 1500, 3000, 3500, 4000}
            ,new int[]{0, 300, 400, 600, 850, 1100}
            ,new int[]{0, 1200, 1350, 1500, 1700, 2000}
            ,new int[]{0, 200, 350, 500, 650, 800}
            ,new int[]{0, 1000, 1300, 1800, 2500, 3000}
            ,new int[]{0, 500, 700, 1000,15000, 2000}
            ,new int[]{0, 1000, 1500, 2500, 4000, 6000} };

        int[][] playTimesList = { new int[]{0, 1, 2, 2, 3,3}
            ,new int[]{0, 2, 2, 2, 3, 4}
            ,new int[]{0, 1, 2, 3, 3,3}
            ,new int[]{0, 2, 2, 3, 3,4}
            ,new int[]{0, 1, 1, 2, 2,3}
            ,new int[]{0, 2, 2, 2, 3,3}
            ,new int[]{0, 1, 1, 2, 2,3}
            ,new int[]{0, 2, 2, 3, 3, 3}
            ,new int[]{0, 1, 1, 2, 2, 3}
            ,new int[]{0, 2, 2, 3, 3, 3} };

        int[][] cdTimesList = { new int[]{0, 60, 45, 35, 25, 15}
            ,new int[]{0, 50, 40, 30, 20, 10}
            ,new int[]{0, 60, 45, 35 ,25, 15}
            ,new int[]{0, 50, 40, 30, 20, 10}
            ,new int[]{0, 60, 45, 35, 25, 15}
            ,new int[]{0, 50, 40, 30, 20, 10}
            ,new int[]{0, 60, 45, 35, 25, 15}
            ,new int[]{0, 50, 40 ,30, 20, 10}
            ,new int[]{0, 60, 45, 35, 25, 15}
            ,new int[]{0, 50, 40, 30, 20, 10} };

        int[][] payConfigIdList = { new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}
            ,new int[]{0,0,0,0,0,0}};

        int[][] powerList = { new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
        };

        int[][] attackLevelList = { new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            ,new int[]{0, 1, 2, 3, 4, 5}
            };

            int[][] upgradeTimesList = { 
            new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}
            ,new int[]{0, 2, 3, 5, 6, 1}};

        int[][] attcakCoinList = { 
            new int[]{0, 1, 2, 4, 5, 0}
            ,new int[]{0, 2, 3, 5, 6, 0}
            ,new int[]{0, 1, 2, 4, 5, 0}
            ,new int[]{0, 2, 3, 5, 6, 0}
            ,new int[]{0, 1, 2, 4, 5, 0}
            ,new int[]{0, 2, 3, 5, 6, 0}
            ,new int[]{0, 1, 2, 4, 5, 0}
            ,new int[]{0, 2, 3, 5, 6, 0}
            ,new int[]{0, 1, 2, 4, 5, 0}
            ,new int[]{0, 2, 3, 5, 6, 0}
            };

        int weaponLength = weaponNames.Length;
        for (int i = 0; i < weaponLength; i++)
        {
            wVo = new WeaponProperty();
            wVo.maxLevel= 5;
            wVo.weaponId = 1100 + i;
            wVo.weaponName = weaponNames[i];
            wVo.weaponShortDesc = weaponShortDescs[i];
            wVo.levelInfosIds = new List<int>();
            wVo.callPayConfigId = callPayConfigIds[i];
            wVo.oneKeyUpgradeConfigId = payConfigIds[i];
            wVo.skillId = i;
            wVo.spriteName = spriteNames[i];
            wVo.spriteNameAtDisable = spriteNameAtDisableList[i];

            if (i % 2 == 0) {
                wVo.nextLevelWeaponId = 1100 + i + 1;
            }else{
                wVo.nextLevelWeaponId = 0;
            }
            
            wVo.prefabName = prefabList[i];
            for (int j = 0; j <= 5; j++)
            {
                lVo = new WeaponLevelProperty();
                lVo.alreadyUpgradeTimes = 0;
		        lVo.level = j;//等级
		        lVo.powerAdd = powers[i][j]; // 攻击力
		        lVo.powerLevel = powerList[i][j];//等级加成
		        lVo.attackAdd = payConfigIdList[i][j];
		        lVo.attackLevel = attackLevelList[i][j];
		        lVo.levelId= i * 6 + j ;
                lVo.payConfigId = attcakCoinList[i][j];
                lVo.upgradeTimes = upgradeTimesList[i][j];
                lVo.cdTimes = cdTimesList[i][j];
                lVo.playTimes = playTimesList[i][j];
                lVo.weaponId = i + 1;

                mWeaponData.levelInfos.Add(lVo);
                wVo.levelInfosIds.Add(lVo.levelId);

            }

            mWeaponData.weapons.Add(wVo);
        }

        // The default data is written under FILE_NAME as a single WeaponData object, the form
        // OnConfigLoadFinshed reads, not the two lists that the Initialize loaders read.
        FileUtil.writeConfigToFile<WeaponData>(FILE_NAME, mWeaponData, false);
    }

}

[Serializable]
public class WeaponData
{
    public List<WeaponProperty> weapons;
    public List<WeaponLevelProperty> levelInfos;

    public WeaponData()
    {
        
    }
}
