using UnityEngine;

using System;

/// <summary>
/// 怪物信息（攻击力、血量）
/// </summary>
[System.Serializable]
public class BossEnemyInfo
{
	public EnemyControl.EnemyType type;	//不同怪物類型
	public int hp;		//血量
	public int level; //等级
	public int attack;	//攻击力
	public float attackDis;	//攻击距离
	public float runSpeed;	//移动速度
}

[System.Serializable]
public class BossStepConfig
{
	public int bossLastHp;
	public float interval;
	public int maxEnemyCount;
	public BossEnemyInfo[] enemyAttribute;
}
