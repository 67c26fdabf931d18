/*
 * Drives a crow enemy that, once in range, may play an intro action, then runs along a configured
 * route. Near the player it hops upward in a gravity arc, makes a flying attack and resumes
 * running. Hits take randomized damage from its blood bar: a surviving crow plays one of two hurt
 * animations, the second followed by a stun, and any patrol route is switched to chasing the
 * player. A fatal hit goes through OnDead to STATE_HITDEAD, after which AfterDeadState recycles
 * it. Height gained in the hop is kept in curJumpHeight and lowered by gravity in EnemyLogic if
 * the hop is cut short. The static counters, shared by every crow, drive a tutorial for the first
 * nine crows while the pool's tutorial flag is set.
 */
using UnityEngine;

//乌鸦怪属性
public class CrowEnemy : EnemyBase
{
	//乌鸦怪动作类型
	public enum ActionType
	{
		Action_Crow_None						=	0,		//无
		Action_Crow_Effect					=	1,		//动作特效
		Action_Crow_PatrolLeft				=	2,		//左走
		Action_Crow_PatrolRight				=	3,		//右走
		Action_Crow_Stand			     	=	4,		//静止
	};
	
	//乌鸦怪动作状态
	public const int 
		STATE_ACTION				    =	1,	//动作
		STATE_HURTSTAND					=	2,	//被击硬直
		STATE_ATTACKREADY				=	3,	//准备攻击
		STATE_FLYATTACK				    =	4,	//飞行攻击
		STATE_TUTORIAL					=	5;	//新手引导
	
	//乌鸦怪逻辑类型
	public enum RunType
	{
		Run_Crow_ToPlayer 					= 	0,		//追向主角
		Run_Crow_PatrolLeft					= 	1,		//左走
		Run_Crow_PatrolRight				= 	2,		//右走
		Run_Crow_Forward					= 	3,		//障碍前方
		Run_Crow_Back						= 	4,		//障碍后方
		Run_Crow_Stand						= 	5,		//起始静止
	};
	
	/// <summary>
	/// Indexed directly by the ActionType value in InitActionState, so entries are needed up to
	/// index 4 (Stand).
	/// </summary>
	public string[] actionName;						//动作名
	public string hurt1Name;						//受击1
	public string hurt2Name;						//受击2
	public string hurtStandName;					//受击硬直
	public string attackReadyName;					//攻击准备
	public string flyAttackName;					//飞行攻击
	public float gravity;							//重力
	public float bloodTime;							//血量更新时间
	public float deadGravity;						//死亡重力
	
	public GameObject actionEffect;					//动作特效
	public float actionEffectTime;					//动作特效持续时间
	
	private float curJumpHeight;					//当前跳跃高度
	private float startSpeed;						//起始速度
	private bool isAttackReady;						//是否已经进入飞行攻击
	
	private AudioSource appearSound;
	private AudioSource deadSound;
	private bool isAppearSound;
	
	/// <summary>
	/// Static, so these counts are shared by every crow and are not touched by EnemyReset.
	/// </summary>
	public static int crowCount;
	public static int crowDeadCount;
	private bool hasCrowTutorial;
	/// <summary>
	/// A one-shot flag: EnemyReset sets it, and the first EnemyLogic call after that consumes it to
	/// choose the tutorial or normal setup.
	/// </summary>
	private bool checkNormalAttack;
	private bool isFirstTutorial;
	
	//乌鸦怪移动速度
	private float flySpeed;
	
	//乌鸦怪攻击距离
	private float crowAttackDis;
	
	//敌人出现
	private bool isEnemeyVisible;
	
	protected override void Initalization()
	{
		SetAfterHurtEvent(new AfterHurt(AftHurtEvent));
		
		GameObject obj = GameObject.Find("Music/enemy_crow_die");
		if(obj != null)
		{
			deadSound = obj.GetComponent<AudioSource>();
		}
	}
	
	//乌鸦怪受伤结束
	private void AftHurtEvent()
	{
		// hurt1 leads straight back to running. Any other hurt animation, which OnHurt makes
		// hurt2, leads to a stun first.
		if(hurtName.Equals(hurt1Name))
		{
			if(runType == (int)RunType.Run_Crow_PatrolLeft || runType == (int)RunType.Run_Crow_PatrolRight)
			{
				runType = (int)RunType.Run_Crow_ToPlayer;
			}
			SetState(STATE_TIMEREADY);
		}
		else
		{
			SetState(STATE_HURTSTAND);
		}
	}
	
	//检查敌人是否可见
	protected override bool CheckEnemyVisible()
	{
		bool visible = GameConfig.GetEnemyDistance(playerTrans, trans) <= activeDistance && !isActiveStop;
		if(visible && !isEnemeyVisible)
		{
			isEnemeyVisible = true;
			if(actionType == (int)ActionType.Action_Crow_None)
			{
				SetState(STATE_TIMEREADY);
			}
			else
			{
				SetState(STATE_ACTION);
			}
		}
		return visible;
	}
	
	//敌人逻辑
	protected override void EnemyLogic()
	{
		if(checkNormalAttack)
		{
			checkNormalAttack = false;
			// crowCount is only incremented inside this branch, so only the first nine crows
			// processed here check the pool's tutorial flag.
			if(crowCount < 9)
			{
				hasCrowTutorial = ObjectPool.self.isCrowTutoral;
				if(!hasCrowTutorial)
				{
					if(!RoadManager.self.levelManager.IsWaveDefendLevel() || runType != (int)RunType.Run_Crow_Stand)
					{
						openNormalAttack = true;
					}
					flySpeed = runSpeed;
				}
				else
				{
					// A tutorial crow hops in place with flySpeed 0, from a longer range (500 or
					// 450 depending on the pool's levelId), and its normal attack stays closed.
					flySpeed = 0.0f;
					if(ObjectPool.self.levelId == -1)
					{
						crowAttackDis = 500.0f;
					}
					else
					{
						crowAttackDis = 450.0f;
					}
					
					isBulletTarget = true;
				}
				crowCount++;
			}
			else
			{
				if(!RoadManager.self.levelManager.IsWaveDefendLevel() || runType != (int)RunType.Run_Crow_Stand)
				{
					openNormalAttack = true;
				}
				flySpeed = runSpeed;
			}
		}
		
		// Falls are suspended during the attack hop, which tracks its own height. Outside it, any
		// height left over from an interrupted hop is lowered, using deadGravity once the crow is
		// in STATE_HITDEAD.
		if(!CheckCurrentState(STATE_ATTACKREADY))
		{
			float curGravity = CheckCurrentState(STATE_HITDEAD) ? deadGravity : gravity;
			if(curJumpHeight > 0.0f)
			{
				// The step is made positive and clamped to the height that remains. From rest with
				// gravity -30 and a 0.1 s frame, the crow drops 0.15 and startSpeed becomes -3;
				// the next frame it drops 0.45.
				float lSpace = Mathf.Abs(startSpeed * Time.deltaTime + curGravity * Mathf.Pow(Time.deltaTime, 2) / 2);
				if(curJumpHeight >= lSpace)
				{
					trans.position -= Vector3.up * lSpace;
					curJumpHeight -= lSpace;
				}
				else
				{
					trans.position -= Vector3.up * curJumpHeight;
					curJumpHeight = 0;
				}
				startSpeed += curGravity * Time.deltaTime;
			}
		}
		
		//该走的过程才做攻击追击判断
		if(runType == (int)RunType.Run_Crow_Forward || runType == (int)RunType.Run_Crow_ToPlayer)
		{
			// A hop needs the crow to be on the ground, running, and not yet attacked since its
			// last reset. isAttackReady is cleared here, so each crow attacks once per reset.
			if(curJumpHeight == 0.0f && CheckCurrentState(STATE_TIMEREADY) && isAttackReady)
			{
                // The ternary binds after the ||: in protected or boss levels the hop starts at or
                // beyond crowAttackDis, and in other levels at or within it.
                if (RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel() ? GameConfig.GetEnemyDistance(playerTrans, trans) >= crowAttackDis : GameConfig.GetEnemyDistance(playerTrans, trans) <= crowAttackDis)
				{
					isAttackReady = false;
					SetModelVisible(true);
					SetState(STATE_ATTACKREADY);
				}
			}
		}
		
		// bloodTime after entering the death state, the blood bar is hidden.
		if(CheckCurrentState(STATE_HITDEAD) && curTime > bloodTime)
		{
			if(blood.activeSelf)
			{
				blood.SetActive(false);
			}
		}
	}
	
	//敌人重置
	protected override void EnemyReset()
	{
		playerTrans = GameConfig.GetPlayerTransform();
		
		if(normalAttack.activeSelf)
		{
			normalAttack.SetActive(false);
		}
		
		GameConfig.gameInterface.ResetBlood(blood, hitpoint, level);
        // Defend and spring boss levels use a fixed 50. Other levels scale with playTime: for
        // example, a playTime of 1.5 gives 300.
        backDistance = RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel() ? 50.0f : 200.0f * Player.self.playTime;
		
		// Crows with an intro action start hidden; InitActionState or the end of the effect action
		// shows them.
		SetModelVisible(actionType == (int)ActionType.Action_Crow_None);
		
		gameObject.SetActive(true);
		
		curJumpHeight = 0.0f;
		isAttackReady = true;
		openNormalAttack = false;
		isAppearSound = true;
		
		hasCrowTutorial = false;
		checkNormalAttack = true;
		isFirstTutorial = true;
		
		flySpeed = 0.0f;
		
		crowAttackDis = attackDistance;
		
		isEnemeyVisible = false;
		
        if (runType == (int)RunType.Run_Crow_Stand)
		{
			activeDistance = Player.self.GetStandEnemyActiveDis();
		}
	}
	
	private void SetModelVisible(bool visible)
	{
		animation.gameObject.SetActive(visible);
		// The blood bar follows the model only when showBlood is set.
		if(showBlood)
		{
			blood.SetActive(visible);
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
		case STATE_HURTSTAND:
			//硬直
			PlayAnimation(hurtStandName, false);
			break;
		case STATE_ATTACKREADY:
			//攻击准备
			PlayAnimation(attackReadyName, false);
			// As with the bomb's hop, this start speed makes the rise and fall cancel over
			// animationTime. With gravity -20 and a 1 s clip, the crow starts at 10 and peaks at
			// 2.5 units.
			startSpeed = -gravity * animationTime / 2;
			break;
		case STATE_TIMEREADY:
			//运动
			InitRunState();
			break;
		case STATE_FLYATTACK:
			//飞行攻击
			PlayAnimation(flyAttackName, false);
			break;
		case STATE_TUTORIAL:
			PlayAnimation(runName, false);
			break;
		}
	}
	
	//初始化动作状态
	private void InitActionState()
	{
        if (actionType == (int)ActionType.Action_Crow_Effect)
		{
			actionEffect.SetActive(true);
			GameConfig.PlayParticle(actionEffect);
		}
		else
		{
			SetModelVisible(true);
			
            if (actionType == (int)ActionType.Action_Crow_PatrolLeft)
			{
				m_forwardDirection = Vector3.left;
				trans.forward = m_forwardDirection;
			}
            else if (actionType == (int)ActionType.Action_Crow_PatrolRight)
			{
				m_forwardDirection = Vector3.right;
				trans.forward = m_forwardDirection;
			}
			
			PlayAnimation(actionName[actionType], false);
		}
	}
	
	//初始化运动状态
	private void InitRunState()
	{
        if (runType == (int)RunType.Run_Crow_ToPlayer)
		{
			SetColliderPoint(playerTrans, 0.0f, -1.0f);
		}
        else if (runType == (int)RunType.Run_Crow_PatrolLeft)
		{
			m_forwardDirection = Vector3.left;
			trans.forward = m_forwardDirection;
		}
        else if (runType == (int)RunType.Run_Crow_PatrolRight)
		{
			m_forwardDirection = Vector3.right;
			trans.forward = m_forwardDirection;
		}
        else if (runType == (int)RunType.Run_Crow_Forward)
		{
			m_forwardDirection = -playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
        else if (runType == (int)RunType.Run_Crow_Back)
		{
			m_forwardDirection = playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
		
        // Tutorial crows keep the normal attack closed while running. ApplyAttackReady opens it
        // when their tutorial pause begins.
        if (!hasCrowTutorial && (!RoadManager.self.levelManager.IsWaveDefendLevel() || runType != (int)RunType.Run_Crow_Stand))
		{
			openNormalAttack = true;
		}
		
		PlayAnimation(runName, false);
	}
	
	//乌鸦怪状态逻辑
	protected override void StateLogic(int curState){
		switch(curState)
		{
		case STATE_ACTION:
			//动作
			ApplyAction();
			break;
		case STATE_HURTSTAND:
			//硬直
			ApplyHurtStand();
			break;
		case STATE_TIMEREADY:
			//运动
			ApplyRun();
			break;
		case STATE_ATTACKREADY:
			//攻击准备
			ApplyAttackReady();
			break;
		case STATE_FLYATTACK:
			//飞行攻击
			ApplyFlyAttack();
			break;
		}
	}
	
	//动作
	private void ApplyAction()
	{
        if (actionType == (int)ActionType.Action_Crow_Effect)
		{
			if(curTime < actionEffectTime)
			{
				curTime += Time.deltaTime;
			}
			else
			{
				// The effect action is purely timed: after actionEffectTime, the crow is shown and
				// starts running.
				SetState(STATE_TIMEREADY);
				SetModelVisible(true);
				actionEffect.SetActive(false);
			}
		}
		else
		{
            if (actionType == (int)ActionType.Action_Crow_Stand)
			{
				if(GameConfig.GetEnemyDistance(playerTrans, trans) < moveDistance)
				{
					SetState(STATE_TIMEREADY);
				}
			}
            else if (actionType == (int)ActionType.Action_Crow_PatrolLeft)
			{
				if(GameConfig.GetEnemyDistance(playerTrans, trans) < moveDistance)
				{
					SetState(STATE_TIMEREADY);
				}
				else
				{
					trans.position += m_forwardDirection * Time.deltaTime * actionSpeed;
					offset_x += Time.deltaTime * actionSpeed;
					// offset_x measures leftward travel, swinging between 70 and -70. The first
					// leg covers 70 units and each later leg 140.
					if(offset_x >= 70.0f)
					{
						m_forwardDirection *= -1;
						trans.forward = m_forwardDirection;
						actionType = (int)ActionType.Action_Crow_PatrolRight;
					}
				}
			}
            else if (actionType == (int)ActionType.Action_Crow_PatrolRight)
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
						actionType = (int)ActionType.Action_Crow_PatrolLeft;
					}
				}
			}
		}
	}
	
	//硬直
	private void ApplyHurtStand()
	{
		if(curTime < animationTime)
		{
			curTime += Time.deltaTime;
		}
		else
		{
            // After the stun, a patrolling crow switches to chasing the player.
            if (runType == (int)RunType.Run_Crow_PatrolLeft || runType == (int)RunType.Run_Crow_PatrolRight)
			{
                runType = (int)RunType.Run_Crow_ToPlayer;
			}
			
			SetState(STATE_TIMEREADY);
		}
	}
	
	//运动
	private void ApplyRun()
	{
        if (runType != (int)RunType.Run_Crow_Stand)
		{
			trans.position += m_forwardDirection * Time.deltaTime * runSpeed;
		}
		
        if (runType == (int)RunType.Run_Crow_PatrolLeft)
		{
			offset_x += Time.deltaTime * runSpeed;
			if(offset_x >= 70.0f)
			{
				m_forwardDirection *= -1;
				trans.forward = m_forwardDirection;
                runType = (int)RunType.Run_Crow_PatrolRight;
			}
		}
        else if (runType == (int)RunType.Run_Crow_PatrolRight)
		{
			offset_x -= Time.deltaTime * runSpeed;
			if(offset_x <= -70.0f)
			{
				m_forwardDirection *= -1;
				trans.forward = m_forwardDirection;
                runType = (int)RunType.Run_Crow_PatrolLeft;
			}
		}
	}
	
	//攻击准备
	private void ApplyAttackReady()
	{
		if(curTime < animationTime)
		{
			float curDeltaTime = 0.0f;
			// The last step is clamped, so the integrated time totals exactly animationTime, as in
			// the bomb's ApplyAttack.
			if(curTime + Time.deltaTime <= animationTime)
			{
				curDeltaTime = Time.deltaTime;
			}
			else
			{
				curDeltaTime = animationTime - curTime;
			}
			
			float lSpace = startSpeed * curDeltaTime + gravity * Mathf.Pow(curDeltaTime, 2) / 2;
			// curJumpHeight records the height gained, so that EnemyLogic can lower the crow if
			// the hop is interrupted.
			curJumpHeight += lSpace;
			trans.position += Vector3.up * lSpace;
			startSpeed += gravity * curDeltaTime;
			
			curTime += Time.deltaTime;
			trans.position += trans.forward * Time.deltaTime * flySpeed;
		}
		else
		{
			// At the end of the hop, curJumpHeight is zeroed, so no extra fall is applied
			// afterwards.
			curJumpHeight = 0.0f;
			
			if(hasCrowTutorial)
			{
				// The tip is only set if it is not already showing, so several tutorial crows do
				// not re-pause the camera.
				if(GameConfig.gameInterface.GetTipsShowIndex() != (int)TeachingType.TYPE_TEACHING_CROWENEMY)
				{
					GameConfig.gameInterface.SetTipsShowIndex((int)TeachingType.TYPE_TEACHING_CROWENEMY);
					smoothfollow.self.isPauseCamera = true;
				}
				
				SetState(STATE_TUTORIAL);
				openNormalAttack = true;
				m_forwardDirection = -playerTrans.forward;
			}
			else
			{
				SetState(STATE_FLYATTACK);	
			}
		}
	}
	
	//飞行攻击
	private void ApplyFlyAttack()
	{
		if(curTime < animationTime)
		{
			curTime += Time.deltaTime;
		}
		else
		{
			// After the attack, the crow turns against the player's forward direction and runs
			// that way.
			m_forwardDirection = -playerTrans.forward;
			trans.forward = m_forwardDirection;
			
			SetState(STATE_TIMEREADY);
		}
	}
	
	//检查在死亡后的重置
	protected override void AfterDeadState()
	{
		Recycle();
	}
	
	//检查敌人重置
	protected override bool CheckRecyleEnemy()
	{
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
	
	//死亡
	public override bool OnDead()
	{
		// Tutorial crows and crows not yet seen ignore OnDead; OnHurt clears hasCrowTutorial
		// before a fatal call so that one can pass.
		if(!CheckEnemyDead() && !hasCrowTutorial && isEnemeyVisible)
		{
			normalAttack.SetActive(false);
			if(CheckCurrentState(STATE_ACTION)) {
	        	actionEffect.SetActive(false);
				SetModelVisible(true);
	        }
			
			if(GameConfig.gameInterface.IsOpenMusic())
			{
				if(deadSound != null) {
					deadSound.Play();
				}
			}
			
			SetState(STATE_HITDEAD);
			GameConfig.CreateEnemyCoins(this);
			return true;
		}
		return false;
	}
	
	//受到攻击
	public override void OnHurt(bool isLeft)
	{
		// Hits landing during either hurt state or after death are ignored.
		if(!CheckEnemyHurt() && !CheckEnemyDead())
		{
	        GameConfig.gameInterface.UpdateComboCount(-1);
			
			int curAttack = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
	        // Random.Range on ints excludes the upper bound, so 0 to 9 is added. For example: 40 +
	        // 7 = 47, plus a wing value of 5 gives 52, and double attack gives (int)78.0 = 78.
	        curAttack += Random.Range(0, 10);
			if(Player.self.wingControl.CheckWingType(WingType.WING_ATTACK))
			{
				curAttack += (int)Player.self.wingControl.GetWingValue();
			}
	
			if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK))
			{
				curAttack = (int)(curAttack * 1.5f);
			}
			
	        Player.self.modelControl.HitSound();
			
			if(GameConfig.gameInterface.UpdateBlood(blood, curAttack))
			{
				hasCrowTutorial = false;
				OnDead();
				Player.self.attribute.AddEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Crow, 1);
				
				crowDeadCount++;
				// While the crow tip is shown, the first, fourth and ninth kill each clear the
				// tip, resume the camera and play an effect. The ninth also saves the tutorial as
				// done and clears the pool flag.
				if(GameConfig.gameInterface.GetTipsShowIndex() == (int)TeachingType.TYPE_TEACHING_CROWENEMY)
				{
					if(crowDeadCount == 1)
					{
						GameConfig.gameInterface.SetTipsShowIndex(-1);
						smoothfollow.self.isPauseCamera = false;
						AudioManager.self.PlayEffect(20);
					}
					else if(crowDeadCount == 4)
					{
						GameConfig.gameInterface.SetTipsShowIndex(-1);
						smoothfollow.self.isPauseCamera = false;
						AudioManager.self.PlayEffect(21);
					}
					else if(crowDeadCount == 9)
					{
						GameConfig.gameInterface.SetTipsShowIndex(-1);
						smoothfollow.self.isPauseCamera = false;
						ObjectPool.self.SaveCrowTutorial(false);
						ObjectPool.self.isCrowTutoral = false;
						AudioManager.self.PlayEffect(22);
					}
				}
			}
			else
			{
				// The sign of activeDistance selects which way the crow faces while hurt.
				if(activeDistance < 0.0f)
				{
					m_forwardDirection = playerTrans.forward;
				}
				else
				{
					m_forwardDirection = -playerTrans.forward;
				}
				trans.forward = m_forwardDirection;
				
				// Protected and boss levels always use hurt2, which leads to the stun. Other
				// levels pick hurt1 or hurt2 with equal chance, since Random.Range(0, 2) returns 0
				// or 1.
				if(RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel())
				{
					hurtName = hurt2Name;
				}
				else
				{
					hurtName = Random.Range(0, 2) == 0 ? hurt1Name : hurt2Name;
				}
				
				SetState(STATE_HURT);
			}
			// Zeroing the vertical speed makes any fall in EnemyLogic start from rest.
			startSpeed = 0.0f;
		}
	}
	
	//检查乌鸦是否受伤
	private bool CheckEnemyHurt()
	{
		return CheckCurrentState(STATE_HURT) || CheckCurrentState(STATE_HURTSTAND);
	}
	
	public override bool CheckRunStand()
	{
        return runType == (int)RunType.Run_Crow_Stand;
	}
}
