/*
 * Plays an enemy's death particles and then hands the enemy back to its manager. Update waits
 * while the attached animation is still playing. It then hides the model and blood bar, starts
 * every child particle system, and runs for the longest particle duration. When that time is up it
 * notifies the listener, stops the particles, deactivates itself and calls the manager's Recycle.
 * SetAnimation or SetEnemyDeadListener must supply the enemy before that point.
 */
using UnityEngine;
public class EnemyParticleDead :MonoBehaviour
{

    public IEnemyDeadListener listener = null;
    float duration ;
    ParticleSystem[] particles ;
    float curTime ;	
	Animation ani ;
	Enemy enemy ;

	void Awake () {
		Reset ();
	}
	// Update is called once per frame
	void Update () {
		if(ani!=null&&ani.isPlaying){

		}else if(curTime < duration){
			//要先将enemy消失（除了脚底下的阴影）
			if(curTime==0){
				if(ani!=null){
					ani.gameObject.SetActive(false);
				}
				if(enemy.blood!=null){
					enemy.blood.gameObject.SetActive(false);
				}
				if(enemy.transform.CompareTag("bomb")
				   &&GameConfig.gameInterface.IsOpenMusic()){
					GameObject.Find("Music/sound_bomb").GetComponent<AudioSource>().Play();
				}
				PlayParticle();
			}
			// curTime stays exactly zero only until this first increment, so the hide-and-play
			// setup above runs once per Reset; the bomb sound plays only for enemies tagged bomb
			// when music is enabled.
			curTime += Time.deltaTime;
		}else {
			if(listener!=null){
				listener.callback();
			}
			StopParticle();
			gameObject.SetActive(false);
			enemy.manager.Recycle();
		}
				
	}
	public void Reset(){
		particles = transform.GetComponentsInChildren<ParticleSystem>();
		duration = GetMaxDuration();
		curTime = 0;
	}
	float GetMaxDuration(){
		float longestTime = particles[0].duration;
		for (int i=1;i<particles.Length;i++) {
			longestTime = Mathf.Max(longestTime,particles[i].duration);
		}
		return longestTime;
	}
	void PlayParticle(){
		foreach (ParticleSystem particle in particles) {
			if(particle!=null){
				particle.Play();
			}
		}
	}
	void StopParticle(){
		foreach (ParticleSystem particle in particles) {
			if(particle!=null&&particle.isPlaying){
				particle.Stop();
				particle.Clear();
			}
		}
	}
	public void SetAnimation(Animation ani,Enemy enemy){
		this.ani = ani;
		this.enemy = enemy;
	}
	public void SetEnemyDeadListener(IEnemyDeadListener listener,Enemy enemy){
		this.listener = listener;
		this.enemy = enemy;
	}
}
