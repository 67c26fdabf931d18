/*
 * Holds enemy helpers that depend on the player and level type. These cover returning an enemy to
 * the pool, choosing the position enemies target (the school bus in protected and boss levels), a
 * pause level, placing a spawned enemy, applying damage, and deciding whether the player's normal
 * attack reaches an enemy.
 */
using UnityEngine;

public class EnemyCommon : IEnemyCommon
{
	//不可看见
	public void Invisible(GameObject gameObject)
	{
		ObjectPool.self.addObject(gameObject);
	}
	
	//获取主角坐标
	public Vector3 GetPlayerPosition()
	{
		return (RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel() ? Player.self.schoolBus.transform.position : Player.self.transform.position);
	}
	
	//检查敌人暂停
	public int CheckEnemyPause()
	{
		if(Player.self == null || Player.self.superSkillStatus == 1 || Player.self.CheckGamePauseWithoutPlayerDead())
		{
			// The return value is 2 with no player, during the super skill, or when the game is
			// paused for a reason other than the player's death. It is 1 when the game is paused
			// in a protected or boss level, or while a skill is waiting to play. Otherwise it is
			// 0.
			return 2;
		}
		
		if(Player.self.CheckGamePause() && (RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel()) || Player.self.skillManager.waitPlaySkill)
		{
			return 1;
		}
		
		return 0;
	}
	
	//设置敌人位置信息
	public void SetEnemyTransform(Transform transform, Transform target)
	{
		transform.parent = GameControl.enemys.transform;
		transform.position = target.position;
		transform.rotation = target.rotation;
		transform.localScale = target.localScale;
	}
	
	//敌人攻击
	public void AttackPlayer(int lostBlood)
	{
		if(RoadManager.self.levelManager.IsProtectedLevel())
		{
			Player.self.OnBusHurt(lostBlood, true);
		}
		else
		{
			if(Player.self.attribute.CurHp > 0)
			{
				if(Player.self.OnHurt(lostBlood))
				{
					GameConfig.gameInterface.UpdateComboCount(0);
				}
			}
			
			// The HP check is exact, so death is triggered only when HP is exactly zero.
			if (Player.self.attribute.CurHp == 0)
			{
				Player.self.Dead (true);
			}
		}
	}
	
	//判断是否需要攻击处理
	public bool CheckNormalAttackVisible(EnemyBase enemy)
	{
		float distance = GameConfig.GetEnemyDistance(GameConfig.GetPlayerTransform(), enemy.transform);
		bool visible = true;
		// Crows and bombs are matched by GameObject name and cannot be hit while still in their
		// intro action.
		if(enemy.name.Equals("CrowEnemy"))
		{
			visible = !enemy.CheckCurrentState(CrowEnemy.STATE_ACTION);
		}
		else if(enemy.name.Equals("BombEnemy"))
		{
			visible = !enemy.CheckCurrentState(BombEnemy.STATE_ACTION);
		}
		
		if(visible)
		{
			// The sign of Player.self.attackDistance picks the side. If it is negative, enemies at
			// least that far and behind the player (dot ≤ 0) qualify; otherwise, enemies within
			// range and in front (dot ≥ 0) qualify.
			if(Player.self.attackDistance < 0.0f && distance >= Player.self.attackDistance)
			{
				return Vector3.Dot(Player.self.transform.forward, enemy.transform.position - GetPlayerPosition()) <= 0.0f;
			}
			else if(Player.self.attackDistance >= 0.0f && distance <= Player.self.attackDistance)
			{
				return Vector3.Dot(Player.self.transform.forward, enemy.transform.position - GetPlayerPosition()) >= 0.0f;
			}
		}
		return false;
	}
}
