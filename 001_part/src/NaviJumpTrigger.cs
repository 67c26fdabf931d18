using UnityEngine;

/// <summary>
/// Kills the living player on entry while the safe object is inactive, flinging them forward and
/// down.
/// </summary>
public class NaviJumpTrigger : MonoBehaviour {
	
	public GameObject safe;
	
	void OnTriggerEnter()
	{
		if(Player.self.m_playerState == PlayerState.dead)
		{
			return;
		}
		
		if(!safe.activeSelf)
		{
			// The force is 1000 along this trigger's forward and 1500 down.
			Player.self.deathForce = transform.forward * 1000 - transform.up * 1500;
			Player.self.Dead(false);
		}
	}
}
