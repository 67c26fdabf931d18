/*
 * Abstract base for pooled enemies that runs a per-frame state machine, with subclasses supplying
 * the enemy-specific parts. Update checks for a pause through the shared static IEnemyCommon,
 * shows the model when the enemy becomes visible, and recycles it when the subclass says so. It
 * then toggles the edge attack collider, applies the current state and runs the subclass logic.
 * Negative states (hurt, attack, dead) are handled here, and every other value goes to InitState
 * and StateLogic. Reset prepares a pooled instance for reuse, and Recycle hands it back once.
 */
using UnityEngine;

public abstract class EnemyBase : MonoBehaviour {

	public delegate void AfterHurt();
	public delegate void ClearEnemyInfo();

	public const int STATE_NONE = 0;

	/// <summary>
	/// Negative values belong to this class; zero and positive values (such as 1 and 2 in Bomb)
	/// reach the subclass through the default branches of SetState and ApplyState.
	/// </summary>
	public const int STATE_RUN = -1;
	public const int STATE_HURT = -2;
	public const int STATE_ATTACK = -3;
	public const int STATE_DEAD = -4;
	/// <summary>
	/// These aliases share values with the states above, so SetState treats them identically.
	/// </summary>
	public const int STATE_TIMEREADY = STATE_RUN;
	public const int STATE_ATTACKEREADY = STATE_ATTACK;
	public const int STATE_HITDEAD = STATE_DEAD;

	public string runName;
	public string hurtName;
	public string attackName;
	public string deadName;

	public float activeDistance;
	public float moveDistance;
	public float attackDistance;
	public float backDistance;
    public float backDistanceProtected;
    public float actionSpeed;
	public float runSpeed;

	public GameObject model;
	public Animation animation;
	public GameObject normalAttack;
	public GameObject blood;
	public Transform sight;
    // when the enemy model (body) moves, offset the sight (head)
    public float sightOffset;

    // if the enemy can auto attack the player when the player close to it
    public bool checkAutoAttack;

    protected int level;
	protected int hitpoint;
	private int attack;
	private string animationName;

	/// <summary>
	/// Shared by all enemies and used without a null check in Update and Reset, so
	/// RegisterEnemyCommon must run before any enemy is reset or updated.
	/// </summary>
	private static IEnemyCommon enemyCommon;
	private EnemyBase.AfterHurt afterHurt;
	private EnemyBase.ClearEnemyInfo clearEnemyInfo;

	public static void RegisterEnemyCommon(IEnemyCommon enemyCommon) {
		EnemyBase.enemyCommon = enemyCommon;
	}

	[HideInInspector]
	public bool isBulletTarget;
	[HideInInspector]
	public bool isActiveStop;

	protected int actionType;

	protected int runType;
	
	private int curState;
	private int preState;

	/// <summary>
	/// Seconds spent in the current state; SetState sets it back to zero.
	/// </summary>
	protected float curTime;
	/// <summary>
	/// Length of the clip last started by PlayAnimation; it is used as the duration of the hurt and
	/// dead states.
	/// </summary>
	protected float animationTime;
	
	protected Transform trans;
	protected Vector3 m_forwardDirection;

	protected bool isEnemyDead;
	protected bool openNormalAttack;
	protected bool isModelInvisibleLocked;
	protected float offset_x;
	protected bool showBlood;

	protected Transform playerTrans;
	private float m_StartSpeed;
	private float m_Accelerate;
	private float playerMoveSpeed;
	private bool isEnemyRecycle;
	private Vector3 initSightPos;
	

	private void Start() {
		trans = transform;

        // The sight's starting local position is stored so Update can place the sight relative to
        // the body later.
        if (sight != null) {
            initSightPos = sight.localPosition;
        }

        Initalization();
	}
	
	private void Update() {

        // Nothing runs until playerTrans is assigned, which Bomb does in EnemyReset.
        if (playerTrans == null) return;

        int pauseType = enemyCommon.CheckEnemyPause();

        // Any positive pause type skips the whole frame, and type 2 also freezes the current clip;
        // zero or below lets the clip resume.
        if (pauseType > 0) {

            if (pauseType == 2) {
                PauseCurrentAnimation();
            }
            return;
        } else {
            ResumeCurrentAnimation();
        }

        // CheckEnemyVisible is evaluated first on every frame, so its side effects always happen.
        // An enemy whose model is already shown, or that is dead, keeps updating even outside
        // range.
        if (CheckEnemyVisible() || model.activeSelf || CheckEnemyDead()) {

            // isModelInvisibleLocked keeps the model hidden even when the enemy is in range.
            if (!model.activeSelf && !CheckEnemyDead() && !isModelInvisibleLocked) {
                model.SetActive(true);
            } else if (model.activeSelf) {
                // The recycle test runs only while the model is shown, and it ends the frame.
                if (CheckRecyleEnemy()) {
                    Recycle();
                    return;
                }
            }

            if (openNormalAttack && !CheckEnemyDead()) {
                bool visible = enemyCommon.CheckNormalAttackVisible(this);
                if (normalAttack.activeSelf != visible) {
                    normalAttack.SetActive(visible);
                }
				// #region Sight Logic Fixed when the enemy is not in screen, the sight will be a position. Used for attack the player also
                if (visible && sight != null) {
                    sight.position = trans.position + initSightPos - Vector3.forward * sightOffset;
                }
				// #endregion
            }

            ApplyState();
			
			EnemyLogic();

            if (CheckEnemyDead()) return;

            if (checkAutoAttack) {
                Vector3 playerPos = enemyCommon.GetPlayerPosition();
                // The sign of activeDistance flips the test. With a positive value, an enemy 30
                // units ahead on z with attackDistance 40 counts as near (30 <= 40). With a
                // negative value, the z difference must be at least attackDistance.
                bool isNearPlayer = activeDistance < 0 ? trans.position.z - playerPos.z >= attackDistance : trans.position.z - playerPos.z <= attackDistance;

                // An empty attackName turns auto attack off.
                if (!attackName.Equals("") && isNearPlayer) {
                    // An attack starts only when no clip is playing or the enemy is running, so
                    // hurt and attack clips are not cut off.
                    if (!animation.isPlaying || CheckCurrentState(STATE_RUN)) {
                        SetState(STATE_ATTACK);
                    }
                }
            }
        }
	}

	protected abstract void Initalization();
	protected abstract bool CheckEnemyVisible();
	protected abstract void EnemyLogic();
	protected abstract void EnemyReset();
	protected abstract void InitState(int curState, int animationId);
	protected abstract void StateLogic(int curState);
	protected abstract void AfterDeadState();
	protected abstract bool CheckRecyleEnemy();
	public abstract void OnHurt(bool isLeft);
	public abstract bool OnDead();
	public abstract bool CheckRunStand();

	// when player recycles the enemies
	public void Reset(Transform target, float playerMoveSpeed, float offset, bool showBlood) {
		
		curState = 0;
		preState = 0;
		
		isEnemyDead = false;
		isEnemyRecycle = false;
		
		openNormalAttack = false;
		
		isBulletTarget = false;
		
		isActiveStop = false;

        this.showBlood = showBlood;
		
		// Hand the transform and target to the shared helper, then cache the resulting forward
		// direction.
		enemyCommon.SetEnemyTransform(transform, target);

        m_forwardDirection = transform.forward;
		
		// The model starts hidden; Update shows it once CheckEnemyVisible reports the enemy in
		// range.
		if (model.activeSelf) {
			model.SetActive(false);
		}
		
		if (showBlood) {
			if (blood != null) {
				if (!blood.activeSelf) {
					blood.SetActive(true);
				}
				// The blood display is turned 180 degrees for enemies with a negative
				// activeDistance.
				blood.transform.localRotation = Quaternion.Euler(new Vector3(0, activeDistance < 0 ? 180 : 0, 0));
			}
        } else {
            if (blood != null && blood.activeSelf) {
                blood.SetActive(false);
            }
        }
		
		this.playerMoveSpeed = playerMoveSpeed;

		offset_x = offset;
		
		// The subclass reset runs last, after all base fields are cleared.
		EnemyReset();
	}

	public void SetEnemyAttribute(int hitpoint, int attack, int level) {
		this.hitpoint = hitpoint;
		this.attack = attack;
		this.level = level;
	}

	public void SetEnemyEnumType(int actionType, int runType) {
		this.actionType = actionType;
		this.runType = runType;
	}

	public void SetAfterHurtEvent(AfterHurt afterHurt) {
		this.afterHurt = afterHurt;
	}

	public void SetClearEnemyInfo(ClearEnemyInfo clearEnemyInfo) {
		this.clearEnemyInfo = clearEnemyInfo;
	}
	
	public bool CheckBloodVisible() {
		return showBlood;
	}
	
	public void SetState(int newState, int animationId = 0) {
		curState = newState;
		
		switch(curState) {
		case STATE_HURT:
			PlayAnimation(hurtName, true);

            // The protected back distance applies when the enemy faces the same way as the player.
            float backOffset = trans.forward == Player.self.transform.forward ? backDistanceProtected : backDistance;
            // Uniform deceleration that stops after exactly the clip length and covers backOffset;
            // e.g. backOffset 6 and a 1.5 s clip give start speed 8 and acceleration -5.33.
            // PlayAnimation has to run first so animationTime holds the hurt clip length.
            m_StartSpeed = 2 * backOffset / animationTime;
			m_Accelerate = -m_StartSpeed / animationTime;
			break;
		case STATE_ATTACK:
			PlayAnimation(attackName);
			break;
		case STATE_DEAD:
			// Marked dead before the clip plays, so Update skips auto attack and the normal attack
			// toggling from this frame on.
			isEnemyDead = true;

            // close colider for the attack edge collider
            if (normalAttack != null && normalAttack.activeSelf) {
                normalAttack.SetActive(false);
            }

            PlayAnimation(deadName);
			break;
		default:
			InitState(curState, animationId);
			break;
		}
		
		preState = curState;
		// Every state change, including one to the same state, restarts its timer.
		curTime = 0;
	}
	
	private void ApplyState() {
		
		switch(curState) {
		case STATE_HURT:
			ApplyHurt();
			break;
		case STATE_DEAD:
			ApplyDead();
			break;
		case STATE_ATTACK:
		// The attack state has no movement of its own here, so it goes to the subclass like the
		// custom states.
		default:
			StateLogic(curState);
			break;
		}
	}
	
	private void ApplyRun() {
		trans.position += m_forwardDirection * Time.deltaTime * runSpeed;
	}

	private void ApplyHurt() {
		
		if (curTime < animationTime) {
            // && binds tighter than ||, so the enemy is pushed back only when the distance
            // matching its facing is nonzero; the timer runs either way.
            if (backDistance != 0 && trans.forward != Player.self.transform.forward 
                || backDistanceProtected != 0 && trans.forward == Player.self.transform.forward) {
				// The last step is clamped to the clip end, so the total push equals backOffset.
				float duration = curTime + Time.deltaTime <= animationTime ? Time.deltaTime : animationTime - curTime;
				float deltaZ = m_StartSpeed * duration + m_Accelerate * Mathf.Pow(duration, 2) / 2;
				m_StartSpeed += m_Accelerate * duration;
				
				trans.position -= trans.forward * deltaZ;
			}
			curTime += Time.deltaTime;
		} else {
			// A registered afterHurt callback replaces the default return to running.
			if (afterHurt != null) {
				afterHurt();
			} else {
				SetState(STATE_RUN);
			}
		}
	}

	private void ApplyDead() {

		if (curTime < animationTime) {
			curTime += Time.deltaTime;

            // AfterDeadState runs once, on the frame the timer reaches the clip length; later
            // frames do nothing.
            if (curTime >= animationTime) {
				AfterDeadState();
			}
		}
	}

	public void AttackPlayer() {
        // Dead enemies never deal damage.
        if (!CheckEnemyDead()) {
            enemyCommon.AttackPlayer(attack);
        }
    }
	
	public bool CheckCurrentState(int curState) {
		return this.curState == curState;
	}
	
	public bool CheckEnemyActive() {
		return model.activeSelf;
	}
	
	public bool CheckEnemyDead() {
		return isEnemyDead;
	}

    public bool CheckEnemyRecyle() {
        return isEnemyRecycle;
    }

    public void PlayAnimation(string animationName, bool stop = false) {
		// With stop set, a clip that is already playing is stopped so it starts again from the
		// beginning.
		if (stop && animation.IsPlaying(animationName)) {
			StopAnimation();
		}
		
		this.animationName = animationName;
		animationTime = animation[animationName].length;
		animation.Play(animationName);
	}
	
	public void StopAnimation() {
		if (animation.isPlaying) {
			animation.Stop();
		}
	}
	
	private void PauseCurrentAnimation() {
		// Only clips at speed 1 are paused and only clips at speed 0 are resumed, so a clip with
		// any other speed is left alone.
		if (animationName != null && animation[animationName].speed == 1) {
			animation[animationName].speed = 0;
		}
	}
	
	private void ResumeCurrentAnimation() {
		if (animationName != null && animation[animationName].speed == 0) {
			animation[animationName].speed = 1;
		}
	}
	
	// analyze the running direction and running speed when the enemy to the moving ground
	public void SetColliderPoint(Transform playerTrans, float delay, float moveSpeed = -1) {
		
		// -1 means use the player speed given to Reset.
		moveSpeed = moveSpeed == -1 ? this.playerMoveSpeed : moveSpeed;
		
		// Against a standing player the enemy heads straight for the player's current position.
		if(moveSpeed == 0) {
			m_forwardDirection = (playerTrans.position - trans.position).normalized;
			// An enemy with positive activeDistance is never sent along the player's own forward
			// direction; it runs straight back along -forward instead.
			if(activeDistance > 0 && Vector3.Dot(playerTrans.forward, m_forwardDirection) >= 0) {
				m_forwardDirection = -playerTrans.forward;
			}
		} else {
			if(runSpeed > 0) {
				// Predict where the player will be after delay, then find how far s beyond that
				// point the player gets while the enemy runs to the same spot. Equating the two
				// travel times and squaring gives a s² + b s + c = 0.
				Vector3 deltaPos = playerTrans.forward * (moveSpeed * delay);
				Vector3 colliderPoint = playerTrans.position +  deltaPos;
				float a = Mathf.Pow(runSpeed, 2) / Mathf.Pow(moveSpeed, 2) -1;
				float b = 2 * Vector3.Dot(playerTrans.forward, (trans.position - colliderPoint).normalized) * Vector3.Distance(trans.position, colliderPoint);
				float c = -Mathf.Pow(Vector3.Distance(trans.position, colliderPoint), 2);
				float disc = Mathf.Pow(b, 2) - 4 * a * c;
				// E.g. runSpeed 80, moveSpeed 40 and the enemy 30 ahead of colliderPoint give a 3,
				// b 60, c -900 and s 10; both arrive after 0.25 s.
				float distance = (-b + Mathf.Sqrt(disc)) / (2 * a);
				// With equal speeds or no real root, the computed distance is discarded and the
				// enemy runs along -forward.
				m_forwardDirection = a == 0 || disc < 0 ? -playerTrans.forward : (playerTrans.position + deltaPos + playerTrans.forward * distance - trans.position).normalized;
				if(activeDistance > 0 && Vector3.Dot(playerTrans.forward, m_forwardDirection) >= 0) {
					m_forwardDirection = -playerTrans.forward;
				}
			} else {
				m_forwardDirection = -playerTrans.forward;
			}
		}
		// The enemy is turned to face its run direction.
		trans.forward = m_forwardDirection;
	}

	public void Recycle() {
		// Only the first call returns the object and runs the clear callback, which is dropped
		// afterwards so it fires once.
		if (!isEnemyRecycle) {
			isEnemyRecycle = true;


            // deactivate and restore the enemy
            enemyCommon.Invisible(this.gameObject);

			// clear event
			if (clearEnemyInfo != null) {
				clearEnemyInfo();
				clearEnemyInfo = null;
			}
		}
	}
}
