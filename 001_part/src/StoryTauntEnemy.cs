/*
 * Drives a rival that idles until StartRun, then runs ahead of the player until it is out of
 * visible range and disables itself. Reset re-enables it and returns it to idle. While idle,
 * FixedUpdate restarts the selected animation whenever it stops.
 */
using UnityEngine;

public class StoryTauntEnemy : MonoBehaviour 
{

	public float runSpeed = 200f;
	
	private Transform trans;
	private bool	isStartRun;
	private ModelControl modelControl;
	
	private Transform heroParent;
	private GameObject hero;
	
	void Awake()
	{
		trans = transform;
	}
	
	void FixedUpdate () 
	{
		if(isStartRun)
		{
			// The step is the player's current speed plus a bonus of runSpeed times delta time;
			// for example, curSpeed 1 with runSpeed 200 at 0.02 s moves 5 units.
			trans.Translate(Vector3.forward * (Player.self.curSpeed + Time.deltaTime * runSpeed));
			if(Vector3.Distance(Player.self.transform.position, trans.position) >= Player.self.enemyVisibleDistance)
			{
				isStartRun = false;
				DestroyHero();
				gameObject.SetActive(false);
			}
		}
		else 
		{
			if(!modelControl.ani.isPlaying)
			{
				PlaySelect();
			}
		}
	}
	
	public void StartRun()
	{
		isStartRun = true;
		PlayRun();
	}
	
	public void Reset()
	{
		gameObject.SetActive(true);
		
		CreateHero();
		PlaySelect();
		isStartRun = false;
	}
	
	void PlaySelect()
	{
		modelControl.PlaySelected();
	}
	
	void PlayRun()
	{
		modelControl.playRun();
	}
	
	void CreateHero()
	{

	}
	
	public void DestroyHero(){
		// Gives the hero back to heroParent only if it is still parented here; the reference is
		// cleared either way.
		if(hero != null)
		{
			if(hero.transform.parent == trans)
			{
				hero.transform.parent = heroParent;
				hero.transform.localPosition = Vector3.zero;
				hero.transform.localRotation = Quaternion.identity;
				hero.transform.localScale 	 = Vector3.one;
				
				hero.SetActive(false);
			}
			
			hero = null;
		}
	}
}
