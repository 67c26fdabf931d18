/*
 * Drives a flying enemy on top of EnemyBase's state machine. The first time the player comes
 * within activeDistance, CheckEnemyVisible picks an opening state, and each StateLogic call then
 * moves it from an optional ACTION flight (climb, descend or orbit) through READY and START into
 * RUN, where it orbits, flies straight or homes on the player. InitState sets animations and
 * headings for a newly entered state, while the Apply methods advance curTime, angle and prePos. A
 * surviving hit leads to STATE_HURT and, through the registered AftHurtEvent, back to READY; a
 * lethal one calls OnDead, and AfterDeadState swaps in the deadMode shatter clip before Recycle.
 * EnemyReset recomputes the orbit centre, rotateSpeed and visibility flag from the spawn pose and
 * the player's facing at reset time.
 */
using UnityEngine;
using System;

public class FlyEnemy : EnemyBase 
{
	/// <summary>
	/// These ids sit beside EnemyBase's STATE_RUN, STATE_HURT and STATE_DEAD; InitState and
	/// StateLogic switch on them, so a new state needs a case in both.
	/// </summary>
	public const int STATE_ACTION = 1;
	public const int STATE_READY = 2;
	public const int STATE_START = 3;
	public const int STATE_DEAD_SHATTER = 4;
	
	//飞机翱翔方式：无(0)/上(1)/下(2)/顺时针(3)/逆时针(4)
	public enum ActionType : int
	{
		/// <summary>
		/// Compared with the int actionType and used directly as an index into actionName, so
		/// actionName needs one clip per member in this order.
		/// </summary>
		Action_Fly_None,
		Action_Fly_Up,
		Action_Fly_Down,
		Action_Fly_RoundCW,
		Action_Fly_RoundAntiCW,
	}
	
	//飞机进攻方式：向玩家(0)/顺时针(1)/逆时针(2)/正向(3)/反向(4)/站立(5)
	public enum RunType : int
	{
		/// <summary>
		/// Compared as ints with runType; the two round members orbit in RUN, and AftHurtEvent
		/// turns them into Run_Fly_ToPlayer after a hit.
		/// </summary>
		Run_Fly_ToPlayer,
		Run_Fly_RoundCW,
		Run_Fly_RoundAntiCW,
		Run_Fly_Forward,
		Run_Fly_Back,
		Run_Fly_Stand,
	}
	
	public string[] actionName;
	public string  readyName;
	public string  startName;
	public float   flyUpHeight;			//起飞高度
	public float   radius;          	//半径
	public GameObject deadMode;		  	//死亡模型
	
	/// <summary>
	/// Length of the deadMode clip, read in InitState; ApplyDeadShatter recycles once curTime
	/// reaches it.
	/// </summary>
	private float deadTime;            //碎片存在时间	
	private AudioSource deadSound;

	/// <summary>
	/// Orbit centre fixed in EnemyReset: radius units from the spawn point along the player's
	/// forward vector.
	/// </summary>
	private Vector3 centerPos;
	/// <summary>
	/// Spawn rotation, which orients the orbit circle for every position computed from angle.
	/// </summary>
	private Quaternion centerRotate;
	private bool isEnemyVisible;		//飞机是否已经处于可见状态
	/// <summary>
	/// Orbit angle in degrees; clockwise steps keep it in (-360, 0], anticlockwise steps in [0,
	/// 360).
	/// </summary>
	private float angle;
	/// <summary>
	/// Previous orbit position, used only to turn the enemy along its direction of travel.
	/// </summary>
	private Vector3 prePos;
	private float rotateSpeed;
	/// <summary>
	/// True while the homing target was last set with a boosted player speed, so ApplyRun re-aims
	/// only when a boost starts or ends.
	/// </summary>
	private bool isPlayerChanged;
	
	//初始化一些与敌人属性相关的操作
	protected override void Initalization ()
	{
		//设置受到攻击后的行为
		SetAfterHurtEvent(new AfterHurt( AftHurtEvent ));

        // A missing sound object leaves deadSound null, and OnDead then skips the sound.
        GameObject obj = GameObject.Find("Music/enemy_fly_die");
        if (obj != null)
        {
            deadSound = obj.GetComponent<AudioSource>();
        }
	}
	
	//受伤后盘旋跑改为向玩家跑，并进入准备状态
	private void AftHurtEvent()
	{
		// A hit ends orbiting: round run types become Run_Fly_ToPlayer, so READY aims them at the
		// player through InitActionState.
		if( runType == (int)RunType.Run_Fly_RoundCW || runType == (int)RunType.Run_Fly_RoundAntiCW )
		{
			runType = (int)RunType.Run_Fly_ToPlayer;
		}
		SetState(STATE_READY);
	}
	
	//检查敌人是否可视
	protected override bool CheckEnemyVisible ()
	{
		bool isVisible = GameConfig.GetEnemyDistance( playerTrans, trans ) <= activeDistance 
			&& isActiveStop == false;
		// Only the first visible call picks a start state; isEnemyVisible then stays true until
		// EnemyReset. Example: None with Run_Fly_RoundCW starts orbiting in RUN with attacks on,
		// None with Run_Fly_Forward goes through READY, and any other actionType starts in ACTION.
		if ( isVisible && isEnemyVisible == false )
		{
			isEnemyVisible = true;
			if( actionType == (int)ActionType.Action_Fly_None )
			{
				if( runType == (int)RunType.Run_Fly_RoundCW || runType == (int)RunType.Run_Fly_RoundAntiCW )
				{
					openNormalAttack = true;
					SetState(STATE_RUN);
				}
				else
				{
					SetState(STATE_READY);
				}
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
		deadMode.SetActive(false);
		
		if( normalAttack.activeSelf ) normalAttack.SetActive(false);
		
		GameConfig.gameInterface.ResetBlood(blood,hitpoint,level);
		
		// Defend and spring boss levels set backDistance to 50; other levels keep the existing
		// value.
		if( RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel() )
		{
			backDistance = 50f;
		}
		gameObject.SetActive(true);
		
		if( actionType == (int)ActionType.Action_Fly_Down )
		{
			// Down flights start raised by flyUpHeight so that the descent in ApplyAction ends at
			// the spawn height.
			transform.position  += Vector3.up * flyUpHeight;
		}
		
		centerPos = transform.position + playerTrans.forward * radius;
		centerRotate = transform.rotation;
		// Degrees per orbit step. Example: actionSpeed 10 and radius 5 give 1800 divided by 25π
		// (about 78.54), about 22.92, halved to about 11.46.
		rotateSpeed = actionSpeed * 180 / (Mathf.Pow(radius,2)*Mathf.PI) / 2;
		isEnemyVisible = false;
		angle = 0;
		// Standing enemies take their trigger distance from the player instead of the configured
		// activeDistance.
		if( runType == (int)RunType.Run_Fly_Stand )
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
			case STATE_READY : InitActionState();   break;
			case STATE_START : PlayAnimation(startName,false);    break;
			case STATE_RUN : PlayAnimation(runName,false); break;
			case STATE_DEAD_SHATTER:
				model.SetActive(false);
				deadMode.SetActive(true);
				// Stop before Play restarts the clip from its beginning when the object is reused,
				// and deadTime matches one full playback.
				Animation deadAni = deadMode.GetComponent<Animation>();
				deadAni.Stop();
				deadAni.Play(deadAni.clip.name);
				deadTime = deadAni[deadAni.clip.name].length;
			break;
		}
	}
	
	private void InitActionState()
	{
		PlayAnimation(readyName,false);
		// A negative activeDistance sends a homing enemy straight to RUN, aimed with speed -1 and
		// skipping START; otherwise the aim uses animationTime.
		if( runType == (int)RunType.Run_Fly_ToPlayer )
		{
			if(activeDistance < 0)
			{
				SetColliderPoint( playerTrans, 0, -1f);
				openNormalAttack = true;
				SetState(STATE_RUN);
			}
			else SetColliderPoint(playerTrans, animationTime);
		}
		else if( runType == (int)RunType.Run_Fly_Forward ) 
		{
			// Forward flight heads against the player's facing and Back flight along it; START and
			// RUN then move along m_forwardDirection.
			m_forwardDirection = -playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
		else if( runType == (int)RunType.Run_Fly_Back )
		{
			m_forwardDirection = playerTrans.forward;
			trans.forward = m_forwardDirection;
		}
	}
	
	//根据状态进入
	protected override void StateLogic ( int curState )
	{
		switch ( curState )
		{
			case STATE_ACTION: ApplyAction();       break;
			case STATE_READY: ApplyReady();      break;
			case STATE_START: ApplyStart();        break;
			case STATE_RUN: ApplyRun();     break;
			case STATE_DEAD_SHATTER: ApplyDeadShatter(); break;
		}
	}
	
	
	//飞机的动作类型行为
	private void ApplyAction()
	{
		// Orbiting lasts until the player is within moveDistance; round run types then keep
		// orbiting in RUN with the same centre and angle, and the rest go to READY.
		if( actionType == (int)ActionType.Action_Fly_RoundCW )
		{
			if( GameConfig.GetEnemyDistance( playerTrans, trans ) < moveDistance )
			{
				if( runType == (int)RunType.Run_Fly_RoundCW || runType == (int)RunType.Run_Fly_RoundAntiCW )
				{
					openNormalAttack = true;
					SetState(STATE_RUN);
				}
				else
				{
					SetState(STATE_READY);
				}
			}
			else
			{
				// Example: angle -355 minus 11.46 gives -366.46, which wraps to -6.46.
				angle -= rotateSpeed;
				if( angle <= -360 )
				{
					angle += 360;
				}
				// angle turns Vector3.forward about Y, centerRotate orients it, and radius scales
				// it out from centerPos.
				Vector3 newPos = centerPos + centerRotate * Quaternion.Euler( 0f, angle, 0f ) * Vector3.forward * radius;
				trans.position = newPos;
				// Facing follows the step from the last point to this one, so the enemy looks
				// along its path.
				trans.forward = (newPos - prePos).normalized;
				prePos = newPos;
			}
		}
		else if( actionType == (int)ActionType.Action_Fly_RoundAntiCW )
		{
			if( GameConfig.GetEnemyDistance( playerTrans, trans ) < moveDistance )
			{
				if( runType == (int)RunType.Run_Fly_RoundCW || runType == (int)RunType.Run_Fly_RoundAntiCW )
				{
					openNormalAttack = true;
					SetState(STATE_RUN);
				}
				else
				{
					SetState(STATE_READY);
				}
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
				// fixTime clamps the last step so the total shift equals flyUpHeight: with
				// animationTime 1, curTime 0.95 and deltaTime 0.1, fixTime is 0.05 and the enemy
				// moves 5% of flyUpHeight.
				float fixTime = curTime+Time.deltaTime <= animationTime ? Time.deltaTime : animationTime-curTime;
				if( actionType == (int)ActionType.Action_Fly_Up )
				{
					trans.position += Vector3.up * (flyUpHeight * fixTime/animationTime);
				}
				else if( actionType == (int)ActionType.Action_Fly_Down )
				{
					trans.position -= Vector3.up * (flyUpHeight * fixTime/animationTime);
				}
				curTime += Time.deltaTime;
			}
			else
			{
				SetState(STATE_READY);
			}
		}
	}
	
	//准备动作
	private void ApplyReady ()
	{
		if ( curTime < animationTime )
		{
			curTime += Time.deltaTime;
			// START follows only in the call where curTime crosses animationTime.
			if( curTime >= animationTime )
			{
				//转变为冲刺状态
				SetState(STATE_START);
			}
		}
	}
	
	//冲刺动作
	private void ApplyStart ()
	{
		if ( curTime < animationTime )
		{
			curTime += Time.deltaTime;
			trans.position += m_forwardDirection * Time.deltaTime * runSpeed;
		} 
		else
		{
			// The normal attack is not switched on only for Run_Fly_Stand enemies on wave-defend
			// levels.
			if( RoadManager.self.levelManager.IsWaveDefendLevel() == false || runType != (int)FlyEnemy.RunType.Run_Fly_Stand )
			{
				openNormalAttack = true;
			}
			SetState(STATE_RUN);
		}
	}
	
	//跑动状态
	private void ApplyRun ()
	{
		// RUN orbits continue from the centre and angle ACTION left, so an orbiting action and an
		// orbiting run form one circle.
		if ( runType == (int)RunType.Run_Fly_RoundCW )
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
		else if( runType == (int)RunType.Run_Fly_RoundAntiCW )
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
		else if( runType != (int)RunType.Run_Fly_Stand )
		{
			// Stand enemies never move in RUN; other non-orbit types go straight at runSpeed units
			// per second.
			trans.position += m_forwardDirection * Time.deltaTime * runSpeed;
			if( runType == (int)RunType.Run_Fly_ToPlayer )
			{
				// When a shape-change item or rush wing starts, the target is recomputed with that
				// speed and the flag set; once both end, it re-aims with -1 and clears the flag.
				// The item is checked first, so with both active the player's speed is used.
				if( isPlayerChanged && !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) && !Player.self.wingControl.CheckWingType(WingType.WING_RUSH) )
				{
					isPlayerChanged = false;
					SetColliderPoint(playerTrans, 0, -1f);
				}
				else if( isPlayerChanged == false )
				{
					if( ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) ) 
					{
						isPlayerChanged = true;
						SetColliderPoint(playerTrans, 0, (Player.self.playerSpeed));
					}
					else if( Player.self.wingControl.CheckWingType(WingType.WING_RUSH) )
					{
						isPlayerChanged = true;
						SetColliderPoint(playerTrans, 0, (Player.self.wingControl.rushSpeed));
					}
				}
			}
		}
	}
	
	//破碎死亡状态
	private void ApplyDeadShatter ()
	{
		if( curTime < deadTime )
		{
			curTime += Time.deltaTime;
		}
		else
		{
			Recycle();
		}
	}
	
	//死亡时候播放碎裂的声音和动画效果
	public override bool OnDead()
	{
		// The enemy must have become visible before it can die; earlier calls return false and
		// change nothing.
		if( CheckEnemyDead() == false && isEnemyVisible )
		{			
			SetState(STATE_DEAD);
			if( GameConfig.gameInterface.IsOpenMusic() && deadSound!= null)
			{
				deadSound.Play();
			}
			GameConfig.CreateEnemyCoins( this );
			return true;
		}
		return false;
	}
	
	protected override void AfterDeadState()
	{
		// Leaving STATE_DEAD moves on to the shatter state, which hides model and plays deadMode.
		SetState(STATE_DEAD_SHATTER);
	}
	
	//主角与飞机碰撞
	public override void OnHurt( bool isLeft )
	{
		//不处于受伤状态
		if( CheckCurrentState(STATE_HURT) == false && CheckEnemyDead() == false )
		{
			// Damage is role attack plus a random 0 to 9, plus the wing value with the attack
			// wing, then times 1.5 truncated with the double-attack item. Example: 100 + 7 + 20 =
			// 127, then 190.
			int blood = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
			GameConfig.gameInterface.UpdateComboCount(-1);
			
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
				Player.self.attribute.AddEnemyCount( LevelEnemyAttribute.EnemyType.Type_Enemy_Fly,1);
			}
			else
			{
				// A survivor is pushed along the player's forward when activeDistance is negative,
				// otherwise against it, and faces that way during STATE_HURT.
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
		// Once the position is past the player the enemy is recycled, and only a live one counts
		// as lost.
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
	
	public override bool CheckRunStand()
	{
		return runType == (int)RunType.Run_Fly_Stand;
	}
}
