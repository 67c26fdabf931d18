/*
 * Holds animation clip names and tuning values for an enemy, and controls its Animation component.
 * Awake collects renderers and the Animation component from the relive object, then sets clip
 * speeds chosen by the object's tag. PauseAnimation and ResumeAnimation freeze and restart every
 * clip state, and resuming applies the tag speeds again.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	
	public float addStayTime;
	public float addAttackTime;
	public float timeScale = 0.2f;
	
	public string actionName;
	public string runName;
	public string attackName;
	public string leftHurtName;
	public string rightHurtName;
	
	// settings for the distance of the player when the enemy hits the player
	public float hurtDistance;
	public float hurtHeight;
	public float hurtTime;
	
	public string flyUpName;
	public string flyStayName;
	public string flyHurtName;
	public string fallName;
	public string flyDeadName;
	public string die1Name;
	public string die2Name;
	
	public float backSpeed;
	public float flyStayTime;
	public float stayTime = 5;
	public float attackTime = 1;
	public int jumpPercentage;
	public int flyUpPercentage;
	
	public GameObject relive;
	public GameObject model;
	public Transform headTrans;
	public GameObject blood;
	public GameObject jumpAttack;
	public GameObject normalAttack;
	public GameObject forzen;
	public GameObject deadEffect;
	public GameObject warnEffect;
	public GameObject normalActiveCollider;
	public GameObject[] actionActiveCollider;
	public Transform[] deadTrans;
	
	//for ninja
	public float startStayTime; 
	
	public EnemyManager manager;
	
	[HideInInspector]
	public Renderer[] renderers;
	[HideInInspector]
	public Animation animation;
	[HideInInspector]
	public ParticleSystem[] particles;

	public EnemyAppear enemyAppear;

	public float runSpeed = 80;
	public float flyHeight = 30;
	public float deadDistance;
	public int actionKeyFrame;
	public int totalActionFrame;

	private void Awake() {
		// Both lookups search under relive, not under this object, so relive must be assigned
		// before Awake.
		renderers = relive.GetComponentsInChildren<Renderer>();
		animation = relive.GetComponentInChildren<Animation>();

		ResetAniamtion();
	}

	private void ResetAniamtion() {
		// Tags pick per-clip playback speeds; objects with any other tag keep their clip speeds
		// unchanged.
		if (gameObject.CompareTag ("yelang"))
		{
			animation [runName].speed = 1.40f;
			animation [flyUpName].speed = 2.0f;
			animation [fallName].speed = 2.0f;
		}
		else if (gameObject.CompareTag ("shigui"))
		{
			animation [runName].speed = 1.30f;
			animation [flyUpName].speed = 2.0f;
			animation [fallName].speed = 2.5f;
			
		}
		else if (gameObject.CompareTag ("shuguai"))
		{
			animation [flyUpName].speed = 2.0f;
			animation [fallName].speed = 2.5f;
		}
	}

	public void PauseAnimation() {
		foreach (AnimationState state in animation) {
			// Only states with positive speed are zeroed, so a pause leaves any other speed as it
			// is.
			if (state.speed > 0) {
				state.speed = 0;
			}
		}
	}

	public void ResumeAnimation() {

		bool isResumed = false;

		foreach (AnimationState state in animation) {
			// Every state at speed 0 goes to 1, which wipes the tag-specific speeds set in
			// ResetAniamtion.
			if (state.speed == 0) {
				state.speed = 1;
				isResumed = true;
			}
		}

		// Reapplies the tag speeds, but only if at least one state was resumed.
		if (isResumed) {
			isResumed = false;
			ResetAniamtion();
		}
	}
}
