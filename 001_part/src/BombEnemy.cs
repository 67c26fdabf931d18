/*
 * Drives a bomb enemy as a state machine on top of EnemyBase. Once the player is within
 * activeDistance, it either starts running at once or first plays an intro action; when running,
 * it hops in a gravity arc on reaching the attack distance. A hit goes through OnHurt and OnDead
 * to STATE_HURT, and the registered after-hurt callback then moves it to STATE_BOMB. That state
 * hides the model, plays the explosion particles and recycles the object once the longest particle
 * has had time to finish. EnemyReset clears the visibility and attack flags that the other methods
 * latch.
 */
using UnityEngine;

//炸弹怪属性
public class BombEnemy : EnemyBase
{
	//炸弹怪动作类型
	public enum ActionType
	{
		Action_Bomb_None						=	0,		//无
		Action_Bomb_Effect					=	1,		//特效
		Action_Bomb_Stand 					=	2,		//静止
		Action_Bomb_PatrolLeft				=	3,		//左走
		Action_Bomb_PatrolRight				=	4,		//右走
	};
	
	//炸弹怪动作状态
	public const int
		STATE_ACTION	          		=	1,	//动作
		STATE_BOMB				     	=	2;	//爆炸
		
	//炸弹怪逻辑类型
	public enum RunType
	{
		Run_Bomb_ToPlayer 					= 	0, 		//追向主角
		Run_Bomb_PatrolLeft					= 	1, 		//左走
		Run_Bomb_PatrolRight				= 	2, 		//右走
		Run_Bomb_Forward					= 	3, 		//障碍前方
		Run_Bomb_Back						= 	4, 		//障碍后方
		Run_Bomb_Stand						= 	5, 		//起始静止
	};
		
	/// <summary>
	/// Intro animation names, indexed directly by the ActionType value in InitActionState, so the
	/// array needs an entry at every index a configured action uses (index 4 for PatrolRight).
	/// </summary>
	public string[] actionName;
	
	public GameObject actionEffect;
	public GameObject bombEffect;
	
	public float gravity;
	public float actionEffectTime;

	private float startSpeed; 
	private float maxDuration;
	
	private AudioSource appearSound;
	private AudioSource deadSound;
	private bool isAppearSound;
	private bool isEnemyVisible;
	private bool isAttack;
	
	protected override void Initalization()
	{
		// AftHurtEvent, registered here, is this class's only route into STATE_BOMB and so to the
		// explosion and Recycle.
		SetAfterHurtEvent(new AfterHurt(AftHurtEvent));
		
		// The sound object is optional: if it is not in the scene, deadSound stays null and
		// AftHurtEvent skips playback.
		GameObject obj = GameObject.Find("Music/sound_bomb");
		if(obj != null)
		{
			deadSound = obj.GetComponent<AudioSource>();
		}
	}
	
	private void AftHurtEvent()
	{
		SetState(STATE_BOMB);
		
		if(GameConfig.gameInterface.IsOpenMusic())
		{
			if(deadSound != null) {
				deadSound.Play();
			}
		}
	}
	
	protected override bool CheckEnemyVisible()
	{
		bool visible = GameConfig.GetEnemyDistance(playerTrans, trans) <= activeDistance && !isActiveStop;
		// isEnemyVisible latches, so the starting state is chosen once per reset, on the first
		// frame the bomb is in range; later frames only report visibility.
		if(visible && !isEnemyVisible)
		{
			if(actionType == (int)ActionType.Action_Bomb_None)
			{
				SetState(STATE_TIMEREADY);
			}
			else
			{
				SetState(STATE_ACTION);
			}
			isEnemyVisible = true;
		}
		return visible;
	}
	
	protected override void EnemyLogic()
	{
        if (!isAttack && runType == (int)RunType.Run_Bomb_Forward || runType == (int)RunType.Run_Bomb_ToPlayer)
		{
            // The ternary binds after the ||, so in protected or boss levels the hop starts once
            // the distance is at least attackDistance, and in other levels once it is at most
            // attackDistance.
            if (RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel() ? GameConfig.GetEnemyDistance(playerTrans, trans) >= attackDistance : GameConfig.GetEnemyDistance(playerTrans, trans) <= attackDistance)
			{
				// Only a running bomb can start the hop. isAttack stops a second hop for a bomb
				// whose runType is Run_Bomb_Forward, which ApplyAttack sets when the hop ends.
				if(CheckCurrentState(STATE_TIMEREADY))
				{
					isAttack = true;
					animation.gameObject.SetActive(true);
					// Chosen so the vertical motion is symmetric over the clip length: with
					// gravity -20 and a 1 s clip, startSpeed is 10, the bomb peaks at 0.5 s at 2.5
					// units, and it is back at its start height at 1 s.
					startSpeed = -gravity * animation[attackName].length / 2;
					SetState(STATE_ATTACKEREADY);
				}
			}
		}
	}
	
	protected override void EnemyReset()
	{
		playerTrans = GameConfig.GetPlayerTransform();
		
		if(normalAttack.activeSelf)
		{
			normalAttack.SetActive(false);
		}
		
		if(bombEffect.activeSelf)
		{
			bombEffect.SetActive(false);
		}
		
		// Bombs with an intro action start with the model hidden; InitActionState, or the end of
		// the effect action, shows it.
		animation.gameObject.SetActive(actionType == (int)ActionType.Action_Bomb_None);
		gameObject.SetActive(true);
		
		openNormalAttack = false;
		isAppearSound = true;
		isEnemyVisible = false;
		isAttack = false;
		
        if (runType == (int)RunType.Run_Bomb_Stand)
		{
			activeDistance = Player.self.GetStandEnemyActiveDis();
		}
	}
	
	protected override void InitState(int curState, int animationId)
	{
		switch(curState)
		{
		case STATE_ACTION:
			//动作
			InitActionState();
			break;
		case STATE_TIMEREADY:
			//运动
			InitRunState();
			break;
		case STATE_BOMB:
			// The model is hidden and the explosion started here; ApplyBomb then waits out
			// maxDuration before recycling.
			isEnemyDead = true;
			model.SetActive(false);
			PlayBombEffect();
			break;
		}
	}
	
	private void InitActionState()
	{
        if (actionType == (int)ActionType.Action_Bomb_Effect)
		{
			actionEffect.SetActive(true);
			GameConfig.PlayParticle(actionEffect);
		}
		else
		{
			animation.gameObject.SetActive(true);
            if (actionType == (int)ActionType.Action_Bomb_PatrolLeft)
			{
				m_forwardDirection = -Vector3.right;
				trans.forward = m_forwardDirection;
			}
            else if (actionType == (int)ActionType.Action_Bomb_PatrolRight)
			{
				m_forwardDirection = Vector3.right;
				trans.forward = m_forwardDirection;
			}
			
			PlayAnimation(actionName[actionType], false);
		}
	}
	
	private void InitRunState()
	{
        if (runType == (int)RunType.Run_Bomb_ToPlayer)
		{
			SetColliderPoint(playerTrans, 0.0f, -1.0f);
		}
        else if (runType == (int)RunType.Run_Bomb_PatrolLeft)
		{
			m_forwardDirection = -Vector3.right;
			trans.forward = m_forwardDirection;
		}
        else if (runType == (int)RunType.Run_Bomb_PatrolRight)
		{
			m_forwardDirection = Vector3.right;
			trans.forward = m_forwardDirection;
		}
        else if (runType == (int)RunType.Run_Bomb_Forward)
		{
			m_forwardDirection = -playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
        else if (runType == (int)RunType.Run_Bomb_Back)
		{
			m_forwardDirection = playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
		
        if (!RoadManager.self.levelManager.IsWaveDefendLevel() || runType != (int)RunType.Run_Bomb_Stand)
		{
			openNormalAttack = true;
		}
		
		PlayAnimation(runName, false);
	}
	
	protected override void StateLogic(int curState)
	{
		switch(curState)
		{
		case STATE_ACTION:
			ApplyAction();
			break;
		case STATE_TIMEREADY:
			ApplyRun();
			break;
		case STATE_ATTACKEREADY:
			ApplyAttack();
			break;
		case STATE_BOMB:
			//爆炸
			ApplyBomb();
			break;
		}
	}
	
	//炸弹怪动作
	private void ApplyAction()
	{
        if (actionType == (int)ActionType.Action_Bomb_Effect)
		{
			// The effect action is purely timed: after actionEffectTime, the effect is swapped for
			// the model and the bomb starts running.
			if(curTime < actionEffectTime)
			{
				curTime += Time.deltaTime;
			}
			else
			{
				actionEffect.SetActive(false);
				animation.gameObject.SetActive(true);
				SetState(STATE_TIMEREADY);
			}
		}
		else
		{
            if (actionType == (int)ActionType.Action_Bomb_Stand)
			{
				// A standing bomb waits until the player is closer than moveDistance, then starts
				// running.
				if(GameConfig.GetEnemyDistance(playerTrans, trans) < moveDistance)
				{
					SetState(STATE_TIMEREADY);
				}
			}
            else if (actionType == (int)ActionType.Action_Bomb_PatrolLeft)
			{
				if(GameConfig.GetEnemyDistance(playerTrans, trans) < moveDistance)
				{
					SetState(STATE_TIMEREADY);
				}
				else
				{
					trans.position += m_forwardDirection * Time.deltaTime * actionSpeed;
					// offset_x measures leftward travel from the starting point. Walking left
					// raises it to 70; the bomb then turns and walks right until it reaches -70.
					// So the first leg covers 70 units and each later leg 140; at actionSpeed 35,
					// that is 2 s and then 4 s.
					offset_x += Time.deltaTime * actionSpeed;
					if(offset_x >= 70.0f)
					{
						m_forwardDirection *= -1;
						trans.forward = m_forwardDirection;
						actionType = (int)ActionType.Action_Bomb_PatrolRight;
					}
				}
			}
            else if (actionType == (int)ActionType.Action_Bomb_PatrolRight)
			{
				if(GameConfig.GetEnemyDistance(playerTrans, trans) < moveDistance)
				{
					SetState(STATE_TIMEREADY);
				}
				else
				{
					trans.position += m_forwardDirection * Time.deltaTime * actionSpeed;
					offset_x -= Time.deltaTime * actionSpeed;
					if(offset_x <= -70.0f)
					{
						m_forwardDirection *= -1;
						trans.forward = m_forwardDirection;
						actionType = (int)ActionType.Action_Bomb_PatrolLeft;
					}
				}
			}
		}
	}
	
	//炸弹怪运动
	private void ApplyRun()
	{
        // A standing bomb plays its run animation in place. Patrol routes swing between offsets of
        // ±70 as in ApplyAction, but at runSpeed.
        if (runType != (int)RunType.Run_Bomb_Stand)
		{
			trans.position += m_forwardDirection * Time.deltaTime * runSpeed;
		}
		
		if(runType == (int)RunType.Run_Bomb_PatrolLeft)
		{
			offset_x += Time.deltaTime * runSpeed;
			if(offset_x >= 70.0f)
			{
				m_forwardDirection *= -1;
				trans.forward = m_forwardDirection;
				runType = (int)RunType.Run_Bomb_PatrolRight;
			}
		}
        else if (runType == (int)RunType.Run_Bomb_PatrolRight)
		{
			offset_x -= Time.deltaTime * runSpeed;
			if(offset_x <= -70.0f)
			{
				m_forwardDirection *= -1;
				trans.forward = m_forwardDirection;
				runType = (int)RunType.Run_Bomb_PatrolLeft;
			}
		}
	}

	//炸弹怪攻击
	private void ApplyAttack()
	{
		if(curTime < animationTime)
		{
			float curDeltaTime = 0.0f;
			// The last step is clamped so the integrated time totals exactly animationTime. For
			// example, with animationTime 1, curTime 0.98 and a 0.033 s frame, only 0.02 s is
			// integrated.
			if(curTime + Time.deltaTime <= animationTime)
			{
				curDeltaTime = Time.deltaTime;
			}
			else
			{
				curDeltaTime = animationTime - curTime;
			}
			
			// Per step, the displacement is v·dt + g·dt²/2, and then v gains g·dt. This is exact
			// for constant gravity, so the arc's height does not depend on frame rate.
			float lSpace = startSpeed * curDeltaTime + gravity * Mathf.Pow(curDeltaTime, 2) / 2;
			trans.position += Vector3.up * lSpace;
			startSpeed += gravity * curDeltaTime;
			
			curTime += Time.deltaTime;
			// Forward travel uses the full deltaTime along the bomb's facing, so it keeps moving
			// horizontally while it rises and falls.
			trans.position += trans.forward * Time.deltaTime * runSpeed;
		}
		else
		{
            // After the hop, the bomb is switched to Run_Bomb_Forward, so the next run heads along
            // -playerTrans.forward.
            runType = (int)RunType.Run_Bomb_Forward;
			SetState(STATE_TIMEREADY);
		}
	}
	
	//炸弹怪爆炸
	private void ApplyBomb()
	{
		// maxDuration is the longest particle duration found by PlayBombEffect, so the object is
		// recycled only after that much time in STATE_BOMB.
		if(curTime < maxDuration)
		{
			curTime += Time.deltaTime;
		}
		else
		{
			Recycle();
		}
	}
	
	protected override void AfterDeadState()
	{
	}
	
	protected override bool CheckRecyleEnemy()
	{
		// Once the player has passed the bomb, it is recycled; if it was still alive, it is
		// counted as a lost enemy first.
		if(GameConfig.IsMissPlayer(trans.position))
		{
			if(!CheckEnemyDead())
			{
				Player.self.attribute.AddLostEnemy(1);
			}
			return true;
		}
		return false;
	}
	
	//受到攻击
	public override void OnHurt(bool isLeft)
	{
		// A single hit is enough: the kill is counted, the hit sound is played and the combo is
		// updated before OnDead.
		if(!CheckEnemyDead()) {
			Player.self.attribute.AddEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Bomb, 1);
			Player.self.modelControl.HitSound();
			GameConfig.gameInterface.UpdateComboCount(-1);
			OnDead();
		}
	}
	
	//死亡
	public override bool OnDead()
	{
		// A bomb that has not yet been seen cannot be killed, and a dead one is not killed twice.
		if(!CheckEnemyDead() && isEnemyVisible)
		{
			isEnemyDead = true;
			normalAttack.SetActive(false);
			
			if(CheckCurrentState(STATE_ACTION)) {
	        	actionEffect.SetActive(false);
				animation.gameObject.SetActive(true);
	        }
			
			// The bomb is turned to face against the player's forward direction for the hurt
			// state.
			m_forwardDirection = -playerTrans.forward;
			trans.forward = m_forwardDirection;
			
			SetState(STATE_HURT);
			GameConfig.CreateEnemyCoins(this);
			return true;
		}
		return false;
	}
	
	private void PlayBombEffect()
	{
		bombEffect.SetActive(true);
		ParticleSystem[] particle = bombEffect.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < particle.Length; i++)
		{
			if(particle[i] != null) {
                // Systems still playing are cleared and stopped, so that Play restarts them from
                // the beginning.
                if (particle[i].isPlaying)
                {
                    particle[i].Clear();
                    particle[i].Stop();
                }
                particle[i].Play();
				// Mathf.Max keeps the largest value, including any earlier maxDuration: children
				// lasting 0.8 s and 1.5 s give 1.5.
				maxDuration = Mathf.Max(maxDuration, particle[i].duration);
			}
		}
	}
	
	//检查是否静止
	public override bool CheckRunStand()
	{
        return runType == (int)RunType.Run_Bomb_Stand;
	}
}
