/*
 * Knocks an obstacle away. OnStart launches it along the player's forward, tilted up, and plays a
 * hit sound. Each fixed step then moves and shrinks it until it goes back to the pool. OnEnable
 * clears the flight so a pooled copy starts at rest.
 */
using UnityEngine;

public class ObstructManager : MonoBehaviour
{
	public float speed =1000f;

	Vector3 direction;
	
	bool startFly = false;
	public AudioClip clip;
	
	void Awake()
	{
		direction = Vector3.forward + Vector3.up * 0.25f;
	}
	
	void FixedUpdate()
	{
		if(Player.self==null||Player.self.CheckGamePauseWithoutPlayerDead()) return;
		if(startFly)
		{
			// Adding the player's curSpeed each step keeps the obstacle ahead of the moving
			// player.
			transform.position += direction * Time.deltaTime * speed + Player.self.transform.forward * Player.self.curSpeed;
			
			gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, Vector3.zero, Time.deltaTime * 1.2f);
			
			// Starting at scale 1 with a 0.02 fixed step, it keeps 97.6% of its scale per step and
			// drops under 0.5 after about 29 steps.
			if(gameObject.transform.localScale.x < 0.5f)
			{
				ObjectPool.self.addObject(gameObject);
				startFly = false;
			}
		}
	}
	
	public void OnStart()
	{
		startFly = true;
		direction = Player.self.transform.forward + Vector3.up * 0.25f;

		if(clip!=null&&GameConfig.gameInterface.IsOpenMusic())
		{
			// Each hit creates its own sound object, parented to AudioManager and registered with
			// it.
			GameObject source=new GameObject("sound_hitobstruct");
			source.transform.parent=AudioManager.self.transform;
			AudioSource audio=(AudioSource)source.AddComponent<AudioSource>();
			audio.clip=clip;
			audio.Play();
			AudioManager.self.AddSound(audio);
		}
    }
	
	void OnEnable()
	{
		startFly = false;
	}
	
	public bool CheckStartFly()
	{
		return startFly;
	}
}
