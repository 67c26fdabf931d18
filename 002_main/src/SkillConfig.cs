/*
 * Loads skill definitions from a config file into a singleton created on first use, and indexes
 * them by SkillID for lookup. OnConfigLoadFinshed passes OnCfgUpdateResult to the loader; when
 * that callback receives this file's name, it clears the map and runs the load again. Save writes
 * the loaded data back, and createDefaultConfig writes a built-in set of ten skills. The timing
 * overload of getSkill reads from WeaponConfig, through the weapon tied to the skill id, not from
 * this data.
 */
using System;
using System.Collections.Generic;
public class SkillConfig {
    /// <summary>
    /// Created on the first getInstance call and shared after that.
    /// </summary>
    private static SkillConfig instance;
    private string FILE_NAME = "Skill_Config";
    /// <summary>
    /// Keeps the last successful load; Save writes exactly this object.
    /// </summary>
    private SkillData mSkillData;
    private SkillConfig()
    {

    }

    /// <summary>
    /// Filled with Add, so a repeated skillId raises ArgumentException; every reload must clear it
    /// first.
    /// </summary>
    private Dictionary<SkillID, SkillProperty> skillsMap = new Dictionary<SkillID, SkillProperty>();

    public static SkillConfig getInstance() {
        if (instance == null) {
            instance = new SkillConfig();
        }
        return instance;
    }

    public void Initialize() {
        OnConfigLoadFinshed();
    }

    public void OnConfigLoadFinshed()
    {
        SkillData ret = new SkillData();
        // ret starts as a new SkillData whose skillInfos is null, so if the loader leaves it
        // unchanged, the check below treats the load as failed and logs an error.
        FileUtil.loadConfig<SkillData>(FILE_NAME,ref ret,OnCfgUpdateResult,false);
        if (ret != null && ret.skillInfos != null && ret.skillInfos.Count > 0) {
            mSkillData = ret;
            int len = ret.skillInfos.Count;
            for (int i = 0; i < len; i++) {
                SkillProperty item = ret.skillInfos[i];
                // Null entries are skipped. A duplicate skillId throws partway through, which
                // leaves the map holding only the entries before it.
                if (item != null) {
                    skillsMap.Add((SkillID)item.skillId, item);
                }
            }

        } else {
            UnityEngine.Debug.LogError("Load " + FILE_NAME + ".xml file fail.");
        }
    }

    private void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == FILE_NAME)
        {
            // The clear is required because OnConfigLoadFinshed uses Add and would throw on ids
            // that are still in the map.
            skillsMap.Clear();
            OnConfigLoadFinshed();
        }
    }

    public bool UpgradeSkill(SkillID skillId , int levelUp = 1) {
        SkillProperty vo = getSkill(skillId);
        if (vo != null) {
        }
        return false;
    }


    public SkillProperty getSkill(int id) {
        return  getSkill((SkillID)id) ;
    }

    /// <summary>
    /// Reads the three values from the level entry of the weapon whose skillId matches, at that
    /// weapon's current level. WeaponConfig must be loaded first, or the lookups find nothing.
    /// </summary>
    public void getSkill(int skillId, ref float duration, ref float timeBetween, ref float playTimes)
    {
        WeaponProperty wVo = WeaponConfig.getWeaponVOBySkillID(skillId);
        WeaponLevelProperty wlVo = WeaponConfig.getWeaponLevelInfo(wVo.weaponId, wVo.GetLevel());
        duration = wlVo.duration;
        timeBetween = wlVo.timeBetween;
        playTimes = wlVo.playTimes;
    }


    /// <summary>
    /// Returns null for an id that is not loaded.
    /// </summary>
    public SkillProperty getSkill(SkillID id) {
        if (skillsMap.ContainsKey(id)) {
            return skillsMap[id];
        }
        return null;
    }

    public void Save() {
        // Nothing is written when no skills are loaded, so a failed load never overwrites the file
        // with empty data.
        if (mSkillData != null && mSkillData.skillInfos != null && mSkillData.skillInfos.Count > 0) {
            FileUtil.writeConfigToFile<SkillData>(FILE_NAME, mSkillData, true);
        }
    }


    /// <summary>
    /// Builds ten skills with ids 0 to 9, the same skill ids that WeaponConfig.createDefaultConfig
    /// gives its ten weapons. Each skill uses the same sprite for its enabled and disabled states.
    /// The parallel arrays must be at least as long as skillNames. skillsMap is not filled here.
    /// </summary>
    public void createDefaultConfig()
    {
        mSkillData = new SkillData();
        mSkillData.skillInfos = new List<SkillProperty>();

           
            string[] skillNames = 
            { "漩蛸猛枪","漩蛸劈怪钻","熔焰分魔劈","麒麟焦魔砍","狂飓撕兽切"
                ,"苍鸢穿妖爆","绝峭灭恶煞","峭蝎爆捶斩","天地斩","雷霆煞"};
            //天地雷霆剑技能关联
            string[] skillsLongDesc =
            { "漩蛸猛枪在面前画圆，圆内是蓝色的水，然后向前一刺，水墙向前撞去。"
            ,"漩蛸猛枪向前一戳，一道旋转着的巨大水柱向前方钻去。"
            ,"熔麟刀幻化的巨大火球从天而降，沿路地面成带火焦土。"
            ,"麒麟熔斧瞬间产生数条火龙，向前发射。\t"
            ,"拿着飓影镖从右下挥到左上，飞出一道绿色的光刃。"
            ,"狂鸢烈弓拉出三道一道绿色的能量并向前射出。"
            ,"四周从地面钻出许多块状紫色宝石物体，用绝鞘刃快速敲击每块宝石，让宝石凝聚成大块，并向前飞出。"
            ,"爆甲蝎盾从左下挥到右上，面前的土地冒出紫色宝石块状的物体，向前蔓延。"
            ,"前面幻化出许多道金色闪电，然后手中的剑向前劈落。"
            ,"身边出现红，蓝，绿，紫四中颜色，自己的周围发出刺眼的金光，向前发出巨大的混色光柱。"
            };

            string[] spriteNames = { "skill1_1"
            ,"skill1_2"
            ,"skill2_1"
            ,"skill2_2"
            ,"skill3_1"
            ,"skill3_2"
            ,"skill4_1"
            ,"skill4_2"
            ,"skill5_1"
            ,"skill5_2" };
            float[] cds = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
            int skillLength = skillNames.Length;
            SkillProperty sVo;
            for (int i = 0; i < skillLength; i++)
            {
                sVo = new SkillProperty();
                sVo.longDesc = skillsLongDesc[i];
                sVo.skillId = i;
                sVo.skillName = skillNames[i];
                sVo.spriteName = spriteNames[i];
                sVo.spriteNameAtDisble = spriteNames[i];
                sVo.cdTime = cds[i];
                mSkillData.skillInfos.Add(sVo);
            }        

        FileUtil.writeConfigToFile<SkillData>(FILE_NAME, mSkillData, false);
    }

}
[Serializable]

public class SkillProperty
{
    public int skillId;//技能ID
    public string spriteName;
    public string spriteNameAtDisble;
    public string skillName;
    public string longDesc;
    public float cdTime; // 冷却时间  毫秒 
    public string prefabName;//预制件

  
    public SkillProperty()
    {

    }

}

[Serializable]
public class SkillData
{

    public List<SkillProperty> skillInfos;
    public List<SkillProperty> usersInfo;



}
