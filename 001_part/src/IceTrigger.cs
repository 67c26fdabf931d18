/*
 * When anything enters, a live owning enemy is killed, the root IceManager's fly object swapped
 * for its hit particles, and this trigger destroyed.
 */
using UnityEngine;

public class IceTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider collider){
		EnemyManager manager = transform.parent.parent.GetComponent<Enemy>().manager;
		if(!manager.CheckDead()){
			//击杀冰雪魔
			manager.PlayDead(Random.Range(0,2)==0,false);
			IceManager iceManager = transform.root.GetComponent<IceManager>();
			iceManager.playIceHit=true;
			Destroy(iceManager.iceFly);
			//播放雪碎的动画
			iceManager.PlayParticle(iceManager.iceHit);
			Destroy(gameObject);
			
		}
	}
}
