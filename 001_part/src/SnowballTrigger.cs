/*
 * Returns itself to ObjectPool when GameConfig.CheckObstructFly accepts the collider, and hurts
 * the player on contact with playercollider.
 */
using UnityEngine;

public class SnowballTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider collider) {
		if(collider.name.Equals("Player"))
			return;
		if (Player.self.m_playerState == PlayerState.dead) {
			return;
		}
		
		if (GameConfig.CheckObstructFly(collider)) {
			if(gameObject.activeSelf){
				if(collider.CompareTag("skill_pet_attack")){
					collider.transform.parent.gameObject.SetActive(false);
				}
			}
			
			ObjectPool.self.addObject(gameObject);
		}
		
		// CurHp is read again after OnHurt, so a hit that leaves it at 0 kills at once.
		if (collider.CompareTag("playercollider")) {
			if (Player.self.attribute.CurHp > 0 ) {
				Player.self.OnHurt(1);
			}
			if (Player.self.attribute.CurHp == 0) {
				Player.self.Dead(true);
			}
			
		}
	}
}
