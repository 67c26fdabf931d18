/*
 * Drives a stone enemy whose opening ACTION is a fall from flyUpHeight, a combine that plays
 * deadMode's clip backwards, a stand-and-wait or a back-and-forth patrol, before READY or RUN.
 * CheckEnemyVisible starts it the first time the player is within activeDistance, and StateLogic
 * advances the current state, with STATE_ATTACK firing AttackPlayer at a key frame only on defend
 * and spring boss levels. Hits deal rolled damage; survivors enter STATE_HURT and return to RUN
 * through AftHurtEvent, while a lethal hit leads through OnDead to STATE_DEAD and the shatter
 * state, or straight to Recycle during ACTION. StartCameraTutorial plays the attack clip, and
 * EnemyLogic polls until it ends.
 */
using UnityEngine;

public class StoneEnemy : EnemyBase
{	
	public const int STATE_ACTION = 1;
	public const int STATE_READY = 2;
	public const int STATE_DEAD_SHATTER = 3;
	
	//石头行动方式：无(0)/下落(1)/合体(2)/站立(3)/向左巡逻(4)/向右巡逻(5)
	public enum ActionType : int
	{
		/// <summary>
		/// Values index actionName; for Combine the clip is looked up on deadMode's Animation
		/// rather than the model.
		/// </summary>
		Action_Stone_None,
		Action_Stone_Fall,
		Action_Stone_Combine,
		Action_Stone_Stand,
		Action_Stone_PatrolLeft,
		Action_Stone_PatrolRight,
	}
	
	//石头进攻方式：向玩家(0)/向左右(1/2)，即横向正常跑/正向(3)/反向(4)/站立(5)
	public enum RunType : int
	{
		Run_Stone_ToPlayer,
		Run_Stone_PatrolLeft,
		Run_Stone_PatrolRight,
		Run_Stone_Forward,
		Run_Stone_Back,
		Run_Stone_Stand,		
	}
	
	public string[]		 actionName;         //动画名字
	public string  		 readyName;          //准备攻击
    public float flyUpHeight;      //起飞高度	
	public GameObject    deadMode;      	//死亡模型	
	/// <summary>
	/// keyFrame over totalFrame is the fraction of the attack clip at which AttackPlayer fires.
	/// </summary>
	public KeyFrame attackKeyFrame;//攻击帧数

	/// <summary>
	/// Clip length at speed 1; ApplyDeadShatter divides it by deadSpeed.
	/// </summary>
	private float deadTime;		//碎片存在时间	
	/// <summary>
	/// Fall velocity, starting at 0, and the constant acceleration that InitActionState sets for
	/// it.
	/// </summary>
	private float startFallSpeed;
	private float fallAccelerate;	
	public float deadSpeed;		//死亡速度
	private AudioSource deadSound;

	/// <summary>
	/// True from EnemyReset until the first visible call; OnDead does nothing while it is true.
	/// </summary>
	private bool  isDeadModelVisible;    //死亡模型是否可见
	/// <summary>
	/// -1 until ApplyAttack first computes it, then kept until the next reset.
	/// </summary>
	private float attackKeyTime;
	private bool isCameraTutorial;      //是否开始摄像机引导动画
	
	//初始化一些与敌人属性相关的操作
	protected override void Initalization ()
	{
		//设置受到攻击后的行为
		SetAfterHurtEvent(new AfterHurt( AftHurtEvent ));

        GameObject obj = GameObject.Find("Music/enemy_stone_die");
        if (obj != null)
        {
            deadSound = obj.GetComponent<AudioSource>();
        }
	}
	
	//受伤后直接恢复为跑模式
	private void AftHurtEvent()
	{
		// Patrolling stones switch to homing after a hit, so InitRunState aims them at the player.
		if( runType == (int)RunType.Run_Stone_PatrolLeft || runType == (int)RunType.Run_Stone_PatrolRight )
		{
			runType = (int)RunType.Run_Stone_ToPlayer;
		}
		SetState(STATE_RUN);
	}
	
	//检查敌人是否显示
	protected override bool CheckEnemyVisible ()
	{
		bool isVisible = GameConfig.GetEnemyDistance( playerTrans, trans ) <= activeDistance 
			&& isActiveStop == false;
		// Combine stones, locked in EnemyReset, show deadMode here so ACTION can play its clip on
		// it.
		if ( isVisible && isDeadModelVisible )
		{
			isDeadModelVisible = false;
			if( isModelInvisibleLocked == true )
			{
				deadMode.SetActive(true);
			}
			if( actionType == (int)ActionType.Action_Stone_None )
			{
				SetState(STATE_RUN);
			}
			else
			{
				SetState(STATE_ACTION);
			}
		}
		return isVisible;
	}
	
	//继续敌人的逻辑
	protected override void EnemyLogic ()
	{
		if( isCameraTutorial ) UpdateCameraTutorial();
	}
	
	//重置为初始状态
	protected override void EnemyReset ()
	{
		playerTrans = GameConfig.GetPlayerTransform();
		deadMode.SetActive(false);
		
		if( normalAttack.activeSelf )
		{
			normalAttack.SetActive(false);
		}
		
		GameConfig.gameInterface.ResetBlood(blood,hitpoint,level);
		gameObject.SetActive(true);
		// Only Combine locks the model invisible until its action finishes.
		isModelInvisibleLocked = actionType == (int)ActionType.Action_Stone_Combine;
		isDeadModelVisible = true;
		if( runType == (int)RunType.Run_Stone_Stand )
		{
			activeDistance = Player.self.GetStandEnemyActiveDis();
		}
		
		attackKeyTime = -1;
		isCameraTutorial = false;
	}
	
	//根据状态初始化
	protected override void InitState ( int curState, int animationId )
	{
		switch ( curState )
		{
			case STATE_ACTION: InitActionState();    break;
			case STATE_READY: PlayAnimation(readyName,false); break;
			case STATE_RUN   : InitRunState();     break;
			case STATE_DEAD_SHATTER:
				model.SetActive(false);
				deadMode.SetActive(true);
				Animation deadAni = deadMode.GetComponent<Animation>();
				deadAni.Stop();
				// Speed is set before Play, so playback takes length over deadSpeed seconds while
				// deadTime keeps the unscaled length.
				deadAni[deadAni.clip.name].speed = deadSpeed;
				deadAni.Play(deadAni.clip.name);
				deadTime = deadAni[deadAni.clip.name].length;
			break;
		}
	}

	//初始化行动状态	
	private void InitActionState()
	{
		if( actionType == (int)ActionType.Action_Stone_Combine )
		{
			// The clip starts at its end with speed -1, and animationTime takes its length so
			// ApplyAction waits for the full reverse playback.
			Animation modelAni = deadMode.GetComponent<Animation>();
			animationTime = modelAni[actionName[actionType]].length;
			modelAni[actionName[actionType]].time = animationTime;
			modelAni[actionName[actionType]].speed = -1;
			modelAni.Play(actionName[actionType]);
		}
		else if( actionType == (int)ActionType.Action_Stone_PatrolLeft )
		{
			// Patrols use the world left and right axes, not the player's.
			m_forwardDirection = Vector3.left;
			trans.forward = m_forwardDirection;
			PlayAnimation( actionName[actionType],false );
		}
		else if( actionType == (int)ActionType.Action_Stone_PatrolRight )
		{
			m_forwardDirection = Vector3.right;
			trans.forward = m_forwardDirection;
			PlayAnimation( actionName[actionType],false );			
		}
		else
		{
			PlayAnimation( actionName[actionType],false );
			// Constant acceleration 2h/T² downward brings the stone from rest down h in T.
			// Example: h 10 and T 1 give -20 and -20, and -20 times 1² over 2 is -10.
			float accelerateSpeed = -2 * flyUpHeight / animationTime;
			fallAccelerate = accelerateSpeed / animationTime;
			startFallSpeed = 0;
			if( actionType == (int)ActionType.Action_Stone_Fall )
			{
				// Raised first so the fall ends back at the spawn height.
				transform.position  += transform.up * flyUpHeight;
			}
		}
	}
	
	//初始化跑
	private void InitRunState()
	{
		if( runType == (int)RunType.Run_Stone_ToPlayer )
		{
			SetColliderPoint( playerTrans,0, -1f);
		}
		else if( runType == (int)RunType.Run_Stone_PatrolLeft )
		{
			m_forwardDirection = Vector3.left;
			trans.forward = m_forwardDirection;
		}
		else if( runType == (int)RunType.Run_Stone_PatrolRight )
		{
			m_forwardDirection = Vector3.right;
			trans.forward = m_forwardDirection;
		}
		else if( runType == (int)RunType.Run_Stone_Forward )
		{
			m_forwardDirection = -playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
		else if( runType == (int)RunType.Run_Stone_Back )
		{
			m_forwardDirection = playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
		
		// The attack is not switched on only for Run_Stone_Stand stones on wave-defend levels.
		if( RoadManager.self.levelManager.IsWaveDefendLevel() == false || runType != (int)StoneEnemy.RunType.Run_Stone_Stand )
		{
			openNormalAttack = true;
		}
		PlayAnimation( runName,false );
	}
	
	//根据状态进入
	protected override void StateLogic ( int curState )
	{
		switch ( curState )
		{
			case STATE_ACTION: ApplyAction();       break;
			case STATE_READY: ApplyReady();      break;
			case STATE_RUN   : ApplyRun();       break;
			case STATE_DEAD_SHATTER: ApplyDeadShatter(); break;
			case STATE_ATTACK: ApplyAttack(); break;
		}
	}
	
	//石头的动作类型行为
	private void ApplyAction()
	{
		// Stand waits in place until the player is within moveDistance.
		if( actionType == (int)ActionType.Action_Stone_Stand )
		{
			if( GameConfig.GetEnemyDistance( playerTrans, trans ) < moveDistance )
			{
				SetState(STATE_RUN);
			}
		}
		else if( actionType == (int)ActionType.Action_Stone_PatrolLeft )
		{
			if( GameConfig.GetEnemyDistance( playerTrans, trans ) < moveDistance )
			{
				SetState(STATE_RUN);
			}
			else
			{
				// offset_x rises while moving left and falls while moving right; reversing at 70
				// and -70 gives 140-unit legs. Example: actionSpeed 20 from 0 turns after 3.5 s,
				// then every 7 s.
				trans.position += m_forwardDirection * Time.deltaTime * actionSpeed;
				offset_x += Time.deltaTime * actionSpeed;
				if( offset_x >= 70 )
				{
					m_forwardDirection *= -1;
					trans.forward = m_forwardDirection;
					// Switching actionType sends the next call into the opposite branch.
					actionType = (short)ActionType.Action_Stone_PatrolRight;
				}
			}
		}
		else if( actionType == (int)ActionType.Action_Stone_PatrolRight )
		{
			if( GameConfig.GetEnemyDistance( playerTrans, trans ) < moveDistance )
			{
				SetState(STATE_RUN);
			}
			else
			{
				trans.position += m_forwardDirection * Time.deltaTime * actionSpeed;
				offset_x -= Time.deltaTime * actionSpeed;
				if( offset_x <= -70 )
				{
					m_forwardDirection *= -1;
					trans.forward = m_forwardDirection;
					actionType = (short)ActionType.Action_Stone_PatrolLeft;
				}
			}
		}
		else
		{
			if( curTime < animationTime )
			{
				if( actionType == (int)ActionType.Action_Stone_Fall )
				{
					float fixTime = curTime+Time.deltaTime <= animationTime ? Time.deltaTime : animationTime-curTime;
					// Displacement v·dt + a·dt²/2 followed by v += a·dt keeps the total exact
					// however frames split the time, with fixTime clamping the last step.
					trans.position += Vector3.up * (startFallSpeed * fixTime + fallAccelerate*Mathf.Pow(fixTime,2)/2);
					startFallSpeed += fallAccelerate * fixTime;
				}
				curTime += Time.deltaTime;
			}
			else
			{
				//转变为冲刺状态
				if( actionType == (int)ActionType.Action_Stone_Combine )
				{
					// Combine ends by unlocking and restoring the model and goes straight to RUN;
					// a fall goes through READY.
					isModelInvisibleLocked = false;
					deadMode.SetActive(false);
					model.SetActive(true);				
					SetState(STATE_RUN);
				}
				else
				{
					SetState(STATE_READY);
				}
			}
		}
	}
	
	//准备动作
	private void ApplyReady ()
	{
		if ( curTime < animationTime )
		{
			curTime += Time.deltaTime;
		}
		else
		{
			//转变为冲刺状态
			SetState(STATE_RUN);
		}
	}

	//奔跑动作
	private void ApplyRun ()
	{
		if( runType != (int)RunType.Run_Stone_Stand )
		{
			trans.position += m_forwardDirection * Time.deltaTime * runSpeed;
		}
		// Patrol runs reverse at the same ±70 bounds, counted with runSpeed.
		if( runType == (int)RunType.Run_Stone_PatrolLeft )
		{
			offset_x += Time.deltaTime * runSpeed;
			if( offset_x >= 70 )
			{
				m_forwardDirection *= -1;
				trans.forward = m_forwardDirection;
				runType = (int)RunType.Run_Stone_PatrolRight;
			}
		}
		else if( runType == (int)RunType.Run_Stone_PatrolRight )
		{
			offset_x -= Time.deltaTime * runSpeed;
			if( offset_x <= -70 )
			{
				m_forwardDirection *= -1;
				trans.forward = m_forwardDirection;
				runType = (int)RunType.Run_Stone_PatrolLeft;
			}
		}
	}
	
	//死亡破碎状态
	private void ApplyDeadShatter ()
	{
		// Waits the scaled clip length plus 0.5 s: length 2 and deadSpeed 2 give 1.5 s.
		if( curTime < deadTime/deadSpeed + 0.5f )
		{
			curTime += Time.deltaTime;
		}
		else
		{
			Recycle();
		}
	}
	
	//攻击
	private void ApplyAttack ()
	{
		// On other levels the attack state does nothing here.
		if( RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel() )
		{
			if( attackKeyTime == -1 )
			{
				// Example: animationTime 1.2, keyFrame 10 and totalFrame 30 give 0.4 s. A result
				// of 0 becomes 0.01 so the strict check against a curTime of 0 can still pass.
				attackKeyTime = animationTime * attackKeyFrame.keyFrame / attackKeyFrame.totalFrame;
				if( attackKeyTime == 0 ) attackKeyTime = 0.01f;
			}
			if( curTime < attackKeyTime )
			{
				curTime += Time.deltaTime;
				if( curTime >= attackKeyTime )
				{
					// Fires once, in the call where curTime crosses the key time.
					AttackPlayer();
				}
			}
		}
	}
	
	protected override void AfterDeadState()
	{
		SetState(STATE_DEAD_SHATTER);
	}
	
	//死亡时候播放碎裂的声音和动画效果
	public override bool OnDead()
	{
		if( CheckEnemyDead() == false && isDeadModelVisible == false )
		{
			// A stone still in ACTION is recycled at once, with no death state, sound or coins.
			if( CheckCurrentState(STATE_ACTION) )
			{
				Recycle();
			}
			else
			{
				SetState(STATE_DEAD);
				if( GameConfig.gameInterface.IsOpenMusic() && deadSound!= null)
				{
					deadSound.Play();
				}
				GameConfig.CreateEnemyCoins( this );
			}
			
			// Clearing the flag stops EnemyLogic from polling the tutorial clip.
			isCameraTutorial = false;
			return true;
		}
		return false;
	}
	
	//受到主角的伤害
	public override void OnHurt ( bool isLeft ) 
	{
		//不处于受伤状态
		if( CheckCurrentState(STATE_HURT) == false && CheckEnemyDead() == false )
		{
			GameConfig.gameInterface.UpdateComboCount( -1 );
			// Same roll as the fly enemy: attack plus 0 to 9, plus the attack-wing value, times
			// 1.5 truncated with the double-attack item.
			int blood = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
			blood += UnityEngine.Random.Range(0,10);
			if( Player.self.wingControl.CheckWingType(WingType.WING_ATTACK) )
			{
				blood += (int)(Player.self.wingControl.GetWingValue());
			}
			
			if( ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK) )
			{
				blood = (int)(blood * 1.5f);
			}
			
			Player.self.modelControl.HitSound();
			//血量为0
			if( GameConfig.gameInterface.UpdateBlood(this.blood,blood) )
			{
				OnDead();
				Player.self.attribute.AddEnemyCount( LevelEnemyAttribute.EnemyType.Type_Enemy_Stone,1);
			}
			else
			{
				// A survivor is pushed along the player's forward when activeDistance is negative,
				// otherwise against it.
				if( activeDistance < 0 )
				{
					m_forwardDirection = playerTrans.forward;
				}
				else
				{
					m_forwardDirection = -playerTrans.forward;
				}
				trans.forward = m_forwardDirection;
				SetState( STATE_HURT );
			}
		}
	}
	
	//检查场景移动时是否超过范围就回收对象
	protected override bool CheckRecyleEnemy ()
	{
		// Past the player the stone is recycled, and only a live one counts as lost.
		if( GameConfig.IsMissPlayer( trans.position ) )
		{
			if( CheckEnemyDead() == false )
			{
				Player.self.attribute.AddLostEnemy(1);
			}
			return true;
		}
		return false;
	}
	
	//使用摄像机过场动画
	public void StartCameraTutorial()
	{
		// EnemyLogic checks this flag on each call and restores the run clip once the attack clip
		// stops.
		isCameraTutorial = true;
		PlayAnimation( attackName,false);
	}
	
	//更新摄像机过场动画
	private void UpdateCameraTutorial()
	{
		// Once the legacy Animation component has nothing playing, the run clip resumes.
		if( animation.isPlaying == false )
		{
			isCameraTutorial = false;
			PlayAnimation( runName,false );
		}
	}
	
	public override bool CheckRunStand()
	{
		return runType == (int)RunType.Run_Stone_Stand;
	}
}
