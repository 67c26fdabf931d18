/*
 * Moves a pooled obstacle forward once the player comes within activeDistance, and returns it to
 * the pool when it falls behind the player or the player's distance check fails. OnEnable records
 * the start position, draws a random distance for the sound and picks which collider faces the
 * player. While active, the obstacle clones a 3D sound object once, parents it to the audio
 * manager and drags it along with the obstacle.
 */
using UnityEngine;

public class ObstructActive : MonoBehaviour 
{
	public float moveSpeed;
	public float activeDistance;
	public string runName;
	public Animation ani;
	public GameObject frontCollider;
	public GameObject backCollider;
	public SideFloatValue soundRange;
	public AudioClip clip;
	
	public ChaseTrigger chaseTrigger;
		
	private Transform trans;
	private bool isActive;
	/// <summary>
	/// A value of -1 lets the obstacle move without limit; any other value stops it once it is that
	/// far from initPosition.
	/// </summary>
	public float moveDistance = -1;
	private UnityEngine.Vector3 initPosition;
	private bool isPlaySound;
	private float soundDis;
	private GameObject sound_dragon;
	private GameObject sound_3D;
	
	void Awake()
	{
		trans = transform;
		sound_3D = GameObject.Find("Music/sound_3D");
	}
	
	void Update () 
	{
		if ( GameConfig.IsGamePause( ) ) return;
		
		if(GameConfig.IsMissPlayer(trans.position))
		{
			ObjectPool.self.addObject(gameObject);
		}
		else if(!isActive)
		{
			if(Vector3.Distance(Player.self.transform.position, trans.position) <= activeDistance)
			{
				isActive = true;
			}
		}
		else 
		{
			if ( !Player.self.CheckRealDistance( ) )
			{
				ObjectPool.self.addObject( gameObject );
			}
			else
			{
				if(moveDistance == -1 || moveDistance > Vector3.Distance(trans.position, initPosition))
				{
					trans.position += trans.forward * Time.deltaTime * moveSpeed;
				}
				
				if(!isPlaySound && clip != null && GameConfig.gameInterface.IsOpenMusic())
				{
					if(Vector3.Distance(Player.self.transform.position, trans.position) <= soundDis)
					{
						isPlaySound = true;
						
						if(sound_3D != null)
						{
							sound_dragon = Instantiate(sound_3D) as GameObject;
							sound_dragon.name = "sound_dragon";
							sound_dragon.transform.position = trans.position;
							sound_dragon.transform.parent = AudioManager.self.transform;
							
							AudioSource audio = sound_dragon.GetComponent<AudioSource>();
							audio.clip = clip;
							audio.Play();
							AudioManager.self.AddSound(audio);
						}
					}
				}
				else if(isPlaySound && sound_dragon != null)
				{
					sound_dragon.transform.position = trans.position;
				}
			}
		}
	}
	
	void OnEnable()
	{
		initPosition = transform.position;
		isActive = false;
		isPlaySound = false;
		// Drawn anew on each enable, so every reuse from the pool may start its sound at a
		// different distance.
		soundDis = Random.Range(soundRange.min, soundRange.max);
		
		ani.Play(runName);
		
		// Uses exact vector equality: only obstacles facing exactly along or exactly against the
		// player's forward get a collider, and any other heading enables neither.
		if(transform.forward == Player.self.transform.forward)
		{
			backCollider.SetActive(true);
			frontCollider.SetActive(false);
		}
		else if(transform.forward == -Player.self.transform.forward)
		{
			backCollider.SetActive(false);
			frontCollider.SetActive(true);
		}
		else
		{
			backCollider.SetActive(false);
			frontCollider.SetActive(false);
		}
	}
}
