/*
 * Drives a flying enemy that dies from one hit and explodes. The first time the player comes
 * within activeDistance, CheckEnemyVisible starts it in RUN, or in ACTION for a climb, descent or
 * orbit that hands over to RUN. InitRunState enables the normal attack and sets the heading, and
 * ApplyRun then orbits, flies straight or homes on the player. OnHurt counts the kill and calls
 * OnDead, which enters STATE_BOMB; InitState there hides the model and starts the bomb particles,
 * and ApplyBomb recycles the object after the longest particle duration.
 */
using UnityEngine;

public class PlaneEnemy : EnemyBase 
{
	/// <summary>
	/// There is no ready or dash phase: ACTION leads straight to RUN, and STATE_BOMB takes the
	/// place of STATE_DEAD.
	/// </summary>
	public const int STATE_ACTION = 1;
	public const int STATE_BOMB = 2;
	
	//飞机翱翔方式：无(0)/上(1)/下(2)/顺时针(3)/逆时针(4)
	public enum ActionType : int
	{
		/// <summary>
		/// Values 0 to 4 also index actionName, so the clips must follow this order.
		/// </summary>
		Action_Plane_None,
		Action_Plane_Up,
		Action_Plane_Down,
		Action_Plane_RoundCW,
		Action_Plane_RoundAntiCW,
	}
	
	//飞机进攻方式：向玩家(0)/顺时针(1)/逆时针(2)/正向(3)/反向(4)/站立(5)
	public enum RunType : int
	{
		Run_Plane_ToPlayer,
		Run_Plane_RoundCW,
		Run_Plane_RoundAntiCW,
		Run_Plane_Forward,
		Run_Plane_Back,
		Run_Plane_Stand,
	}
	
	public string[] actionName;
	public float   flyUpHeight;			//起飞高度
	public float   radius;          	//半径	
	public GameObject bombEffect;

	/// <summary>
	/// Raised to the longest particle duration by PlayBombEffect; ApplyBomb waits this long.
	/// </summary>
	private float maxDuration;          //特效播放时间
	private AudioSource deadSound;

	/// <summary>
	/// Set on first activation; OnDead ignores calls until it is true.
	/// </summary>
	private bool isEnemyVisible;		//飞机是否已经处于可见状态
	private Vector3 centerPos;
	private Quaternion centerRotate;
	private float rotateSpeed;
	private float angle;
	private Vector3 prePos;
	private bool   isPlayerChanged;
	
	//初始化一些与敌人属性相关的操作
	protected override void Initalization ()
	{
        // A missing sound object leaves deadSound null, and OnDead checks for that.
        GameObject obj = GameObject.Find("Music/sound_bomb");
        if (obj != null)
        {
            deadSound = obj.GetComponent<AudioSource>();

        }
	}
	
	//检查敌人是否可视
	protected override bool CheckEnemyVisible ()
	{
		bool isVisible = GameConfig.GetEnemyDistance( playerTrans, trans ) <= activeDistance 
			&& isActiveStop == false;
		// Only the first visible call acts: None starts in RUN, any other action type in ACTION.
		if ( isVisible && isEnemyVisible == false )
		{
			isEnemyVisible = true;
			if( actionType == (int)ActionType.Action_Plane_None )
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
	
	//继续敌人逻辑
	protected override void EnemyLogic ()
	{
	}
	
	//重置飞机的一切属性
	protected override void EnemyReset ()
	{
		playerTrans = GameConfig.GetPlayerTransform();
		if( normalAttack.activeSelf ) normalAttack.SetActive(false);
		// Hidden again so a reused plane does not start with the last explosion showing.
		if( bombEffect.activeSelf ) bombEffect.SetActive(false);
		gameObject.SetActive(true);
		
		if( actionType == (int)ActionType.Action_Plane_Down )
		{
			transform.position  += Vector3.up * flyUpHeight;
		}
		
		centerPos = transform.position + playerTrans.forward * radius;
		centerRotate = transform.rotation;
		// Same step formula as the orbit: actionSpeed 10 and radius 5 give about 11.46 degrees per
		// step.
		rotateSpeed = actionSpeed * 180 / (Mathf.Pow(radius,2)*Mathf.PI) / 2;
		isEnemyVisible = false;
		angle = 0;
		if( runType == (int)RunType.Run_Plane_Stand )
		{
			activeDistance = Player.self.GetStandEnemyActiveDis();
		}
		isPlayerChanged = false;
	}
	
	//根据状态初始化
	protected override void InitState ( int curState, int animationId )
	{
		switch ( curState )
		{
			case STATE_ACTION: PlayAnimation(actionName[actionType],false);    break;
			case STATE_RUN : InitRunState();    					break;
			case STATE_BOMB:
				// Entering the bomb state marks the enemy dead and swaps the model for the
				// explosion.
				isEnemyDead = true;
				model.SetActive(false);
				PlayBombEffect();
			break;
		}
	}
	
	private void InitRunState()
	{
		// The attack is not switched on only for Run_Plane_Stand planes on wave-defend levels.
		if(RoadManager.self.levelManager.IsWaveDefendLevel() == false || runType != (int)PlaneEnemy.RunType.Run_Plane_Stand )
		{
			openNormalAttack = true;
		}
		
		if( runType == (int)RunType.Run_Plane_ToPlayer )
		{
			// Homing is aimed once here; ApplyRun re-aims when a player boost starts or ends.
			SetColliderPoint( playerTrans,0, -1f);
		}
		else if( runType == (int)RunType.Run_Plane_Forward ) 
		{
			m_forwardDirection = -playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
		else if( runType == (int)RunType.Run_Plane_Back )
		{
			m_forwardDirection = playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
		PlayAnimation(runName,false);
	}
	
	//根据状态进入
	protected override void StateLogic ( int curState )
	{
		switch ( curState )
		{
			case STATE_ACTION: ApplyAction();       	break;
			case STATE_RUN: ApplyRun();					break;
			case STATE_BOMB: ApplyBomb();				break;
		}
	}
	
	
	//飞机的动作类型行为
	private void ApplyAction()
	{
		// Orbit actions hand over to RUN once the player is within moveDistance, whatever the run
		// type.
		if( actionType == (int)ActionType.Action_Plane_RoundCW )
		{
			if( GameConfig.GetEnemyDistance( playerTrans, trans ) < moveDistance )
			{
				SetState(STATE_RUN);
			}
			else
			{
				angle -= rotateSpeed;
				if( angle <= -360 )
				{
					angle += 360;
				}
				Vector3 newPos = centerPos + centerRotate * Quaternion.Euler( 0f, angle, 0f ) * Vector3.forward * radius;
				trans.position = newPos;
				trans.forward = (newPos - prePos).normalized;
				prePos = newPos;
			}
		}
		else if( actionType == (int)ActionType.Action_Plane_RoundAntiCW )
		{
			if( GameConfig.GetEnemyDistance( playerTrans, trans ) < moveDistance )
			{
				SetState(STATE_RUN);
			}
			else
			{
				angle += rotateSpeed;
				if( angle >= 360 )
				{
					angle -= 360;
				}
				Vector3 newPos = centerPos + centerRotate * Quaternion.Euler( 0f, angle, 0f ) * Vector3.forward * radius;
				trans.position = newPos;
				trans.forward = (newPos - prePos).normalized;
				prePos = newPos;
			}
		}
		else
		{
			if( curTime < animationTime )
			{
				// fixTime clamps the last step so the climb or descent totals exactly flyUpHeight.
				float fixTime = curTime+Time.deltaTime <= animationTime ? Time.deltaTime : animationTime-curTime;
				if( actionType == (int)ActionType.Action_Plane_Up )
				{
					trans.position += Vector3.up * (flyUpHeight * fixTime/animationTime);
				}
				else if( actionType == (int)ActionType.Action_Plane_Down )
				{
					trans.position -= Vector3.up * (flyUpHeight * fixTime/animationTime);
				}
				curTime += Time.deltaTime;
			}
			else
			{
				//转变为冲刺状态
				SetState(STATE_RUN);
			}
		}
	}
	
	//跑动状态
	private void ApplyRun ()
	{
		// Orbiting in RUN continues from the centre and angle left by ACTION.
		if ( runType == (int)RunType.Run_Plane_RoundCW )
		{
			angle -= rotateSpeed;
			if( angle <= -360 )
			{
				angle += 360;
			}
			Vector3 newPos = centerPos + centerRotate * Quaternion.Euler( 0f, angle, 0f ) * Vector3.forward * radius;
			trans.position = newPos;
			trans.forward = (newPos - prePos).normalized;
			prePos = newPos;
		}
		else if( runType == (int)RunType.Run_Plane_RoundAntiCW )
		{
			angle += rotateSpeed;
			if( angle >= 360 )
			{
				angle -= 360;
			}
			Vector3 newPos = centerPos + centerRotate * Quaternion.Euler( 0f, angle, 0f ) * Vector3.forward * radius;
			trans.position = newPos;
			trans.forward = (newPos - prePos).normalized;
			prePos = newPos;
		}
		else if( runType != (int)RunType.Run_Plane_Stand )
		{
			trans.position += m_forwardDirection * Time.deltaTime * runSpeed;
			if( runType == (int)RunType.Run_Plane_ToPlayer )
			{
				// Re-aim rule as for the fly enemy: boost start uses the boosted speed, boost end
				// uses -1, and the shape-change item wins over the rush wing.
				if( isPlayerChanged && !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) && !Player.self.wingControl.CheckWingType(WingType.WING_RUSH) )
				{
					isPlayerChanged = false;
					SetColliderPoint( playerTrans,0, -1f);
				}
				else if( isPlayerChanged == false )
				{
					if( ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) ) 
					{
						isPlayerChanged = true;
						SetColliderPoint( playerTrans,0, (Player.self.playerSpeed));
					}
					else if( Player.self.wingControl.CheckWingType(WingType.WING_RUSH) )
					{
						isPlayerChanged = true;
						SetColliderPoint( playerTrans,0, (Player.self.wingControl.rushSpeed));
					}
				}
			}
		}
	}
	
	//死亡状态
	private void ApplyBomb ()
	{
		// Recycle follows once the explosion has run maxDuration seconds.
		if( curTime < maxDuration )
		{
			curTime += Time.deltaTime;
		}
		else
		{
			Recycle();
		}
	}
	
	/// <summary>
	/// Left empty because OnDead enters STATE_BOMB directly and never sets STATE_DEAD.
	/// </summary>
	protected override void AfterDeadState()
	{
	}
	
	//检查场景移动时是否超过范围就回收对象
	protected override bool CheckRecyleEnemy ()
	{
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
	
	//受到主角的伤害值 
	public override void OnHurt ( bool isLeft ) 
	{
		// There is no damage roll: one hit counts the kill and calls OnDead.
		if ( CheckEnemyDead() == false )
		{
			Player.self.attribute.AddEnemyCount( LevelEnemyAttribute.EnemyType.Type_Enemy_Plane,1);
			Player.self.modelControl.HitSound();
			GameConfig.gameInterface.UpdateComboCount( -1 );
			OnDead();			
		}
	}

	public override bool OnDead()
	{
		if( CheckEnemyDead() == false && isEnemyVisible )
		{
			isEnemyDead = true;
			// The attack object is hidden so a dying plane no longer hurts the player.
			normalAttack.SetActive(false);
			SetState(STATE_BOMB);
			if( GameConfig.gameInterface.IsOpenMusic() && deadSound!= null)
			{
				deadSound.Play();
			}
			GameConfig.CreateEnemyCoins( this );
			
			return true;
		}
		return false;
	}
	
	//播放飞机爆炸
	private void PlayBombEffect()
	{
		bombEffect.SetActive(true);
		// A playing system is cleared and stopped first so Play restarts it from the beginning;
		// maxDuration ends at the largest duration.
		ParticleSystem[] particles = bombEffect.GetComponentsInChildren<ParticleSystem>();
		for( int i = 0 ; i < particles.Length ; ++i )
		{
			if( particles[i] != null )
			{
				if( particles[i].isPlaying ) 
				{
					particles[i].Clear();
					particles[i].Stop();
				}
				particles[i].Play();
				maxDuration = Mathf.Max( maxDuration,particles[i].duration);
			}
		}
	}
	
	public override bool CheckRunStand()
	{
		return runType == (int)RunType.Run_Plane_Stand;
	}
}
