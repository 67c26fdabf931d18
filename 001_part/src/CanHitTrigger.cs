/*
 * When the object named Player enters, copies canHit, turns the player to this trigger's rotation,
 * and switches spline auto-navigation on or off. A boss-protected trigger also starts the boss
 * QTE.
 */
using UnityEngine;

public class CanHitTrigger : MonoBehaviour {

	public bool canHit;
	public bool autoNavigation;
	public SplineController spline;
	public GameObject safe;
	public NaviJumpTrigger jumpTrigger;
	
	[HideInInspector] public bool isProtectedBoss;
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.name.Equals("Player"))
		{
			Player.self.canHit = canHit;
			Player.self.transform.rotation = this.transform.rotation; 
			if (autoNavigation) {
				// Navigation uses the fixed shift of 20 and zeroes the camera's target shift.
				Player.self.EnterNavi (autoNavigation, spline, shift);
				smoothfollow.self.targetShift = 0;
			}
			else {
				Player.self.EnterNavi (false, null, 0);
				// Without navigation, the skill height follows this trigger's y.
				Player.self.skill_y = this.transform.position.y;
			}

			if(isProtectedBoss)
			{
				ObjectPool.self.bossQTE.SetActive(true);
				Player.self.schoolBus.InitBoss();
				Player.self.skillManager.Reset();
			}
		}
	}
	float shift=20;
	/// <summary>
	/// The spline is set up again on every enable.
	/// </summary>
	void OnEnable()
	{
		if (spline != null) {
			spline.Setup(false);
		}
	}
}
