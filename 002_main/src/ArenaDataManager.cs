/*
 * Holds arena fight data in one scene component reached through the static instance, which Awake
 * sets. Awake builds the player and enemy fighter records from fixed numbers and fills the
 * attack-type ratio table from the "ArenaAttackTypeRation" config when the table is empty.
 * GetCursorBackRationVO looks rows up by ID, and GetArenaData reads one stat from either fighter.
 * The two Send methods wrap values in events for GameEventDispatcher, and the event classes below
 * carry their type through a constant tag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ArenaDataManager : MonoBehaviour {
    [HideInInspector]
    public List<ArenaAttackTypeRation> vecAttackTypeRation = new List<ArenaAttackTypeRation>();
    [HideInInspector]
    public List<ArenaEnemyVO> vecArenaEnemyVO = new List<ArenaEnemyVO>();
    /// <summary>
    /// Null until an ArenaDataManager runs Awake; a later Awake replaces it.
    /// </summary>
    public static ArenaDataManager instance;
    private ArenaFighterVO mMyFightVO;
    private ArenaFighterVO mEnemyFightVO;

    // 表示当前是PVP战斗，UIBattlePanel会根据此变量选择正确的数据方法
    public bool isBattlePVP;

    void Awake()
    {
        instance = this;

        // The argument order is blood, combat, crit rate, so the player starts at 1000 blood, 50
        // combat and 100 crit rate, and the enemy at 900, 100 and 20.
        mMyFightVO = new ArenaFighterVO(1000, 50, 100);
        mEnemyFightVO = new ArenaFighterVO(900, 100, 20);

        // Loading only when the list is empty keeps any entries it already holds; the check below
        // logs when the load still left it empty.
        if (0 == vecAttackTypeRation.Count)
        {
            FileUtil.loadConfig<List<ArenaAttackTypeRation>>("ArenaAttackTypeRation", ref vecAttackTypeRation);
        }

        if(0 == vecAttackTypeRation.Count)
            Debug.Log("Load ArenaAttackTypeRation.xml Error!");
    }
    
	void OnEnable()
    {        
    }        
    
    // 获得攻击类型得分倍率结构体
    public ArenaAttackTypeRation GetCursorBackRationVO(int nID)
    {
        // Linear search; with duplicate IDs the first matching row wins.
        for (int i = 0; i < vecAttackTypeRation.Count; i++)
        {
            if (nID == vecAttackTypeRation[i].nID)
                return vecAttackTypeRation[i];
        }
        // When no row matches, the error is logged and a fresh row with ID 0 and all five ratios
        // at 0.2 (summing to 1.0) is returned, so callers never get null.
        Debug.LogError("Arena -- GetCursorBackRationVO() -- Data Error");
        return new ArenaAttackTypeRation()
        {
            nID = 0,
            fRation1_Fail1 = 0.2f,
            fRation2_Comm1 = 0.2f,
            fRation3_Crit = 0.2f,
            fRation4_Comm2 = 0.2f,
            fRation5_Fail2 = 0.2f
        };
    }

    // 返回本方或敌方玩家数据   
    public int GetArenaData(bool bCampEnemy, EArenaData dataType)
    {
        // Reads the asked stat from the enemy record when bCampEnemy is true, else from the
        // player's; for example, enemy plus the initial-blood type returns 900 after Awake. Any
        // other type returns 0.
        if (EArenaData.ARENA_类型_战斗力 == dataType)
        {
            return bCampEnemy ? mEnemyFightVO.nCombat : mMyFightVO.nCombat;
        }
        else if (EArenaData.ARENA_类型_初始血量 == dataType)
        {
            return bCampEnemy ? mEnemyFightVO.nBlood : mMyFightVO.nBlood; 
        }
        else if (EArenaData.ARENA_类型_暴击概率 == dataType)
        {
            return bCampEnemy ? mEnemyFightVO.nCritRate : mMyFightVO.nCritRate;
        }
        else
            return 0;
    }

    public ArenaEnemyVO GetEnemyVO()
    {
        // The third parameter is the weapon ID, so this builds enemy ID 1, role ID 1, weapon ID 3,
        // role level 6 and pet ID 1; a new record is made on each call.
        ArenaEnemyVO myVO = new ArenaEnemyVO(1, 1, 3, 6, 1);
        return myVO;
    }

     

    // 发送技能效果战斗伤害派发
    public void SendSkillEffectMsg(BTSkillEvent evt)
    {
        // The sender is passed as null; only the event object carries data.
        GameEventDispatcher.dispatcherEvent(null, evt);
    }

    // 发送攻击类型战斗伤害派发
    public void SendArenaAttackMsg(EAttackType AttackType)
    {
        GameEventDispatcher.dispatcherEvent(null, new ArenaAttackEvent(AttackType));
    }
}

// 玩家战斗数据
public class ArenaFighterVO
{
    public int nBlood;
    public int nCombat;
    public int nCritRate;

    public ArenaFighterVO(int blood, int combat, int critration)
    {
        nBlood = blood;
        nCombat = combat;
        nCritRate = critration;
    }
}

public class ArenaEnemyVO
{
    public int nEnemyID;
    public int nRoleID;
    public int nRoleLevel;
    public int nWeaponID;
    public int nWeaponLevel;
    public int nWeaponEnchantLevel;
    public int nPetID;
    public int nPetLevel;
    public int scoreAddConfigId;
    public int coinAddConfigId;
    public int itemtimeAddConfigId;
    public int attackAddConfigId;
    public int critAddConfigId;

    /// <summary>
    /// Weapon ID comes before role level in the parameter order; weapon level, enchant level, pet
    /// level and all five config IDs start at 1.
    /// </summary>
    public ArenaEnemyVO(int enemyId, int roleId, int nwId, int roleLevel, int petId)
    {
        nEnemyID = enemyId;
        nRoleID = roleId;
        nRoleLevel = roleLevel;
        nWeaponID = nwId;
        nWeaponLevel = 1;
        nWeaponEnchantLevel = 1;
        nPetID = petId;
        nPetLevel = 1;
        scoreAddConfigId = 1;
        coinAddConfigId = 1;
        itemtimeAddConfigId = 1;
        attackAddConfigId = 1;

        critAddConfigId = 1;
    }

}
  
// 决定伤害数值的表格类
public class ArenaAttackTypeRation
{
    public int nID;
    public float fRation1_Fail1;  // falure 重击前摇
    public float fRation2_Comm1;   // comuuon 
    public float fRation3_Crit;     // bang
    public float fRation4_Comm2;   // common
    public float fRation5_Fail2;    // fail  重击后摇
}


// 竞技模式对敌人攻击类型
public class ArenaAttackEvent : GameEvent
{
    /// <summary>
    /// Handed to the GameEvent base, so every instance carries this same tag.
    /// </summary>
    public const string EVT_TAG = "ArenaAttackEvent";
    public EAttackType eType;

    public ArenaAttackEvent(EAttackType _eType) : base(EVT_TAG) 
    {
        eType = _eType;
    }
}

// 血量变化通知
public class ArenaBloodEvent : GameEvent
{
    public const string EVT_TAG = "ArenaBloodEvent";
    public EArenaData eCamp;
    public int nBlood;
    public bool bIsByCrit;
    public int chooseSide;

    /// <summary>
    /// side defaults to 0 when omitted.
    /// </summary>
    public ArenaBloodEvent(EArenaData eParam, int nBlood, bool bCrit, int side = 0) : base(EVT_TAG)
    {
        this.eCamp = eParam;
        this.nBlood = nBlood;
        this.bIsByCrit = bCrit;
        this.chooseSide = side;
    }
}
