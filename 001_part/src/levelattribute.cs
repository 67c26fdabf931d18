/*
 * Plain data classes that describe one level and each of its enemies. A LevelAttribute holds the
 * level type, target count, speed, camera and sky values, and a list of LevelEnemyAttribute
 * entries. Its two lookups scan that list in order and return the first entry that matches by
 * model name or by enemy type, or null when nothing matches. LevelEnemyAttribute turns its
 * enemyType into a model name for the name lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

public class LevelAttribute
{
    public enum LevelType { 
        Type_None = 0,
        Type_Coin,
        Type_Distance,
        Type_KillEnemy,
        Type_KillCrow,
        Type_KillBomb,
        Type_KillPlane,
        Type_KillStone,
        Type_KillFly,
        Type_Boss,
        Type_Collection,
        Type_Defend,
        Type_RunAfter,
        Type_Protected,
        Type_StoneDefend,
        Type_WaveDefend,
        Type_BossQTE,
        Type_Reward,
        Type_SpringBoss,
        Type_Chast
    }
    //关卡类型
    public LevelType levelType;
    //敌人属性表
    public List<LevelEnemyAttribute> enemys;
    //目标数值
    public int targetCount;
    public int sceneId;
    public float moveSpeed;//关卡通用移动速度
    public int cameraFar;//相机拉近拉远距离（300为基础数值）
    public float skyScale;//天空盒大小（1表示不变）
    public float skyHeight;//天空盒高度（基于0点）
    public int attackDistance;//道具最近可吸引距离
    public int storyId;
    public int loop;//循环段数
    /// <summary>
    /// 额外参数（{“time”：3.5}）
    /// </summary>
    public string other;

    public int[] lostType;//采集物掉落分布
    public int lostRandom;//采集物掉落概率（满10000）

    public int putWeapon;//关卡开始时是否判断玩家已拥有的武器（0、1）
    public int skillRandom;//释放技能概率（满10000）
    public int[] skillRange;//可判定技能范围出现

    public int[] giftPackage;//该关卡触发的促销礼包，如果为空则无促销礼包

    public string addObject;//关卡添加物体(// 关卡内物体添加(目前仅添加特殊物体:华贵紫鹿(仅第1关)))


    //获取指定敌人的属性
    public LevelEnemyAttribute GetEnemyAttribute(string enemyName)
    {
        // This is a linear scan that returns on the first match, so if two entries share a name
        // only the earlier one is returned. An empty list yields null.
        for (int i = 0; i < enemys.Count; i++)
        {
            // GetEnemyName returns null for types that have no model name, so the null check skips
            // those entries instead of calling Equals on null. Because of this, entries such as
            // Type_Enemy_Boss can never be found by name.
            if (enemys[i].GetEnemyName() != null && enemys[i].GetEnemyName().Equals(enemyName))
                return enemys[i];
        }
        return null;
    }

    //获取指定敌人的属性
    public LevelEnemyAttribute GetEnemyAttribute(LevelEnemyAttribute.EnemyType enemyType)
    {
        // Matching by type also finds entries that have no model name, for example Type_Enemy_Boss
        // or Type_Enemy_SpringBoss. If two entries share a type, the first one wins.
        for (int i = 0; i < enemys.Count; i++)
        {
            if (enemys[i].enemyType == enemyType)
                return enemys[i];
        }
        return null;
    }
}


public class LevelEnemyAttribute
{
    //敌人类型
    public enum EnemyType
    {
        Type_Enemy_None = 0,
        Type_Enemy_Crow,//乌鸦怪
        Type_Enemy_Bomb,//爆炸怪
        Type_Enemy_Plane,//飞机怪
        Type_Enemy_Stone,//投石怪
        Type_Enemy_Fly,//飞行怪
        Type_Enemy_Change,
        Type_Enemy_Boss,
        Type_Enemy_Reverse,
        Type_Enemy_SpringBoss
    }
    public EnemyType enemyType;

    public float actionSpeed;//击杀动作播放速度
    public float runSpeed;//角色移动速度
    public int hitpoint;//可承受打击次数
    public int attack;//攻击力
    public int level;
    public float activeDistance;//触发距离
    public float moveDistance;//关卡内移动距离
    public float attackDistance;
    public int[] waveHp;//波次敌人的血量
    public int[] waveLevel;//波次敌人的等级
    /// <summary>
    /// 获取敌人模型名
    /// </summary>
    /// <returns></returns>
    public string GetEnemyName()
    {
        // Only Crow, Bomb, Plane, Stone and Fly have a model name. Type_Enemy_None, Change, Boss,
        // Reverse and SpringBoss go to the default case and return null, so callers must be ready
        // for null.
        switch (enemyType)
        {
            case EnemyType.Type_Enemy_Crow:
                return "CrowEnemy";
            case EnemyType.Type_Enemy_Bomb:
                return "BombEnemy";
            case EnemyType.Type_Enemy_Plane:
                return "PlaneEnemy";
            case EnemyType.Type_Enemy_Stone:
                return "StoneEnemy";
            case EnemyType.Type_Enemy_Fly:
                return "FlyEnemy";
            default:
                return null;
        }
    }
}
