/*
 * Serializable spawn settings: enemy type, action/run type pairs, blood-bar visibility.
 */
using UnityEngine;

[System.Serializable]
public class EnumType
{
	public int actionType;
	public int runType;
}

[System.Serializable]
public class EnemyControlInfo 
{
	public ECtrlEnemyType enemyType;
	public EnumType[] enumType;
	public bool showEnemyBlood = true;
}
