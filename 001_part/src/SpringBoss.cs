/*
 * Runs a boss fight as an integer state machine: an opening show, QTE sequences, QTE failure,
 * calling minions, standing, dizziness and death. Initalization resets everything and enters the
 * opening show. After that an outside caller must call Logic every frame. Logic handles pause and
 * resume, prunes dead minions, runs a countdown that either starts a minion wave or sends the boss
 * dizzy, and then runs the handler for the current state. Timing compares curAniTime with
 * totalAniTime, which PlayAnimation sets. Key frames become seconds by scaling totalAniTime by
 * keyFrame/totalFrame. Every HP loss goes through ChangeBossHp, which can arm the last QTE or
 * trigger an angry break.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpringBoss : MonoBehaviour
{
	/// <summary>
	/// ChangeBossHp compares curState with the literals 5 and 2, which equal STATE_DEAD and
	/// STATE_QTE, so renumbering these constants means updating those comparisons too.
	/// </summary>
	private const int STATE_NONE = 0;		//预动画
	private const int STATE_ACTION = 1;		//精彩表演动画
	private const int STATE_QTE = 2;		//qte
	private const int STATE_FAILED = 3;		//失败
	private const int STATE_CALL = 4;		//叫小怪
	private const int STATE_DEAD = 5;		//boss死亡
	private const int STATE_STAND = 6;		//站立
	private const int STATE_DIZZY = 7;		//施放鞭炮之后的眩晕状态

	private int curState = STATE_NONE;
	/// <summary>
	/// SetState writes preState before each change. ApplyDead reads it to tell whether death came
	/// straight from a QTE. Restart and ApplyDead assign curState directly, which leaves preState
	/// untouched.
	/// </summary>
	private int preState = STATE_NONE;

	public string actionName;		//精彩表演动画名称
	public string playerActionName;	//玩家精彩表演动画
	public string failedName;		//qte失败动画名称
	public string playerFailedName;	//玩家被击飞的名称
	public string callName;			//叫小怪动画名称
	public string deadName;			//boss死亡动画名称
	public string standName;		//站立
	public string dizzyName;		//眩晕名称
	public string hurtName;			//受击动画名称

	/// <summary>
	/// The HP thresholds are walked in list order. posAngryHP points at the next threshold to test,
	/// and once it equals the count no more angry breaks can happen.
	/// </summary>
	private List<int> vecAngryHP;							// 愤怒时的HP
	private int posAngryHP;									// vecAngryHP的数组下标

	public int firecrackerLostBlood;	//放鞭炮掉的血
	public int skillLostBlood;			//使用技能掉的血
	public int touchLostBlood;			//碰boss掉的血
	public float delay;					//qte失败以后延迟一定时间出小怪
	public float slowSpeed;				//无敌状态下碰触慢动作攻击boss播放动画的速度
	public float firecrackerTime;		//放鞭炮时amy持续的时间
	public float[] firecrackerKeyTime;	//boss放鞭炮时boss掉血的时间点
	public float[] firecrackerSoundTime;	//boss放鞭炮时boss发出声音的时间点
	public float multiple;				//攻击伤害的倍数
	public float dizzyTime;				//眩晕持续的时间
	public float callInterval;			//间隔时间
	/// <summary>
	/// When this is 0, the number of repeat calls per wave is computed from the wave timing.
	/// Otherwise it is this value minus one.
	/// </summary>
	public int bossCallTimer = 0;		//吼叫次数

	public Animation bossAni;			//boss动画
	public Animation cameraActionAni;	//开场表演camera动画
	public Animation[] cameraQteAni;	//qte camera动画
	public Animation cameraFailedAni;	//失败 camera动画
	public Animation cameraDeadAni;		//挑战成功camera动画
	public GameObject bossCollider;		//boss的包围盒碰撞
	public GameObject normalAttack;		//无敌状态下boss的包围盒碰撞
	public GameObject firecracker;		//boss周围的挑战成功的鞭炮
	public GameObject[] allEffects;		//体验动画和qte动画中所有出现的特效
	public BossActionEffect bossActionEffect;//开场动画的包含的特效和声音
	public BossQTEInfo[] qteInfo;		//包含的qte动画
	public int[] qteId;					//初始化的qte动画Id

	/// <summary>
	/// ChangeBossHp sets this once HP drops to the beat threshold. Logic turns it into a QTE only
	/// while bHasStartLastQTE is false, and ApplyQte clears both flags when the QTE animation ends.
	/// </summary>
	private bool bCanStartLastQTE;		//是否可以开启最后一个QTE
	private bool bHasStartLastQTE;		//若已开启最后一个QTE，则设为true
	private bool bHasPassedFirstQTE;	//第一个QTE已经通过

	/// <summary>
	/// An angry threshold crossed during a QTE is remembered here and acted on only after the QTE
	/// animation finishes.
	/// </summary>
	private bool bIsAngryInQTE;			//正在qte中并且达到触发BOSS愤怒状态的条件
	private BossQTEInfo curQTEInfo;		//当前的qte信息
	private QTEGroup curQTEGroup;		//当前的qte组

	private Transform enemyGroup;		//小怪组
	
	private List<BossStepConfig> curStepConfig = new List<BossStepConfig>();	//当前关卡的小怪配置
	private List<EnemyBase> enemyList = new List<EnemyBase>();					//小怪列表

	private bool isPause;				//暂停
	private bool startGame;				//是否已经开始
	private int curLastHp;				//当前剩余的血量
	private int lostBloodAll;			//累计在此关所掉的血
	/// <summary>
	/// This countdown only ticks while no minion is alive. When it runs out, it starts a wave if
	/// isEnemyAppear is set and otherwise sends the boss dizzy.
	/// </summary>
	private float curDelay;				//当前叫小怪的等待时间
	private int curQteIndex;			//当前的qte组中的qte序号
	private int curAttackIndex;			//qte动作中对应的第几次攻击
	private int curEffectIndex;			//qte动作中对应的第几个特效
	private int curSoundIndex;			//qte动作中对应的第几个音效

	/// <summary>
	/// PlayAnimation updates this only when its time flag is true, so stand and hurt clips keep the
	/// previous clip's length here.
	/// </summary>
	private float totalAniTime;			//当前动画的总时间
	private float curAniTime;			//当前动画到的时间

	private bool isSpeedSlowDown;		//boss和角色播放慢动作
	private float cameraQteSpeed;		//qte中的慢动作的速度

	private Transform cameraActionTrans;	//精彩表演摄像机
	private Transform cameraQteTrans;		//qte摄像机
	private Transform cameraFailedTrans;	//失败摄像机
	private Transform cameraDeadTrans;		//挑战成功摄像机

	private AnimationState bossAniState;	//boss当前的动画状态
	
	private bool isEnemyAppear;				//框中小怪
	private float curEnemyTime;				//当前小怪出框的时间
	private float interval;					//小怪出框的间隔
	private int curEnemyCount;				//当前出框的小怪数
	private int maxEnemyCount;				//允许出框的小怪总数
	private int[] enemyPosArray;			//获取小怪随机出框的数组
	private int enemyPosIndex;				//获取小怪随机出框数组中的索引

	private bool isPlayDead;				//挑战结束播放死亡动画

	private int firecrackerIndex;			//放鞭炮时掉血的次数
	private int firecrackerSoundIndex;		//放鞭炮时boss发出声音的次数
	private float bossCallAniTime = 0f;		//获取boss吼叫一次的时间
	private int bossCallCount;				//获取boss吼叫的次数
	/// <summary>
	/// This selects which group of the current QTE info is used; the index is clamped to the last
	/// group. It grows by one each time the countdown sends the boss dizzy.
	/// </summary>
	private int qteCount;					//qte过程中失败一次的次数
	private bool firstQte = false;			//第一个qte
	/// <summary>
	/// This is a cursor into qteId that wraps to 0 in GetCurQTEInfo.
	/// </summary>
	private int curQteId = 0;				//当前qte 的 id
	private float curDizzyTime;				//当前眩晕的时间
	private bool isBossHurt;				//boss受伤
	private bool isDizzyState;				//眩晕状态
	private bool isAngryState;				//愤怒状态
	private bool isTutorial = false;		//教学开始
	private bool isTutorialTouch;			//是否触碰BOSS
	private bool isTutorialStart;			//已设置了相机移动轨迹

	/// <summary>
	/// 绑定相应的事件
	/// </summary>
	void OnEnable()
	{
		// The listener stays registered only while the component is enabled; OnDisable removes it.
		GameEventDispatcher.addListener("BossQTEResultEvent", OnBossResultEvent);
	}

	/// <summary>
	/// 注销相应的事件
	/// </summary>
	void OnDisable()
	{
		firecracker.SetActive(false);
		GameEventDispatcher.removeListener("BossQTEResultEvent", OnBossResultEvent);
	}

	/// <summary>
	/// QTE结束后对应的响应事件
	/// </summary>
	/// <param name="sender">对应发送者</param>
	/// <param name="evt">事件内容</param>
	void OnBossResultEvent(object sender, GameEvent evt)
	{
		// 重设BOSS动画和QTE光效动画
		ResetCameraAni();

		BossQTEResultEvent bmsg = (BossQTEResultEvent)evt;

		// A successful QTE needs no action here; the QTE state ends when its animation stops, in
		// ApplyQte.
		if (!bmsg.isSuccess)
		{
			// 如果不成功就播放失败动画
			SetState(STATE_FAILED);
		}
	}

	/// <summary>
	/// boss状态初始化
	///
	/// 设置状态和初始化加载的物件
	/// </summary>
	public void Initalization()
	{
		// This runs before HP and the other fields below are reset. It plays the opening clip and
		// sets totalAniTime, which ApplyAction then times against.
		SetState(STATE_ACTION);

		// isBossStop marks that a boss camera has control. ResetBossCamera and ApplyDead clear it
		// and hand control back to the main camera.
		Player.self.isBossStop = true;
		smoothfollow.self.startCamera.gameObject.SetActive(false);

		CreateCameraAction();

		startGame = true;
		bHasPassedFirstQTE = false;
		curLastHp = GameConfig.gameInterface.GetCurrentNianBossHp();

		isTutorial = ObjectPool.self.ReadSpringBossTutorial();

		int step = GameConfig.gameInterface.GetNianBossStep();
		curStepConfig = GameConfig.gameInterface.GetBossStepCfgVO(step + 1);

		lostBloodAll = 0;
		curDelay = 0f;
		qteCount = 0;
		curQteId = 0;
		isSpeedSlowDown = false;
		isPause = false;
		isEnemyAppear = false;
		isTutorialStart = false;
		isTutorialTouch = false;
		
		bIsAngryInQTE = false;

		enemyList.Clear();
		normalAttack.SetActive(false);

		for(int i = 0; i < cameraQteAni.Length; i++)
		{
			cameraQteAni[i].gameObject.SetActive(false);
		}

		cameraFailedAni.gameObject.SetActive(false);
		cameraDeadAni.gameObject.SetActive(false);

		GameConfig.gameInterface.ChangeNianBossHp(0);

		Player.self.initDefendPosition = Player.self.transform.position;

		firecracker.SetActive(false);

		// The call clip length is read once here and used in Logic to work out how many extra
		// calls fit into a wave.
		bossCallAniTime = bossAni[callName].length;
		// With this flag set, the next GetCurQTEInfo returns qteInfo[0], so the QTE that follows
		// the opening show always uses the first entry.
		firstQte = true;

		closeAllEffect();

		this.vecAngryHP = GameConfig.gameInterface.GetCurVecAngryHP_();
		// Threshold checking starts again from the first angry HP value.
		posAngryHP = 0;

		this.bCanStartLastQTE = false;
		this.bHasStartLastQTE = false;
	}

	public void Restart()
	{
		// This bypasses SetState, so no clip plays and preState is kept. With startGame false,
		// Logic does nothing until Initalization runs again.
		curState = STATE_NONE;
		startGame = false;
	}

	void closeAllEffect()
	{
		// Only effects that are currently active are switched off.
		for (int i = 0; i < allEffects.Length; i++)
		{
			if (allEffects[i].activeSelf)
			{
				allEffects[i].SetActive(false);
			}
		}
	}

	/// <summary>
	///设置小怪组
	/// </summary>
	public void SetEnemyGroup(Transform enemyGroup)
	{
		this.enemyGroup = enemyGroup;
	}

	/// <summary>
	/// 设置boss状态
	/// </summary>
	/// <param name="newState">新状态</param>
	private void SetState(int newState)
	{
		// Each state runs its entry actions here. Then curAniTime is reset to zero, so every
		// state's timer starts fresh, including when a state re-enters itself, as STATE_CALL does.
		preState = curState;
		curState = newState;

		switch (newState)
		{
			case STATE_ACTION:				//精彩表演
				this.PlayAnimation(this.actionName, 1f, true);
				this.PlayHeroAction();

				curEffectIndex = 0;
				curSoundIndex = 0;

				break;
			case STATE_QTE:					//进行qte
				GameRunUI.instance.setSprineBossInQTE(true);
				curQTEInfo = GetCurQTEInfo();
				// The group index is qteCount clamped to the last group. With 2 groups, qteCount 0
				// picks group 0, and qteCount 3 picks group 1.
				int curIndex = qteCount < curQTEInfo.qteGroup.Length ?
							qteCount : curQTEInfo.qteGroup.Length - 1;
				curQTEGroup = curQTEInfo.qteGroup[curIndex];

				this.PlayAnimation(curQTEInfo.qteName, 1f, true);
				Player.self.modelControl.PlayNianBossQte(curQTEInfo.playerQteName);

				// The player model is placed at the boss's position while the QTE animation plays.
				// ResetBossCamera and ApplyDead later set its local position back to zero.
				Player.self.modelControl.transform.position = this.transform.position;

				curQteIndex = 0;
				curAttackIndex = 0;
				curEffectIndex = 0;
				curSoundIndex = 0;

				CreateBossQteCamera();

				// The boss collider stays off for the whole QTE. CloseBossQteCamera and
				// ApplyFailed switch it back on.
				bossCollider.SetActive(false);
				normalAttack.SetActive(false);

				GameConfig.gameInterface.SetFirecrackerIcon(false);
				
				break;
			case STATE_FAILED:				//qte失败
				// This uses curQTEInfo's camera, so the failed state assumes a QTE was the
				// previous state.
				cameraQteAni[curQTEInfo.qteCameraIndex].gameObject.SetActive(false);

				cameraFailedAni.gameObject.SetActive(true);
				cameraFailedAni.Play(cameraFailedAni.clip.name);
				this.PlayAnimation(this.failedName, 1f, true);

				Player.self.modelControl.ani.Play(playerFailedName);
				if (Player.self.modelControl.wingAni != null && Player.self.modelControl.CheckWingAnimation(playerFailedName))
				{
					Player.self.modelControl.wingAni.Play(playerFailedName);
				}
				// The failed camera is looked up once and cached, and it copies the main camera's
				// far clip plane.
				if(this.cameraFailedTrans == null)
				{
					this.cameraFailedTrans = this.cameraFailedAni.transform.Find("Camera");
					this.cameraFailedTrans.GetComponent<Camera>().farClipPlane = 
						smoothfollow.self.startCamera.GetComponent<Camera>().farClipPlane;
				}

				break;
			case STATE_CALL:				//叫小怪
				// Entering the call state marks the first QTE as passed. From then on, OnHurt uses
				// real damage and QteEffectLogic stops sending guide prompts.
				this.bHasPassedFirstQTE = true;
				this.PlayAnimation(this.callName, 1f, true);

				break;
			case STATE_DEAD:					//挑战成功。
				// No clip plays on entry. ApplyDead first waits for the QTE camera before it
				// starts the death clip.
				this.isPlayDead = false;
				GameConfig.DeleteAllEnemys(false);

				break;
			case STATE_STAND:					//站立。
				this.PlayAnimation(this.standName, 1f, true);
				break;
			case STATE_DIZZY:					//眩晕。
				this.curDizzyTime = 0f;
				this.isBossHurt = false;
				this.isDizzyState = true;

				this.PlayAnimation(this.dizzyName, 1f, true);
				break;
		}

		curAniTime = 0f;
	}
	
	/// <summary>
	/// 更新各状态
	/// </summary>
	public void Logic()
	{
		if (startGame)
		{
			// While the game is paused, animation speeds are zeroed once, and nothing else runs.
			if (GameConfig.IsGamePause())
			{
				PauseAnimation();
				return;
			}

			ResumeAnimation();
			UpdateEnemyList();
			
			//boss没有暂停播放动画逻辑
			if (!ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) && !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_FIRECRACKER))
			{
				// The return at the end of this block skips the state handlers too. So while the
				// countdown runs, no Apply method is called.
				if (curDelay > 0 && enemyList.Count == 0)		//延迟时间不为0并且小怪列表中为0
				{
					curDelay -= Time.deltaTime;
					if (curDelay <= 0)
					{
						if (isEnemyAppear)		//如果boss出现 则进入根据配置装载怪逻辑
						{
							interval = GetStepConfig().interval;			//间隔
							maxEnemyCount = GetStepConfig().maxEnemyCount;	//最大数量
							curEnemyTime = interval;
							curEnemyCount = 0;

							enemyPosArray = GameConfig.GetRandomArray(enemyGroup.childCount);
							enemyPosIndex = 0;

							// The cast truncates. With maxEnemyCount 5, interval 2, a call clip of
							// 1.5 and callInterval 0.5: (4*2)/(1.5+0.5) = 4 extra calls.
							if (bossCallTimer == 0)
								bossCallCount = (int)((maxEnemyCount - 1) * interval / (bossCallAniTime + callInterval));
							else
								bossCallCount = bossCallTimer - 1;
						}
						else					//没出现boss
						{
							// Once the last QTE has started, the countdown ends without sending
							// the boss dizzy.
							if(bHasStartLastQTE)
							{
								return;
							}
							cameraActionAni.gameObject.SetActive(false);
							qteCount ++;
							// The dizzy state ends through CloseBossQteCamera. That restarts the
							// countdown with isEnemyAppear set, so the fight cycles through dizzy,
							// then a wave, then dizzy again.
							SetState(STATE_DIZZY);		//眩晕3秒，结束后出锤子播放死亡动画
						}
					}
					return;
				}

				//开始最后一个qte
				if (bCanStartLastQTE)
				{
					if (!bHasStartLastQTE)
					{
						// This guard makes the last QTE start only once, even though
						// bCanStartLastQTE stays true until ApplyQte clears it.
						bHasStartLastQTE = true;
						GameConfig.DeleteAllEnemys(false);

						SetState(STATE_QTE);	//设置为qte动画播放状态
					}
				}

				UpdateState();

				// Waves spawn only after the countdown has finished, while the boss has HP, is not
				// dizzy, and no last QTE has started.
				if (!isAngryState && isEnemyAppear && curDelay <= 0 && curLastHp > 0 && curState != STATE_DIZZY && !bHasStartLastQTE)
				{
					//小怪没出完
					if (curEnemyCount < maxEnemyCount)
					{
						if (curEnemyTime < interval)		//出怪时间未到
						{
							curEnemyTime += Time.deltaTime;
						}
						else
						{
							if (curEnemyCount == 0)
							{
								// Only the first minion of a wave triggers the call animation.
								// ApplyCall then repeats it bossCallCount times.
								SetState(STATE_CALL);			//出怪前播放相应动画
							}
							CreateAEnemy(enemyGroup.GetChild(enemyPosArray[enemyPosIndex]));	//出一个怪

							curEnemyTime = 0f;

							// The spawn points are used in a shuffled order. With 4 child points,
							// the index reaches 4 after the fourth spawn and a fresh shuffle is
							// drawn.
							if (enemyPosIndex < enemyPosArray.Length)
							{
								enemyPosIndex++;
								if (enemyPosIndex == enemyPosArray.Length)		//随机出怪时出完一组(四个点都出过了)
								{												//再获取一组随机位置给剩余的怪使用
									enemyPosArray = GameConfig.GetRandomArray(enemyGroup.childCount);
									enemyPosIndex = 0;
								}
							}
						}
					}
					else if (enemyList.Count == 0)			//怪出完了并且已经杀完了
					{
						// The wave is over. The restarted countdown now takes the branch that
						// sends the boss dizzy.
						isEnemyAppear = false;
						curDelay = delay;
					}
				}
				else if(STATE_STAND == curState && this.bHasStartLastQTE)
				{
					// While the boss stands with a last QTE flagged, ResetLastQTE either restarts
					// the QTE or ends the fight at zero HP.
					this.ResetLastQTE();
				}
			}
			//boss暂停播放动画时逻辑
			else
			{
				if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_FIRECRACKER))
				{
					// Elapsed time is firecrackerTime minus the item's current value. With 5 and
					// 3.2, the result is 1.8, which passes every key time up to 1.8.
					float curFireTime = firecrackerTime - ItemsFactory.factory.GetItemValue(ItemType.ITEM_FIRECRACKER);
					// At most one key time is applied per frame, so key times crossed within the
					// same frame are applied on the following frames.
					if (firecrackerIndex < firecrackerKeyTime.Length)		//控制boss播放打鞭炮时的封掉多少血
					{
						if (curFireTime >= firecrackerKeyTime[firecrackerIndex])
						{
							firecrackerIndex++;
							if (curLastHp >= 0)
							{
								ChangeBossHp(firecrackerLostBlood);
							}
						}
					}
					if (firecrackerSoundIndex < firecrackerSoundTime.Length)		//控制boss播放打鞭炮时的封发出声音
					{
						if (curFireTime >= firecrackerSoundTime[firecrackerSoundIndex])
						{
							firecrackerSoundIndex++;
							AudioManager.self.PlayEffect(25);
						}
					}
					
					if (curState == STATE_CALL)						//放鞭炮的过程中出了怪(控制不暂停的问题)
					{
						// The call state keeps advancing during a firecracker, so a call that has
						// started can still finish.
						ApplyCall();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 重设最后一个QTE的状态
	/// </summary>
	public void ResetLastQTE()
	{
		if (GameDataManager.getVali(G_DataType.BOSS_QTE_GUIDE, false) > 0)
		{
			// 在BOSS剩10%血的时候再来一次就直接进入最后一个QTE
			if (this.bHasStartLastQTE)
			{
				if(curLastHp > 0)
				{
					// The restarted QTE uses group index 1, or the last group if there are fewer.
					// CloseBossQteCamera first sets standing, the countdown and the collider, and
					// the QTE state then overrides the state and collider.
					this.curQteId = 0;
					this.qteCount = 1;
					this.CloseBossQteCamera();
					this.SetState(STATE_QTE);
				}
				else if(0 == curLastHp)
				{
					this.SetState(STATE_DEAD);
					this.bHasStartLastQTE = false;
				}
			}
			else if(0 == curLastHp)
			{
				this.SetState(STATE_DEAD);
				this.bHasStartLastQTE = false;
			}
		}
		else if(0 == curLastHp)
		{
			this.SetState(STATE_DEAD);
			this.bHasStartLastQTE = false;
		}
	}

	/// <summary>
	/// 更新当前状态的Logic()
	/// </summary>
	private void UpdateState()
	{
		// STATE_NONE and STATE_STAND have no handler here; a standing boss just waits for Logic's
		// countdown or wave code.
		switch (curState)
		{
			case STATE_ACTION:
				ApplyAction();
				break;
			case STATE_QTE:
				ApplyQte();
				break;
			case STATE_FAILED:
				ApplyFailed();
				break;
			case STATE_CALL:
				ApplyCall();
				break;
			case STATE_DEAD:
				ApplyDead();
				break;
			case STATE_DIZZY:
				ApplyDizzy();
				break;
		}
	}

	/// <summary>
	///应用开场精彩表演
	/// </summary>
	void ApplyAction()
	{
		// Key frames are converted to seconds. With totalAniTime 4, totalFrame 120 and keyFrame
		// 30, the effect fires at 1 second. At most one effect and one sound fire per frame.
		if (curAniTime < totalAniTime)
		{
			curAniTime += Time.deltaTime;
			//播放特效和声音
			if (curEffectIndex < bossActionEffect.actionEffectInfo.Length)
			{
				BossEffectInfo info = bossActionEffect.actionEffectInfo[curEffectIndex];
				float curTime = totalAniTime * info.keyFrame / bossActionEffect.totalFrame;
				if (curAniTime >= curTime)
				{
					GameObject effect = allEffects[info.effectId];
					effect.SetActive(true);
					effect.transform.position = info.point.position;

					GameConfig.PlayParticle(effect);

					curEffectIndex++;
				}
			}

			if (curSoundIndex < bossActionEffect.soundKeyFrame.Length)
			{
				float curTime = totalAniTime * bossActionEffect.soundKeyFrame[curSoundIndex] / bossActionEffect.totalFrame;
				if (curAniTime >= curTime)
				{
					// 播放声音
					AudioManager.self.PlayEffect(bossActionEffect.soundId[curSoundIndex]);
					curSoundIndex++;
				}
			}
		}
		else
		{
			cameraActionAni.gameObject.SetActive(false);
			closeAllEffect();

			// When the opening show ends, the first QTE starts. Because firstQte is set, it uses
			// qteInfo[0].
			SetState(STATE_QTE);
		}
	}

	/// <summary>
	/// 应用qte的具体动作信息
	/// </summary>
	void ApplyQte()
	{
		//为身上的特效和鞭炮的特效设置关键帧
		QteEffectLogic();

		//动画播放完了以后的状态
		if (!bossAni.isPlaying)
		{
			Player.self.modelControl.PlayStand();
			
			// At zero HP the boss goes to the dead state. Otherwise it returns to standing, and
			// the minion countdown starts.
			if(curLastHp <= 0)
			{
				ResetBossCamera(false);
				SetState(STATE_DEAD);
			}
			else
			{
				CloseBossQteCamera();
			}

			bCanStartLastQTE = false;
			bHasStartLastQTE = false;

			GameEventDispatcher.dispatcherEvent(null, new BeginQTE(curQteIndex, GameQTE.TutorialQTE_Success));
			
			GameRunUI.instance.setSprineBossInQTE(false);

			// 愤怒模式
			if(this.bIsAngryInQTE)
			{
				this.isDizzyState = false;
				this.bIsAngryInQTE = false;

				this.normalAttack.SetActive(false);
				
				GameConfig.gameInterface.PlayOcaserBossAngry();

				// 更新下一个愤怒的HP阈值
				while (posAngryHP < vecAngryHP.Count && vecAngryHP[posAngryHP] > curLastHp)
					posAngryHP++;
				if (posAngryHP >= vecAngryHP.Count)
					posAngryHP = vecAngryHP.Count;
			}
		}
	}

	/// <summary>
	///逻辑qte里面打鞭炮相关
	/// </summary>
	private void QteEffectLogic()
	{
		// Timing reads the clip's own playback time, so slow motion set by SlowCameraAni also
		// delays the prompts and hits.
		float aniTime = bossAni[this.curQTEInfo.qteName].time;
		//qte点击所在的关键帧
		if (curLastHp > 0)
		{
			if (curQteIndex < curQTEGroup.qteConfig.Length)
			{
				QTEConfig qteConfig = curQTEGroup.qteConfig[curQteIndex];
				float curTime = totalAniTime * curQTEInfo.qteKeyFrame[qteConfig.qteId] / curQTEInfo.qteTotalFrame;
				if (aniTime >= curTime)
				{
					//教程的时候
					if(!this.bHasPassedFirstQTE)
					{
						GameEventDispatcher.dispatcherEvent(null, new BeginQTE(curQteIndex, GameQTE.TutorialQTE_Guide));
					}
					else if(BossBattleManager.instance.isInQteGuide())
					{
						GameEventDispatcher.dispatcherEvent(null, new BeginQTE(curQteIndex, GameQTE.TutorialQTE_Normal));
					}
					else
					{
						// 展现
						GameEventDispatcher.dispatcherEvent(null, new BeginQTE(qteConfig.solutionId, GameQTE.TutorialQTE_Normal));
					}
					
					curQteIndex++;
				}
			}
		}
		else
		{
			// At zero HP, prompts are sent and advanced only in guide mode. Otherwise the index
			// stays put and no further prompts fire.
			if(curQteIndex < curQTEGroup.qteConfig.Length)
			{
				QTEConfig qteConfig = curQTEGroup.qteConfig[curQteIndex];
				float curTime = totalAniTime * curQTEInfo.qteKeyFrame[qteConfig.qteId] / curQTEInfo.qteTotalFrame;
				
				if (aniTime >= curTime)
				{
					if(BossBattleManager.instance.isInQteGuide())
					{
						GameEventDispatcher.dispatcherEvent(null, new BeginQTE(curQteIndex, GameQTE.TutorialQTE_Normal));
						curQteIndex++;
					}
				}
			}

		}
		
		//boss每次打amy,animation事件会响应具体的攻击过程内容
		if (curAttackIndex < curQTEInfo.bossAttackKeyFrme.Length)
		{
			float curTime = totalAniTime * curQTEInfo.bossAttackKeyFrme[curAttackIndex] /
			                curQTEInfo.qteTotalFrame;

			if (aniTime >= curTime)
			{
				// A key frame of 0 gives a time of 0. It is counted without dealing damage.
				if(curTime > 0f)
				{
					this.OnHurt();
				}
				
				
				curAttackIndex++;
			}
		}
		
		if (curEffectIndex < curQTEInfo.qteEffectInfo.Length)
		{
			BossEffectInfo info = curQTEInfo.qteEffectInfo[curEffectIndex];
			float curTime = totalAniTime * info.keyFrame / curQTEInfo.qteTotalFrame;
			if (aniTime >= curTime)
			{
				GameObject effect = allEffects[info.effectId];
				effect.SetActive(true);
				effect.transform.position = info.point.position;

				GameConfig.PlayParticle(effect);
				
				curEffectIndex++;
			}
		}

		if (curSoundIndex < curQTEInfo.soundKeyFrame.Length)
		{
			float curTime = totalAniTime * curQTEInfo.soundKeyFrame[curSoundIndex] / 
				                curQTEInfo.qteTotalFrame;
			if (aniTime >= curTime)
			{
				// 播放声音
				AudioManager.self.PlayEffect(curQTEInfo.soundId[curSoundIndex]);
				curSoundIndex++;
			}
		}
	}

	/// <summary>
	/// 应用失败的效果
	/// </summary>
	void ApplyFailed()
	{
		// The failure lasts as long as the failed camera clip. Then the boss stands, the countdown
		// starts, and the player takes 1 damage.
		if (!cameraFailedAni.isPlaying)
		{
			ResetBossCamera(false);

			cameraFailedAni.gameObject.SetActive(false);

			curDelay = delay;
			SetState(STATE_STAND);	//boss进入站立状态，延迟delay时间后小怪出现

			isEnemyAppear = true;				//框架的怪出现
			bossCollider.SetActive(true);		//接受用户飞镖的碰撞

			if(Player.self.attribute.CurHp > 0)
			{
				Player.self.OnHurt(1);		//qte失败时被打到的效果
			}
			// This is checked after the hurt, so a player left with 0 HP dies. Otherwise the
			// firecracker icon is shown again.
			if (Player.self.attribute.CurHp == 0)		//qte失败被boss打死时amy播放死亡动画
			{				
				Player.self.Dead(true);	
			}
			else							//能看见鞭炮且可以点击
			{
				GameConfig.gameInterface.SetFirecrackerIcon(true);
			}
		}
	}

	/// <summary>
	/// 应用起身动画和被小怪打(或者小怪入框动画播放再释放一次call动画)
	/// </summary>
	private void ApplyCall()
	{
		// A call lasts the call clip plus the wave interval. With 1.5 and 2, that is 3.5 seconds.
		// The stand clip that fills the gap is played with time false, so totalAniTime keeps the
		// call length.
		if (curAniTime < totalAniTime + interval)
		{
			curAniTime += Time.deltaTime;

			if (!bossAni.isPlaying && interval > 0)
			{
				PlayAnimation(standName, 1f, false);
			}
		}
		else
		{
			// Each repeat re-enters STATE_CALL, which resets curAniTime. Once the repeats are used
			// up, the boss stands.
			if (bossCallCount > 0)
			{
				bossCallCount--;
				SetState(STATE_CALL);
			}
			else
			{
				SetState(STATE_STAND);
			}
		}
	}

	/// <summary>
	///
	/// qte过程中正在播放battle动画时，死亡动画播放的控制
	/// </summary>
	private void ApplyDead()
	{
		//当没有播放死亡动画时
		if (!this.isPlayDead)
		{
			//qteCamera过来的数据
			if (preState == STATE_QTE)
			{
				//qte动画播放完成
				if (!cameraQteAni[curQTEInfo.qteCameraIndex].isPlaying)
				{
					this.isPlayDead = true;

					PlayAnimation(this.deadName, 1f, true);

					if(Player.self.isBossStop)
					{
						Player.self.modelControl.PlayStand();
					}

					Player.self.isBossStop = false;
					this.isSpeedSlowDown = false;

					// 调整相对位置
					Player.self.modelControl.transform.forward = Player.self.transform.forward;
					Player.self.modelControl.transform.localPosition = Vector3.zero;

					cameraQteAni[curQTEInfo.qteCameraIndex].gameObject.SetActive(false);
					closeAllEffect();

					this.cameraDeadAni.gameObject.SetActive(true);
					string clipName = this.cameraDeadAni.clip.name;
					this.cameraDeadAni.Play(clipName);

					if (this.cameraDeadTrans == null)
					{
						this.cameraDeadTrans = this.cameraDeadAni.transform.Find("Camera");
						this.cameraDeadTrans.GetComponent<Camera>().farClipPlane =
							smoothfollow.self.startCamera.GetComponent<Camera>().farClipPlane;
					}
				}
				else
				{
					QteEffectLogic();
				}
			}
			else
			{
				isEnemyAppear = false;
				// The short countdown ends on the next counted frame. Because isEnemyAppear is
				// false, it then takes the dizzy branch.
				curDelay = 0.01f;
				curState = STATE_NONE;
				GameConfig.DeleteAllEnemys(true);
				
				Player.self.modelControl.ResetPlayerHurt();
			}
		}
		else // 已经播放死亡动画时
		{
			//boss死亡动画播放完成时
			if (!bossAni.isPlaying)
			{
				// Deactivating the object also triggers OnDisable, which hides the firecracker and
				// removes the event listener.
				this.gameObject.SetActive(false);
				Player.self.attribute.AddEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Stone, 1);
				cameraDeadAni.gameObject.SetActive(false);
				smoothfollow.self.startCamera.gameObject.SetActive(true);
				curState = STATE_NONE;
			}
		}
	}

	/// <summary>
	/// The first phase waits for the dizzy clip to finish. The second phase enables the touch
	/// collider and times dizzyTime. Ending the dizzy state goes through CloseBossQteCamera, which
	/// sets the boss standing.
	/// </summary>
	private void ApplyDizzy()
	{
		if(this.isDizzyState)
		{
			if (!this.bossAni.isPlaying)
			{
				this.isDizzyState = false;
			}
		}
		else
		{
			if (!this.normalAttack.activeSelf)
			{
				this.normalAttack.SetActive(true);

				if (this.isTutorial)
				{
					GameConfig.gameInterface.SetTipsShowIndex(5);

					this.isTutorialStart = true;
				}
			}

			if (isTutorial)
			{
				// In the tutorial, the dizzy timer does not start until the player has touched the
				// boss.
				if (!this.isTutorialTouch)
					return;

				if (curDizzyTime < dizzyTime)
				{
					curDizzyTime += Time.deltaTime;
				}
				else
				{
					isTutorial = false;
					isTutorialStart = false;
					isTutorialTouch = false;

					ObjectPool.self.SaveSpringBossTutorial();
					GameConfig.gameInterface.SetTipsShowIndex(-1);

					if (!isPause)
					{
						normalAttack.SetActive(false);
						CloseBossQteCamera();
					}
				}
			}
			else
			{
				if (curDizzyTime < dizzyTime)
				{
					curDizzyTime += Time.deltaTime;

					if (isBossHurt && !bossAni.isPlaying)
					{
						isBossHurt = false;

						// After a hurt clip, the dizzy clip is set to its end time and played,
						// which puts the boss back in its final dizzy pose.
						bossAni[dizzyName].time = bossAni[dizzyName].length;
						bossAni.Play(dizzyName);
					}
				}
				else
				{
					normalAttack.SetActive(false);
					CloseBossQteCamera();
				}
			}
		}
	}

	/// <summary>
	/// 暂停动画和摄像机
	/// </summary>
	private void PauseAnimation()
	{
		// The flag makes pausing happen once per pause. ResumeAnimation clears it at the start of
		// the next unpaused Logic call.
		if (!isPause)
		{
			isPause = true;

			if (bossAniState != null)
			{
				bossAniState.speed = 0;
			}

			PauseCamera();
		}
	}

	/// <summary>
	/// 恢复动画和摄像机
	/// </summary>
	private void ResumeAnimation()
	{
		if (isPause)
		{
			isPause = false;

			if (bossAniState != null)
			{
				// Resuming restores slow-motion speed if it was active before the pause.
				bossAniState.speed = isSpeedSlowDown ? cameraQteSpeed : 1;
			}

			ResumeCamera();
		}
	}

	/// <summary>
	/// 播放体验动画
	/// </summary>
	void PlayHeroAction()
	{
		// The player's show clip starts at time 0 with speed 0, so it holds its first frame.
		Player.self.modelControl.ani[playerActionName].time = 0f;
		Player.self.modelControl.ani[playerActionName].speed = 0f;
		Player.self.modelControl.ani.Play(playerActionName);

		if (Player.self.modelControl.wingAni != null && Player.self.modelControl.CheckWingAnimation(playerActionName))
		{
			Player.self.modelControl.wingAni[playerActionName].time = 0f;
			Player.self.modelControl.wingAni[playerActionName].speed = 0f;

			Player.self.modelControl.wingAni.Play(playerActionName);
		}
	}

	/// <summary>
	/// 整体游戏开始进入游戏提前放置amy的体验动画
	/// </summary>
	public void ResumeHeroAction()
	{
		// Only during the opening show, this sets the player's show clip speed to zero again,
		// along with the wing clip if the wings have one.
		if (curState == STATE_ACTION)
		{
			Player.self.modelControl.ani[playerActionName].speed = 0f;
			if (Player.self.modelControl.wingAni != null && Player.self.modelControl.CheckWingAnimation(playerActionName))
			{
				Player.self.modelControl.wingAni[playerActionName].speed = 0f;
			}
		}
	}

	/// <summary>
	/// 播放对应的动画和设置速度
	/// </summary>
	/// <param name="name">动画名称</param>
	/// <param name="speed">动画的速度</param>
	/// <param name="time">是否计算时间</param>
	void PlayAnimation(string name, float speed = 1f, bool time = true)
	{
		// The clip is rewound, and its length is stored scaled by speed. A 3-second clip at speed
		// 0.5 gives totalAniTime 6. The state is saved for pause and slow motion.
		bossAni[name].time = 0f;
		bossAni[name].speed = speed;

		if (speed != 0 && time)
		{
			totalAniTime = Mathf.Abs(bossAni[name].length / speed);
		}

		bossAni.Play(name);
		bossAniState = bossAni[name];
	}

	/// <summary>
	/// BOSS摄像头暂停动画
	/// </summary>
	private void PauseCamera()
	{
		// Only the camera that belongs to the current state is paused. The call, stand and dizzy
		// states have no boss camera.
		if (curState == STATE_ACTION)
		{
			cameraActionAni[cameraActionAni.clip.name].speed = 0f;
		}
		else if (curState == STATE_QTE)
		{
			Animation qteCameraAni = cameraQteAni[curQTEInfo.qteCameraIndex];
			qteCameraAni[qteCameraAni.clip.name].speed = 0f;
		}
		else if (curState == STATE_FAILED)
		{
			cameraFailedAni[cameraFailedAni.clip.name].speed = 0f;
		}
		else if (curState == STATE_DEAD)
		{
			cameraDeadAni[cameraDeadAni.clip.name].speed = 0f;
		}
	}

	/// <summary>
	/// BOSS摄像头恢复动画
	/// </summary>
	private void ResumeCamera()
	{
		if (curState == STATE_ACTION)
		{
			cameraActionAni[cameraActionAni.clip.name].speed = 1f;
		}
		else if (curState == STATE_QTE)
		{
			Animation qteCameraAni = cameraQteAni[curQTEInfo.qteCameraIndex];
			qteCameraAni[qteCameraAni.clip.name].speed = isSpeedSlowDown ? cameraQteSpeed : 1f;
		}
		else if (curState == STATE_FAILED)
		{
			cameraFailedAni[cameraFailedAni.clip.name].speed = 1f;
		}
		else if (curState == STATE_DEAD)
		{
			cameraDeadAni[cameraDeadAni.clip.name].speed = 1f;
		}
	}

	/// <summary>
	///设置qte相机和特效
	/// </summary>
	private void CreateBossQteCamera()
	{
		for (int i = 0; i < cameraQteAni.Length; i++)
		{
			// Only the selected QTE camera is active. It is rewound, played at normal speed, and
			// its far clip plane is copied from the main camera.
			cameraQteAni[i].gameObject.SetActive(i == curQTEInfo.qteCameraIndex);

			if (i == curQTEInfo.qteCameraIndex)
			{
				string clipName = cameraQteAni[i].clip.name;
				cameraQteAni[i][clipName].time = 0f;
				cameraQteAni[i][clipName].speed = 1f;

				cameraQteAni[i].Play(clipName);

				cameraQteTrans = cameraQteAni[i].transform.Find("Camera");
				cameraQteTrans.GetComponent<Camera>().farClipPlane =
					smoothfollow.self.startCamera.GetComponent<Camera>().farClipPlane;

				cameraQteSpeed = 1f;
			}
		}
	}

	/// <summary>
	/// 关闭qte动画 释放技能的人一块看得见不会出问题(失败调用)
	/// </summary>
	private void CloseBossQteCamera()
	{
		// This is the shared exit back to normal play: the camera is restored, the boss stands,
		// the minion countdown starts, and the boss can be hit again.
		ResetBossCamera(false);

		curDelay = delay;
		SetState(STATE_STAND);
		
		isEnemyAppear = true;
		bossCollider.SetActive(true);
	}

	/// <summary>
	/// 重设Boss的相机
	/// </summary>
	/// <param name="force">强制重设Boss的相机</param>
	private void ResetBossCamera(bool force = false)
	{
		//如果BOSS正在播放QTE动画
		if (Player.self.isBossStop || force)
		{
			Player.self.isBossStop = false;
			isSpeedSlowDown = false;
			cameraActionAni.gameObject.SetActive(false);
			if (curState == STATE_QTE)
			{
				cameraQteAni[curQTEInfo.qteCameraIndex].gameObject.SetActive(false);
				closeAllEffect();
			}
			smoothfollow.self.startCamera.gameObject.SetActive(true);

			// 调整相对位置
			Player.self.modelControl.transform.forward = Player.self.transform.forward;
			Player.self.modelControl.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// 摄像机体验动画
	/// </summary>
	private void CreateCameraAction()
	{
		cameraActionAni.gameObject.SetActive(true);
		string clipName = cameraActionAni.clip.name;
		cameraActionAni.Play(clipName);
		if (cameraActionTrans == null)
		{
			cameraActionTrans = cameraActionAni.transform.Find("Camera");
			cameraActionTrans.GetComponent<Camera>().farClipPlane =
				smoothfollow.self.startCamera.GetComponent<Camera>().farClipPlane;
		}
	}

	/// <summary>
	/// 获取当前BOSS正在使用的相机视角
	/// </summary>
	/// <returns>返回Boss可用的相机视角</returns>
	public Transform GetBossCameraTrans()
	{
		if (curState == STATE_ACTION)
		{
			return cameraActionTrans;
		}
		else if (curState == STATE_QTE)
		{
			return cameraQteTrans;
		}
		else if (curState == STATE_FAILED)
		{
			return cameraFailedTrans;
		}
		else if (curState == STATE_DEAD)
		{
			// In the dead state, the QTE camera is reported until ApplyDead switches to the death
			// camera.
			if (this.cameraQteAni[curQTEInfo.qteCameraIndex].gameObject.activeSelf)
			{
				return cameraQteTrans;
			}
			else
			{
				return cameraDeadTrans;
			}
		}

		return null;
	}

	/// <summary>
	/// BOSS和角色播放慢动作
	/// </summary>
	/// <param name="speed">动画的速度</param>
	public void SlowCameraAni(float speed)
	{
		// 记录qte摄像机速度，可以暂停播放动画
		cameraQteSpeed = speed;
		// The speed is stored so that ResumeAnimation can reapply slow motion after a pause.
		isSpeedSlowDown = true;

		bossAniState.speed = speed;
		Animation qteCameraAni = cameraQteAni[curQTEInfo.qteCameraIndex];
		qteCameraAni[qteCameraAni.clip.name].speed = speed;

		Player.self.modelControl.SetPlayQteSpeed(curQTEInfo.playerQteName, speed);
	}

	/// <summary>
	/// 恢复播放qte动画
	/// </summary>
	private void ResetCameraAni()
	{
		cameraQteSpeed = 1f;
		isSpeedSlowDown = false;

		bossAniState.speed = 1;
		Animation qteCameraAni = cameraQteAni[curQTEInfo.qteCameraIndex];
		qteCameraAni[qteCameraAni.clip.name].speed = 1f;

		Player.self.modelControl.SetPlayQteSpeed(curQTEInfo.playerQteName, 1f);
	}

	/// <summary>
	/// qte过程中boss攻击时的掉血
	/// </summary>
	private void OnHurt()
	{
		if (curLastHp >= 0)
		{
			// Damage is attack plus the wing bonus, times 1.5 with double attack, times multiple.
			// For example, (40+10)*1.5 = 75, and with multiple 2 that is 150. Before the first
			// call it is a fixed 100.
			int attackValue = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
			//功能特效：攻击强化
			if(Player.self.wingControl.CheckWingType(WingType.WING_ATTACK))
			{
				attackValue += (int)Player.self.wingControl.GetWingValue();
			}
			if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK))
			{
				attackValue = (int)(attackValue * 1.5f);
			}
			if(!bHasPassedFirstQTE)//第一次qte(新手引导第一次需要保证调用100伤害)
				ChangeBossHp(100);
			else                  //后来的调用正常伤害
				ChangeBossHp((int)(attackValue * multiple));
			
			Player.self.modelControl.HitSound();
		}
		else
		{
			Player.self.modelControl.HitSound();
		}
	}

	/// <summary>
	/// 释放技能时Boss扣血
	/// </summary>
	public void OnSkillHurt()
	{
		if (curLastHp >= 0)
		{
			ChangeBossHp(skillLostBlood);
			
			Player.self.modelControl.HitSound();
		}
	}

	/// <summary>
	///碰撞boss时boss受伤
	/// </summary>
	public void OnTouchHurt()
	{
		if (curLastHp >= 0)
		{
			// isBossHurt lets ApplyDizzy restore the dizzy pose once the hurt clip ends. The hurt
			// clip uses time false, so totalAniTime is untouched.
			this.isBossHurt = true;

			this.bossAni.Stop();
			this.PlayAnimation(hurtName, 1f, false);

			//可以控制撞碰的掉血函数
			int attackValue = GameConfig.gameInterface.GetBossLevelAttack_(BossAttackType.DashAttack);
			ChangeBossHp(attackValue);

			Player.self.modelControl.HitSound();

			GameConfig.gameInterface.UpdateComboCount(-1);

			// A touch during the tutorial starts the tutorial dizzy timer. If the touch collider
			// is already off, the tutorial is marked done at once.
			if (isTutorial)
			{
				this.isTutorialTouch = true;
				if (!normalAttack.active)
				{
					this.isTutorial = false;
					this.isTutorialStart = false;

					ObjectPool.self.SaveSpringBossTutorial();
					GameConfig.gameInterface.SetTipsShowIndex(-1);
				}
			}

		}
	}

	/// <summary>
	/// 受到伤害所对应的血量
	/// </summary>
	/// <param name="attackValue">对应的属性值</param>
	private void ChangeBossHp(int attackValue)
	{
		if (curLastHp >= 0)
		{
			// The recorded loss is capped at the remaining HP. With 30 HP and an attack of 50, the
			// loss is 30 and HP becomes 0.
			int changeValue =
				curLastHp - attackValue < 0 ? curLastHp : attackValue;

			lostBloodAll += changeValue;
			curLastHp -=attackValue;
			if (curLastHp < 0)
				curLastHp = 0;
			if(curLastHp <= 0)
			{
				GameRunUI.instance.setSprineBossNoHP(true);
			}

			int beatHp = GameConfig.gameInterface.GetCurLastBeatHP_();
			// At or below the beat HP, outside the dead state and before the last QTE, the last
			// QTE is armed instead of running the angry check.
			if (curLastHp <= beatHp && 5 != curState && !this.bHasStartLastQTE)
			{
				// Boss血量低时可以开启最后一个QTE
				this.bCanStartLastQTE = true;

				GameConfig.gameInterface.SetFirecrackerIcon(false);
				GameConfig.gameInterface.ChangeNianBossHp(changeValue);
			}
			else if (curLastHp > 0)
			{
				GameConfig.gameInterface.ChangeNianBossHp(changeValue);

				// Boss愤怒模式扣血后检测相应符合的阈值
				if (vecAngryHP != null && posAngryHP < vecAngryHP.Count)
				{
					// An angry threshold crossed outside a QTE breaks the boss out to standing at
					// once. Inside a QTE, it is deferred to ApplyQte.
					if (curLastHp < vecAngryHP[posAngryHP])
					{
						if (2 != this.curState)
						{
							this.posAngryHP++;
							GameConfig.gameInterface.PlayOcaserBossAngry();
							this.isDizzyState = false;
							this.normalAttack.SetActive(false);
							
							CloseBossQteCamera();
						}
						else
						{
							this.bIsAngryInQTE = true;
						}
					}
				}
			}
			else if(curLastHp <= 0)//保证扣血的时候
			{
				GameConfig.gameInterface.SetFirecrackerIcon(false);
				GameConfig.gameInterface.ChangeNianBossHp(changeValue);
			}
		}
	}

	/// <summary>
	/// 放鞭炮
	/// </summary>
	public void LightingFirecracker()
	{
		firecracker.SetActive(true);
		GameConfig.PlayParticle(firecracker);

		GameConfig.DeleteAllEnemys(false);
		normalAttack.SetActive(false);

		//重设放鞭炮控制量
		firecrackerIndex = 0;
		firecrackerSoundIndex = 0;

		if (curLastHp > 0)
		{
			SetState(STATE_DIZZY);
			// A countdown in progress is cut to 0.01, so it ends on the first frame it ticks after
			// the firecracker.
			if (curDelay > 0)
			{
				curDelay = 0.01f;
			}
		}
	}

	/// <summary>
	/// 结束鞭炮释放
	/// </summary>
	public void EndFirecracker()
	{
		firecracker.SetActive(false);
	}

	/// <summary>
	///存储数据
	/// </summary>
	public void Account()
	{
		// The total is zeroed after saving, so a repeated call saves nothing twice.
		if (lostBloodAll > 0)
		{
			GameConfig.gameInterface.SaveNianBossHp(lostBloodAll);
			lostBloodAll = 0;
		}
	}

	public bool CheckSpeedSlowDown()
	{
		return isSpeedSlowDown;
	}

	/// <summary>
	///获取amy动画名称
	/// </summary>
	public string GetPlayerQteName()
	{
		return curQTEInfo.playerQteName;
	}
	
	public bool CheckDead()
	{
		return curLastHp <= 0;
	}
	
	public bool CheckTutorialStart()
	{
		return isTutorialStart;
	}

	/// <summary>
	/// 创建一个怪
	/// </summary>
	/// <param name="enemyTrans">小怪位置</param>
	private void CreateAEnemy(Transform enemyTrans)
	{
		//从EnemyControl(缓存了一部分出怪数据)随机获取一个具体怪
		EnemyControl ec = enemyTrans.GetComponent<EnemyControl>();
		// The integer Random.Range excludes its upper bound, so any entry of enemyInfo can be
		// picked.
		EnemyControlInfo info = ec.enemyInfo[Random.Range(0,ec.enemyInfo.Length)];

		//通过object pool装载创建小怪
		GameObject enemy = ObjectPool.self.getObject(ObjectPool.self.enemys[(int) info.enemyType]);
		EnemyBase enemyBase = enemy.GetComponent<EnemyBase>();
		// Enemies named Bomb keep their own action and run types.
		if (!enemy.name.Equals("Bomb"))
        {
            EnumType enumType = info.enumType[Random.Range(0, info.enumType.Length)];
            enemyBase.SetEnemyEnumType(enumType.actionType, enumType.runType);
		}
        
		//设置对应的属性
		BossEnemyInfo attribute = GetEnemyAttribute(info.enemyType);
		if (attribute != null)
		{
			enemyBase.actionSpeed = 100;	//怪的攻击速度
			enemyBase.runSpeed = attribute.runSpeed;
			enemyBase.activeDistance =  5000;  //动画不受激活距离影响
			enemyBase.moveDistance =  5000;
			enemyBase.attackDistance = attribute.attackDis;
			
			enemyBase.SetEnemyAttribute(attribute.hp, attribute.attack,attribute.level);
		}
		else
		{
			Debug.LogError(enemy.name + "不存在!");
		}
        
		enemyBase.Reset(enemyTrans, 0f, enemyTrans.localPosition.x, info.showEnemyBlood);
		enemyBase.model.SetActive(true);
		// Tracking the minion here keeps Logic's countdown from ticking until this minion dies or
		// is recycled.
		enemyList.Add(enemyBase);
		ec.enemy = enemyBase;
		ec.ClearEnemy();
		
		curEnemyCount++;
	}

	/// <summary>
	/// 获取当前配置的QTE信息
	/// </summary>
	/// <returns>QTE信息</returns>
	private BossQTEInfo GetCurQTEInfo()
	{
		// The first call returns entry 0, and zero HP returns entry 1. Otherwise qteId is cycled:
		// with {2,3}, the entries returned are 2, 3, 2, and so on.
		if(firstQte)
		{
			firstQte = false;
			return qteInfo[0];
		}
		else if (!(curLastHp > 0))
		{
			return qteInfo[1];
		}
		else
		{
			//为防止curQteId越界，故先需一次curQteId有效性判断。
			if(curQteId >= qteId.Length)
			{
				curQteId = 0;
			}
			
			//获取当前QTE的group组数据包括QTE的具体信息和对应的动画，特效
			return qteInfo[qteId[curQteId++]];
		}
	}

	/// <summary>
	/// 获取当前血量所对应的小怪属性
	/// </summary>
	/// <param name="type">小怪种类</param>
	/// <returns>小怪具体属性</returns>
	private BossEnemyInfo GetEnemyAttribute(ECtrlEnemyType type)
	{
		// Steps are tested in list order, and the first step whose bossLastHp is at or below the
		// current HP and has this type wins. With steps at 700, 300 and 0 and HP 500, the 300 step
		// is used.
		for(int i = 0; i < curStepConfig.Count; i++)
		{
			if(curLastHp >= curStepConfig[i].bossLastHp)
			{
				for(int j = 0; j < curStepConfig[i].enemyAttribute.Count; j++)
				{
					if(curStepConfig[i].enemyAttribute[j].type == type)
					{
						return curStepConfig[i].enemyAttribute[j];
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// 获取boss当前 step 配置
	/// </summary>
	/// <returns>Boss属性配置</returns>
	private BossStepConfig GetStepConfig()
	{
		for(int i = 0; i < curStepConfig.Count; i++)
		{
			if(curLastHp >= curStepConfig[i].bossLastHp)
			{
				return curStepConfig[i];
			}
		}
		
		// If no step matches, the last step is used.
		return curStepConfig[curStepConfig.Count - 1];
	}

	/// <summary>
	/// 统计杀死小怪数(没有加入到怪的状态机)
	/// </summary>
	private void UpdateEnemyList()
	{
		for (int i = 0; i < enemyList.Count; i++)
		{
			if (enemyList[i].CheckEnemyDead() || enemyList[i].CheckEnemyRecyle())
			{
				enemyList.RemoveAt(i);
				// Stepping back after RemoveAt keeps the element that shifted into slot i from
				// being skipped.
				i--;
			}
		}
	}
	
	
}
