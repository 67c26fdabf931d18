/*
 * Plain data records: a notice with id, type, title and message, and per-level role stats covering
 * attack, defence, life, rate bonuses, pay config and skill values.
 */
using UnityEngine;

public class NoticeItem {
	public int id;
	public int noticeType;
	public string strTitle;
	public string message;
}

public class RoleLevelProperty{
	public int itemId;
	public int level;
	
	public int attackLevel;
	public int defenseLevel;
	public int lifeLevel;
	
	
	public float attack;
	public float defense;
	public float life;
	
	public float mpValue;
	
	public float coinAddRate;
	public float scoreAddRate;

	public int payConfigId;

	public int skillLevel;
	public int skillRate;
	public int powerLevel;
	public int additionLevel;

	public int TouchAttack;
}
