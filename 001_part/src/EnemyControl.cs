/*
 * Editor marker for an enemy spawn point: it draws a gizmo icon and lets its enemy reference be
 * cleared through a callback.
 */
using UnityEngine;

[ExecuteInEditMode]
//敌人控制信息
public class EnemyControl : MonoBehaviour {
	
	public string[] enemysName;
	public EnemyBase enemy;
	[HideInInspector]
	public bool isActiveStop;
	public EnemyControlInfo[] enemyInfo;
	
	public void ClearEnemy()
	{
		enemy.SetClearEnemyInfo(new EnemyBase.ClearEnemyInfo(clearEnemyInfo));
	}
	
	private void clearEnemyInfo()
	{
		enemy = null;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "monster.png");
	}
}
