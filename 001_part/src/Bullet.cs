/*
 * Chooses a target for a homing bullet. FindNearestEnemy scans the children of GameControl.enemys
 * for usable enemies, stores the nearest one as enemy and flags it as a bullet target.
 * CheckEnemyExist later tells the mover whether that target is still set, alive, not recycled and
 * active.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	/// <summary>
	/// 敌人最小距离
	/// </summary>
	public float minDistance;
	
	/// <summary>
	/// 最近的敌人
	/// </summary>
	[HideInInspector]
	public EnemyBase enemy;


	/// <summary>
	/// 检查敌人是否存在
	/// </summary>
	/// <returns><c>true</c>, if enemy exist was checked, <c>false</c> otherwise.</returns>
	public bool CheckEnemyExist()
	{
		return enemy != null && !enemy.CheckEnemyDead() && !enemy.CheckEnemyRecyle() && enemy.gameObject.activeSelf;
	}

	/// <summary>
	/// 寻找最近的敌人
	/// </summary>
	public void FindNearestEnemy()
	{
		EnemyBase minEnemy = null;
		
		float minDis = 0;
		
		int i = 0;

		for (int j = 0, length = GameControl.enemys.transform.childCount; j < length; j++) {
			GameObject enemyObject = GameControl.enemys.transform.GetChild (j).gameObject;
			EnemyBase enemyBase = enemyObject.GetComponent <EnemyBase> ();

			//遍寻所有可用地敌人
			if (enemyBase.CheckEnemyActive()&& !enemyBase.CheckEnemyDead() && !enemyBase.CheckEnemyRecyle() &&
			    !enemyBase.isBulletTarget && !enemyBase.CheckRunStand()) {
				float curDis = GameConfig.GetEnemyDistance(Player.self.transform, enemyBase.transform);
				// Enemies nearer than minDistance are skipped, so it is a lower bound. i counts
				// accepted candidates so the first one seeds the minimum. E.g. minDistance 5 and
				// enemies at 3, 8, 6: 3 is skipped, 8 seeds it, 6 wins.
				if(curDis >= minDistance){
					if(i == 0){
						minDis = curDis;
						minEnemy = enemyBase;
					}else{
						if(minDis > curDis){
							minDis = curDis;
							minEnemy = enemyBase;
						}
					}
					
					i++;
				}
				
				
			}
		}
		
		enemy = minEnemy;
		
		if (enemy != null) {
			// The flag makes later scans skip this enemy, so the next bullet picks a different
			// target.
			enemy.isBulletTarget = true;
		}
	}

}
