/*
 * On the first trigger entry after each enable, and only while the level is not completed, stops
 * the player, pauses the camera and activates the pooled spring boss at bossTarget with
 * enemyGroup. Disabling the trigger hides that boss again.
 */
using UnityEngine;

public class SpringBossStopTrigger : MonoBehaviour {
	
	public Transform bossTarget;
	
	public Transform enemyGroup;
	
	private bool isFirstGame;
	
	private void OnTriggerEnter(){
		
		if(!RoadManager.self.levelManager.IsCompleted()){
		
		if(isFirstGame){
			isFirstGame=false;
			
			Player.self.stopRunInBossLevel=true;
			smoothfollow.self.isPauseCamera=true;
			
			CreateSpringBoss();
			}
		}
		
	}
	
	
	private void CreateSpringBoss(){
		ObjectPool.self.springBoss.SetActive(true);
		ObjectPool.self.springBoss.transform.position=bossTarget.position;
		ObjectPool.self.springBoss.transform.rotation=bossTarget.rotation;
		SpringBoss springBoss=ObjectPool.self.springBoss.GetComponent<SpringBoss>();
		springBoss.Initalization();
		springBoss.SetEnemyGroup(enemyGroup);
	}
	
	
	/// <summary>
	/// Re-arms the one-shot trigger each time the object is enabled.
	/// </summary>
	private void OnEnable(){
		isFirstGame=true;
	}
	
	private void OnDisable(){
		if(ObjectPool.self!=null&&ObjectPool.self.springBoss!=null){
			ObjectPool.self.springBoss.SetActive(false);
		}
	}
}
