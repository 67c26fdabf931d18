using UnityEngine;

public class CollisionTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider collider) {

		EnemyBase enemyBase;

        if (RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel()) {

			// if the enemy checkpoint collides with schoolbus
			if (collider.CompareTag("schoolbus")) {
				
				enemyBase = transform.parent.parent.GetComponent<EnemyBase>();
				
				// if the enemy is not dead, kill it
				if(!enemyBase.CheckEnemyDead()) {
					
					// the enemy attacks the player before it is killed
					enemyBase.AttackPlayer();
					
					// convert enemy to coin when the enemy is killed (since the enemy is not hit by the player)
					GameConfig.AddKillEnemyCount(enemyBase);
					GameConfig.KillOneEnemy(enemyBase);
				}

				return;
			}
			// if the enemy checkpoint collides with playercollider
			else if (collider.CompareTag("playercollider")) {

                if (Player.self.skillManager.IsPlayingSkill()
                    || ItemsFactory.factory.IsItemInvisible()
                    || Player.self.wingControl.CheckWingType(WingType.WING_PROTECTED)) {

                    enemyBase = transform.parent.parent.GetComponent<EnemyBase>();

                    // convert enemy to coin when the enemy is killed (since the enemy is not hit by the player)
                    GameConfig.AddKillEnemyCount(enemyBase);
                    GameConfig.KillOneEnemy(enemyBase);

                    if (ItemsFactory.factory.IsItemProtected()) {
                        ItemsFactory.factory.ClearProtectedItem();
                    } else if (Player.self.wingControl.CheckWingType(WingType.WING_PROTECTED)) {
                        Player.self.wingControl.ReduceWingValue(1);
                        Player.self.modelControl.SetPlayerHurt();
                    }
                }

                return;
            }
        } else {

			if (collider.CompareTag("playercollider")) {
				
				enemyBase = transform.parent.parent.GetComponent<EnemyBase>();

				if(!enemyBase.CheckEnemyDead()) {
					
					if (Player.self.skillManager.IsPlayingSkill()
                        || ItemsFactory.factory.IsItemInvisible()
                        || Player.self.wingControl.CheckWingType(WingType.WING_PROTECTED)
                        || Player.self.wingControl.CheckWingType(WingType.WING_RUSH)) {

						// convert enemy to coin when the enemy is killed (since the enemy is not hit by the player)
						GameConfig.AddKillEnemyCount(enemyBase);
						GameConfig.KillOneEnemy(enemyBase);
						
						if(ItemsFactory.factory.IsItemProtected()) {
							ItemsFactory.factory.ClearProtectedItem();									
                        } else if (Player.self.wingControl.CheckWingType(WingType.WING_PROTECTED)) {
                            Player.self.wingControl.ReduceWingValue(1);
                            Player.self.modelControl.SetPlayerHurt();
                        }						
					} else {																
						
						// if player is not attack skill closed, the player will lose all wings or player's life will reduce 1 point
						enemyBase.AttackPlayer();

                        // if the enemy is bomb, explode the enemy when attack the player
                        if (enemyBase is BombEnemy) {
                            enemyBase.SetState(2);
                        }
                    }
				}

                return;
            }
        }
		
		if (collider.CompareTag("SuperSkill") || collider.CompareTag("follow")) {
			enemyBase = transform.parent.parent.GetComponent<EnemyBase>();
			
			// convert enemy to coin when the enemy is killed (since the enemy is not hit by the player)
			GameConfig.AddKillEnemyCount(enemyBase);
			GameConfig.KillOneEnemy(enemyBase);
			
		}
		else if(collider.CompareTag("Attack")){
			enemyBase = transform.parent.parent.GetComponent<EnemyBase>();
			if(!enemyBase.CheckEnemyDead()){
				Player.self.followMan.PlayAttack();
			}
		}
	}
}
