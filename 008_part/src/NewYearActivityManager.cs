/*
 * Loads the boss-event level table and boss step table from config files into dictionaries and
 * answers questions about the next boss level. The current level and experience persist through
 * PlayerUtils, while boss health lives only in memory. Lookups use key CurOcaserLevel + 1, so
 * level 0 reads record 1. It also picks a random reward list, chooses which paid help to offer
 * from role, pet and weapon state, and forwards attack and price queries to the level interface.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewYearActivityManager : MonoBehaviour
{
    /// <summary>
    /// These names also route reload callbacks in OnCfgLoadOcaserVO.
    /// </summary>
    private const string OCASER_CONFIG_FILE_NAME = "OcaserConfig";
    private const string OCASER_SMART_BOSS_CFG_NAME = "OcaserSmartBossCfg";

    private Dictionary<int, OcaserVO> DicOcaserVO = new Dictionary<int, OcaserVO>();
    private Dictionary<int, List<BossStepConfig>> DicSprineBossVO = new Dictionary<int, List<BossStepConfig>>();

    private static NewYearActivityManager _instance;
    public static NewYearActivityManager instance { get { return _instance; } }
    /// <summary>
    /// The instance is set before loading, and both tables are filled here, so no query may run
    /// before this Awake.
    /// </summary>
    void Awake()
    {
        _instance = this;
        OnLoadOcaserVO();
        OnLoadOcaserSmartBossVO();
    }

    /// <summary>
    /// Clears and rebuilds the level table; Dictionary.Add throws on a repeated index, and an
    /// exception in ParseVO stops the remaining records from loading.
    /// </summary>
    public void OnLoadOcaserVO()
    {
        List<OcaserVO> pData = new List<OcaserVO>(); ;

        // The passed callback reloads whichever config name it is given.
        FileUtil.loadConfig(OCASER_CONFIG_FILE_NAME, ref pData, OnCfgLoadOcaserVO);
        DicOcaserVO.Clear();
        if (pData != null && pData.Count > 0)
        {
            int nCfgPart = pData.Count;
            for (int i = 0; i < nCfgPart; ++i)
            {
                pData[i].ParseVO();
                DicOcaserVO.Add(pData[i].index, pData[i]);
            }
        }
        else
        {
            Debug.LogError("load OcaserConfig error");
        }
    }

    public void OnLoadOcaserSmartBossVO()
    {
        List<BossStepConfig> pData = new List<BossStepConfig>(); ;

        FileUtil.loadConfig(OCASER_SMART_BOSS_CFG_NAME, ref pData, OnCfgLoadOcaserVO);
        DicSprineBossVO.Clear();
        if (pData != null && pData.Count > 0)
        {
            int nCfgPart = pData.Count;
            for (int i = 0; i < nCfgPart; ++i)
            {
                pData[i].ParseVO();
                // Steps sharing an nIndex are appended, in file order, to one list rather than
                // rejected.
                if (!DicSprineBossVO.ContainsKey(pData[i].nIndex))
                {
                    List<BossStepConfig> vecBossCfg = new List<BossStepConfig>();
                    vecBossCfg.Add(pData[i]);
                    DicSprineBossVO.Add(pData[i].nIndex, vecBossCfg);
                }
                else
                {
                    DicSprineBossVO[pData[i].nIndex].Add(pData[i]);
                }
            }
        }
        else
        {
            Debug.LogError("load OcaserSmartBossCfg error");
        }
    }

    private void OnCfgLoadOcaserVO(string cfgName)
    {
        if (OCASER_CONFIG_FILE_NAME == cfgName)
        {
            OnLoadOcaserVO();
        }
        else if(OCASER_SMART_BOSS_CFG_NAME == cfgName)
        {
            OnLoadOcaserSmartBossVO();
        }
    }

    public OcaserVO GetOcaserVOByIndex(int index = -1)
    {
        // The default -1 means the next level, so at level 2 this reads key 3; a missing key
        // returns null.
        if (-1 == index) index = CurOcaserLevel + 1;
        if (DicOcaserVO.ContainsKey(index))
            return DicOcaserVO[index];
        else
            return null;
    }

    public List<BossStepConfig> GetBossStepCfgVO(int index = -1)
    {
        if (-1 == index) index = CurOcaserLevel + 1;
        if (DicSprineBossVO.ContainsKey(index))
            return DicSprineBossVO[index];
        else
            return null;
    }

    public int CurOcaserLevel
    {
        get { return PlayerUtils.GetInt("Cur_Ocaser_Level", 0); }
        // Only values below the record count are saved: with ten records keyed 1 to 10, the
        // highest stored level is 9, whose next key 10 still exists.
        set { if (value < DicOcaserVO.Count) PlayerUtils.Save("Cur_Ocaser_Level",value); }
    }
    public int CurOcaserExp
    {
        get { return PlayerUtils.GetInt("Cur_Ocaser_Exp", 0); }
        // Saved as given, with no bounds or level-up handling.
        set { PlayerUtils.Save("Cur_Ocaser_Exp", value); }
    }
    public int CurOcaserExpNeed
    {
        // A missing next-level record logs an error and returns 1.
        get
        {
            int nextLevel = CurOcaserLevel + 1;
            if (DicOcaserVO.ContainsKey(nextLevel))
                return DicOcaserVO[nextLevel].ExpNeed;
            else
            {
                Debug.LogError("读取 " + nextLevel + " 级年兽关卡经验值错误！");
                return 1;
            }
        }
    }

    /// <summary>
    /// Health is filled from CurOcaserBloodMax on first read and kept in memory; it is not
    /// recomputed when the level changes, but assigning -1 makes the next read refill it.
    /// </summary>
    public int CurOcaserBlood
    {
        get {
            if (-1 == curOcaserLevelTempBloodNum)
            {
                curOcaserLevelTempBloodNum = CurOcaserBloodMax;
            }
            return curOcaserLevelTempBloodNum;
        }
        set { curOcaserLevelTempBloodNum = value; }
    }
    private int curOcaserLevelTempBloodNum = -1;
    /// <summary>
    /// Same lookup as CurOcaserExpNeed but reads BossHP, with the same fallback of 1.
    /// </summary>
    public int CurOcaserBloodMax
    {
        get
        {
            int nextLevel = CurOcaserLevel + 1;
            if (DicOcaserVO.ContainsKey(nextLevel))
                return DicOcaserVO[nextLevel].BossHP;
            else
            {
                Debug.LogError("读取 " + nextLevel + " 级年兽关卡血量数据错误！");
                return 1;
            }
        }
    }

    public int GetCurPhysicalNeed()
    {
        // A missing record means a stamina cost of 0.
        int nextLevel = CurOcaserLevel + 1;
        if (DicOcaserVO.ContainsKey(nextLevel))
            return DicOcaserVO[nextLevel].PhysicalNeed;
        
        return 0;
    }


    public List<int> GetCurVecAngryHP()
    {
        int nextLevel = CurOcaserLevel + 1;
        // Returns the record's own list, so changes made by a caller alter the stored thresholds;
        // null when the record is missing.
        if (DicOcaserVO.ContainsKey(nextLevel)) return DicOcaserVO[nextLevel].vecAngryHP;
        return null;
    }

    public int GetCurLastBeatHP()
    {
        int nextLevel = CurOcaserLevel + 1;
        if (DicOcaserVO.ContainsKey(nextLevel)) return DicOcaserVO[nextLevel].LastBeatHP;
        return 500;
    }
    public int GetBossLevelAttack(BossAttackType eType)
    {
        return ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurBossTouchAttack((int)eType);
    }

    public List<OcaserRwdVO> GetCurOcaserRwdVO()
    {
        List<OcaserRwdVO> vec = null;

        int nextLevel = CurOcaserLevel + 1;
        if (DicOcaserVO.ContainsKey(nextLevel))
        {
            //评价结算功能（年兽胜利）
            List<List<OcaserRwdVO>> vecLst = DicOcaserVO[nextLevel].vecRewardLsts;
            // Integer Random.Range excludes the maximum, so prob runs from 1 to 99. With three
            // lists, part is 33: prob 1-32 picks list 0, 33-65 list 1, 66-98 list 2, and 99
            // matches none and keeps list 0.
            int prob = UnityEngine.Random.Range(1, 100);
            // A parsed record always has at least one list, because Split returns at least one
            // piece, so the divisor is not zero.
            int part = 100 / vecLst.Count;
            vec = vecLst[0];
            for (int i = 0; i < vecLst.Count; i++)
            {
                if (prob < (i + 1) * part)
                {
                    vec = vecLst[i];
                    break;
                }
            }

        }
        return vec;
    }

    /// <summary>
    /// Takes a level number and reads record level + 1; unlike CurOcaserExpNeed it returns 0 when
    /// the record is missing.
    /// </summary>
    public int GetOcaserExpMax(int level)
    {
        if (DicOcaserVO.ContainsKey(level + 1))
        {
            return DicOcaserVO[level + 1].ExpNeed;
        }
        return 0;
    }

    public EOcaserHelpType GetOcaserHelpType()
    {
        int nRoleID = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurRoleID();
        // The pet id is 31 plus the role's offset from 100, so role 102 checks pet item 33.
        ItemID ePetID = (ItemID)(31 + (nRoleID - 100));
        ItemID eWeaponID = (ItemID)ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurRoleWeaponID();

        // Checks run in priority order and the first match wins; a role below level 6 always gets
        // _Beg.
        if (ItemManager.instance.GetItem(nRoleID).Level < 6)
            return EOcaserHelpType._Beg;
        else if (!PetManager.SharedPetManager().hasOwnedPet(ePetID) && !PetManager.SharedPetManager().hasOwnedPet(ItemID.XINLING))
        {
            // Reached only when neither the role's own pet nor XINLING is owned.
            return EOcaserHelpType.BuyPet;
        }
        else if (ItemManager.instance.GetItem((int)eWeaponID).Count <= 0)
        {
            return EOcaserHelpType.BuyWeapon;
        }
        else if (ModelLevel_ReadDatas.self.Data_interface.getInterface().IsWeaponEnchantable())
        {
            return EOcaserHelpType.EnchantWeapon;
        }
        else if (ModelLevel_ReadDatas.self.Data_interface.getInterface().isPetOneKeyUpgradable())
        {
            return EOcaserHelpType.UpgradePet;
        }
        else if (ModelLevel_ReadDatas.self.Data_interface.getInterface().isWeaponOneKeyUpgradable())
        {
            return EOcaserHelpType.UpgradeWeapon;
        }
        else
        {
            int nRoleLevel = ItemManager.instance.GetItem(nRoleID).Level;
            // The level here is already at least 6, so only levels 6 to 9 get UpgradeRole; level
            // 10 and above fall through to None.
            if (nRoleLevel >= 6 && nRoleLevel < 10)
                return EOcaserHelpType.UpgradeRole;
        }
        
        return EOcaserHelpType.None;
    }

    public float GetOcaserHelpCostPrice(EOcaserHelpType eHelpType)
    {
        // The level interface is queried by the enum's integer value; the help panel truncates the
        // result to whole units.
        return ModelLevel_ReadDatas.self.Data_interface.getInterface().GetOcaserHelpPrice((int)eHelpType);
    }

    // ****************** Support function ***********************
    public void SaveH5WebResult(bool bRet)
    {
    }
}


// ****************** Inner Data Structure ***********************
public class OcaserVO
{
    /// <summary>
    /// Dictionary key; the record for level n has index n + 1.
    /// </summary>
    public int index;
    public int BossHP;     		//Boss总血量
    public int LastBeatHP;      //最后一击扣血值
    public int PhysicalNeed;    //体力需求
    public int qteFailAttack;   //qte错误攻击
    public int BossComAttack;   //Boss的普通攻击力
    public int ExpNeed;         //通关获得的经验池
    public int ExpRatBoss;      //普通攻击对Boss的各类型经验的系数
    public int ExpRatFreak;     //战斗狂暴经验系数
    /// <summary>
    /// Underscore-separated integers, so "3000_1500" parses to [3000, 1500].
    /// </summary>
    public string strAngryHP;   //触发狂暴的血量节点值
    /// <summary>
    /// Lists are split by ';', items by ',' and id from count by '_': "1_5,2_3;4_1" gives two
    /// lists, [(1,5),(2,3)] and [(4,1)].
    /// </summary>
    public string ExpRewards;   //经验获得对应的奖励
    public List<List<OcaserRwdVO>> vecRewardLsts;
    public List<int> vecAngryHP;

    /// <summary>
    /// Both lists must already exist, since they are cleared here and not created; int.Parse throws
    /// on an empty or non-numeric piece, such as an empty strAngryHP.
    /// </summary>
    public void ParseVO()
    {
        vecAngryHP.Clear();
        string[] spAngry = strAngryHP.Split('_');
        for (int i = 0; i < spAngry.Length; i++)
        {
            vecAngryHP.Add(int.Parse(spAngry[i]));
        }

        vecRewardLsts.Clear();
        string[] spRewards = ExpRewards.Split(';');
        for (int i = 0; i < spRewards.Length; i++)
        {
            List<OcaserRwdVO> vec = new List<OcaserRwdVO>();
            string[] spRwdItem = spRewards[i].Split(',');
            for (int j = 0; j < spRwdItem.Length; j++)
            {
                OcaserRwdVO rwdVO = new OcaserRwdVO();
                string[] spItem = spRwdItem[j].Split('_');
                rwdVO.ID = int.Parse(spItem[0]);
                rwdVO.Num = int.Parse(spItem[1]);

                rwdVO.ParseVO();

                vec.Add(rwdVO);
            }
            vecRewardLsts.Add(vec);
        }
    }
}

public class OcaserRwdVO
{
    public int ID;
    public int Num;
    public string Desc;
    public string SpName;

    /// <summary>
    /// Resolves the name and sprite through ItemManager, and an unknown ID leaves Desc and SpName
    /// empty. For an item named X with Num 5, Desc becomes "X x5".
    /// </summary>
    public void ParseVO()
    {
        Desc = "";
        SpName = "";
        
        Item item = ItemManager.instance.GetItem(ID);
        if (null != item)
        {
            Desc = item.name + " x" + Num;
            SpName = item.spriteName;
        }
    }
}

/// <summary>
/// Serializable plain record of enemy type, health, level, attack, attack distance and run speed.
/// </summary>
[System.Serializable]
public class BossEnemyInfo
{
    public ECtrlEnemyType type;
    public int hp;
    public int level;
    public int attack;
    public float attackDis;
    public float runSpeed;
}
