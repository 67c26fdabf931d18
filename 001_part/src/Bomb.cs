/*
 * An enemy that drops from above once the player comes within activeDistance, then explodes and
 * returns itself to the pool. The first in-range CheckEnemyVisible call enters STATE_ACTION, which
 * lifts the bomb by fallHeight and derives a gravity that brings it down in exactly totalTime.
 * StateLogic then moves it down each frame. A hit or death switches to STATE_EFFECT, which hides
 * the model, plays the explosion particles and calls Recycle once the longest particle duration
 * has passed.
 */
using UnityEngine;

public class Bomb : EnemyBase {

	public const int STATE_ACTION = 1;
	public const int STATE_EFFECT = 2;

	/// <summary>
	/// totalTime is the fall duration in seconds and fallHeight the distance dropped; together they
	/// fix the gravity used in InitState.
	/// </summary>
	public float totalTime;
    public float fallHeight;
    public GameObject deadEffect;
	
	private float deadTime;
	private float startSpeed;
	private float gravity;
	
	private AudioSource deadSound;

    /// <summary>
    /// Latch so the drop starts only once per reuse; EnemyReset clears it.
    /// </summary>
    private bool isEnemyVisible;

	protected override void Initalization() {

        GameObject obj = GameObject.Find("Music/sound_bomb");
        if (obj != null) {
            deadSound = obj.GetComponent<AudioSource>();
        }
    }

    protected override bool CheckEnemyVisible() {

        // A plain distance test against the player, rather than any screen check; the base Update
        // calls this every frame, so the state change below also happens here.
        bool isVisible = Vector3.Distance(Player.self.transform.position, trans.position) <= activeDistance;
        
        if (isVisible && !isEnemyVisible) {
            isEnemyVisible = true;
            SetState(STATE_ACTION);
        }

        return isVisible;
    }

    protected override void EnemyLogic() {
		
	}
	
	protected override void EnemyReset() {
		playerTrans = Player.self.transform;
		
		// deadTime is rebuilt by taking the maximum over particle durations in PlayDeadEffect, so
		// it has to start from zero on every reuse.
		deadTime = 0;

        deadEffect.SetActive(false);

        isEnemyVisible = false;

        gameObject.SetActive(true);
	}

	protected override void InitState(int curState, int animationId) {
		
		switch(curState) {
		case STATE_ACTION:
			startSpeed = 0;
			// Solves fallHeight = gravity * totalTime² / 2 from rest; e.g. fallHeight 10 and
			// totalTime 2 give gravity 5.
			gravity = 2 * fallHeight / Mathf.Pow(totalTime, 2);
			// The bomb is raised by the same height it will fall, so it lands back where it was
			// placed.
			transform.position += Vector3.up * fallHeight;
			break;
		case STATE_EFFECT:
			PlayDeadEffect();
			break;
		}
	}

	private void PlayDeadEffect() {
		model.SetActive(false);
		deadEffect.SetActive(true);
		
		ParticleSystem[] particles = deadEffect.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particles.Length; i++) {
			if(particles[i] != null) {
				if(particles[i].isPlaying) {
					particles[i].Stop();
					particles[i].Clear();
				}
				particles[i].Play();
				// The effect state lasts as long as the longest particle system, e.g. durations
				// 0.5 and 1.2 give deadTime 1.2.
				deadTime = Mathf.Max(deadTime, particles[i].duration);
			}
		}
	}
	
	protected override void StateLogic(int curState) {

		switch(curState) {
		case STATE_ACTION:
			ApplyAction();
			break;
		case STATE_EFFECT:
			ApplyEffect();
			break;
		}
	}
	
	private void ApplyAction() {
		
		if (curTime < totalTime) {
            // The last step is clamped so the summed time is exactly totalTime; e.g. curTime 1.98,
            // deltaTime 0.05, totalTime 2 gives duration 0.02, and the bomb stops exactly
            // fallHeight lower.
            float duration = curTime + Time.deltaTime <= totalTime ? Time.deltaTime : totalTime - curTime;
			float deltaY = startSpeed * duration + gravity * Mathf.Pow(duration, 2) / 2;
			startSpeed += gravity * duration;
            trans.position -= Vector3.up * deltaY;
            curTime += Time.deltaTime;
		}
	}
	
	private void ApplyEffect() {
		
		// Recycle is called on the first frame at or after deadTime.
		if (curTime < deadTime) {
			curTime += Time.deltaTime;
		} else {
			Recycle();
		}
	}
	
	protected override void AfterDeadState() {
		
	}

    protected override bool CheckRecyleEnemy() {
        return GameConfig.IsMissPlayer(trans.position);
    }

    public override void OnHurt(bool isLeft) {
        // Touching the bomb damages the player unless a skill is playing; it explodes in either
        // case.
        if (!Player.self.skillManager.IsPlayingSkill()) {
            AttackPlayer();
        }
        OnDead();
    }

	public override bool OnDead() {

        // Only the first call changes state and plays the sound; later calls return false.
        if (!isEnemyDead) {
            isEnemyDead = true;
            SetState(STATE_EFFECT);
            if (GameConfig.gameInterface.IsOpenMusic() && deadSound != null) {
                deadSound.Play();
            }
            return true;
        } else return false;
    }

	public override bool CheckRunStand() {
		return false;
	}
}
