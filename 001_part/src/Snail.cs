/*
 * A snail obstacle that stands until the player is within distance and then slides along its right
 * axis. A hit from the player, a skill or a chast-tagged collider kicks it away along a direction
 * tilted upward. It flies for the length of the kick clip and then returns to the pool.
 */
using UnityEngine;

public class Snail : MonoBehaviour 
{
	public float flySpeed;
	public float upAngle;
	public string standName;
	public string kickFlyName;
	public Animation ani;
	public float speed;
	public float distance;
	
	private Transform trans;
	private bool isFlyOut;
	private bool isMoveState;
	private float flyTime;
	private UnityEngine.Vector3 m_flyDirection;
	private AudioSource snailSound;
	
	void Awake()
	{
		trans = transform;
		GameObject obj = GameObject.Find("Music/sound_snail");
		if(obj != null)
		{
			snailSound = obj.GetComponent<AudioSource>();
		}
	}
	
	void Update () 
	{
		if ( GameConfig.IsGamePause( ) ) return;
		
		if(isFlyOut)
		{
			if(flyTime > 0)
			{
				flyTime -= Time.deltaTime;
				trans.position += m_flyDirection * Time.deltaTime * flySpeed;
			}
			else
			{
				ObjectPool.self.addObject(gameObject);
			}
		}
		else 
		{
			if(!isMoveState)
			{
				if(Vector3.Distance(Player.self.transform.position, trans.position) <= distance)
				{
					isMoveState = true;
				}
			}
			else
			{
				trans.position += trans.right * Time.deltaTime * speed;
			}
		}
	}
	
	void KickFly()
	{
		if(!isFlyOut)
		{
			isFlyOut = true;
			ani.Play(kickFlyName);
			flyTime = ani[kickFlyName].length;
			// Adds sin(upAngle) times the snail's up to the player's forward. For example, upAngle
			// 30 adds 0.5 up before normalizing, so the flight tilts upward.
			m_flyDirection = ( Player.self.transform.forward + trans.up * Mathf.Sin( upAngle * Mathf.PI / 180f ) ).normalized;
			
			if(snailSound != null && GameConfig.gameInterface.IsOpenMusic())
			{
				snailSound.Play();
			}
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if ( collider.CompareTag( "playercollider" ) || collider.CompareTag( "Skill" ) || collider.CompareTag( "SuperSkill" ) || collider.CompareTag( "chast" ) )
		{
			KickFly();
		}
		else if(collider.CompareTag( "skill_pet_attack" ))
		{
			// A pet attack kicks only a snail that is not already flying, and then hides the
			// attack object's parent.
			if(!isFlyOut)
			{
				KickFly();
				collider.transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	void OnEnable()
	{
		ani.Play(standName);
		isFlyOut = false;
		isMoveState = false;
	}
}
