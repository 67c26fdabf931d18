/*
 * Runs a stage boss as a per-frame state machine. After a random number of timed ticks it raises a
 * warning, grants a shield item the first time, and then plays an attack whose key frame spawns
 * small stones at random children of the start points. Once the stones are gone and the attacks
 * and warnings are over, a ready countdown runs, then the boss collider and camera animation are
 * turned on so the player can hit it. After the delay, or once the boss can no longer be hit, a
 * new attack round is rolled. The small stones live in a static array shared by all instances.
 * Reset must run before Update, because it sets the boss level, hit points and counters.
 */
using UnityEngine;

public class TreeBoss : MonoBehaviour {

	public string standName;
	public string randomActionName;
	public string hurtName;
	public string deadName;
	public BossAttackInfo[] attackInfo;
	public SideIntValue attackCount;
	public Animation ani;
	public GameObject shiguiPreb;
	public GameObject blood;
	public GameObject collider;
	public Transform[] start;
	public GameObject relive;//复活点

	private bool isCreateObject;
	/// <summary>
	/// Created with 3 objects on the first Update that gets past the pause check, and grown by one
	/// whenever no stone is free. Because it is static, it outlives any single boss.
	/// </summary>
	private static GameObject[] smallShigui = null;
	private int hitPoint;
	private bool isDeadDelay;
	private float curDeadTime;

	private bool useProtectItems;
	private float curItemTime;
	private float curAttackWarnTime;
	private bool isShowFinger;

	private int curAttackCount;
	private int tempAttackCount;
	private float curTime;
	public float timeInterval;
	
	private float curAttackTime;
	private bool isNeedAttackWarn;
	
	private float curWarnTime;
	public float warnTime;
	private float totalItemTime;
	private float attackWarnTime;
	
	private bool isAttackTutorial;
	
	private float keyAttackTime;
	
	private float curDelayTime;
	public float delay;
	
	public StoneAttribute[] treeAttribute;
	public BossLevel[] bossLevel;
	
	private BossLevel curBossLevel;

    private AudioSource deadSound;

	void Awake()
    {
        deadSound = GameObject.Find("Music/sound_bomb").GetComponent<AudioSource>();
	}

	void Update () {

		// While paused or with no player, none of the logic runs. A player death also cancels any
		// stone wave that is waiting.
		if( Player.self == null || Player.self.CheckGamePause() )
		{
			if( Player.self != null )
			{
				if( Player.self.m_playerState == PlayerState.dead )
				{
					ani.Play (standName);
					isCreateObject = false;
				}
			}
			return;
		}

		InitObject();

		if(smoothfollow.self.startCamera.GetComponent<Animation>().isPlaying)
			return;
		if(CheckDead())
		{
			Player.self.stopRunInBossLevel = false;

			ShowBlood(false);

			if(!ani.isPlaying && !isDeadDelay)
			{
				isDeadDelay = true;
				curDeadTime = 0;
			}

			// Deactivates the boss 0.5 seconds after the death animation stops playing.
			if(isDeadDelay)
			{
				if(curDeadTime < 0.5f)
				{
					curDeadTime += Time.deltaTime;
				}
				else
				{
					this.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			if(!smoothfollow.self.isBossAttack || Player.self.superSkillStatus != (int)SuperSkillStatus.None)
				return;

			if(!Player.self.stopRunInBossLevel)
				return;

			if(!ani.isPlaying)
			{
				ani.Play(standName);
			}
			// useProtectItems is set after the first warning of a round. Its countdown holds back
			// every other step until it ends, and then the attack starts.
			if(useProtectItems)
			{
				if(curItemTime > 0)
				{
					curItemTime -= Time.deltaTime;
					if(curItemTime <= 0)
					{
						curItemTime = 0;
						isCreateObject = true;
						PlayAttack();
					}
					return;
				}
			}
			
			
			if(curAttackWarnTime > 0)
			{
				curAttackWarnTime -= Time.deltaTime;
				return;
			}
			
			if(isShowFinger)
			{
				isShowFinger = false;
				GameConfig.gameInterface.SetTipsShowIndex(5);
			}
			
			ApplyAttack();
			WarnAttackLogic();
			CreateStonesLogic();
			AttackBossLogic();
			
		}
		
	}

	private void InitObject()
	{
		if(smallShigui == null)
		{
			smallShigui = new GameObject[3];
			for(int i = 0; i < smallShigui.Length; ++i)
			{
				smallShigui[i] = Instantiate(shiguiPreb) as GameObject;
				smallShigui[i].transform.parent = GameControl.items.transform;
			}
		}
	}

	public void Reset()
	{
		// Starting curTime at timeInterval makes the first ApplyAttack tick fire on the first
		// frame it runs.
		curTime = timeInterval;
		curBossLevel = GetBossLevel();
		GameConfig.gameInterface.ResetBlood(blood, curBossLevel.hitPoint, curBossLevel.level);
		hitPoint = curBossLevel.hitPoint;
		
		curWarnTime = 0;
		curAttackWarnTime = 0;
		curDelayTime = 0;
		relive.SetActive(true);
		this.collider.SetActive(false);
		ani.Play(standName);
		isCreateObject = false;
		isAttackTutorial = false;
		isNeedAttackWarn = false;
		useProtectItems = false;
		isShowFinger = false;
		isDeadDelay = false;
		
		attackWarnTime = GameConfig.gameInterface.GetReadyTime();
		totalItemTime = GameConfig.gameInterface.GetShieldTime();
		curItemTime = 0;
		// Random.Range with integers excludes its upper bound, so adding 1 makes max reachable.
		// For example, min 2 and max 4 gives 2, 3 or 4.
		curAttackCount = Random.Range(attackCount.min, attackCount.max + 1);
		tempAttackCount = curAttackCount;
		ShowBlood(false);
		if(smoothfollow.self != null)
		{
			smoothfollow.self.isForestBossDead = false;
		}
	}
	
	public bool CheckDead()
	{
		return hitPoint <= 0;
	}

	private void ShowBlood(bool isShow)
	{
		if(blood.gameObject.activeSelf != isShow)
		{
			blood.gameObject.SetActive(isShow);
		}
	}

	private BossLevel GetBossLevel()
	{
		// stoneBossLevelIndex counts from 1, and values past the end use the last level. For
		// example, with 3 levels, index 2 gives bossLevel[1] and index 5 gives bossLevel[2].
		if(StoneBoss.stoneBossLevelIndex <= bossLevel.Length)
			return bossLevel[StoneBoss.stoneBossLevelIndex - 1];
		
		return bossLevel[bossLevel.Length - 1];
	}
	
	public void OnHurt(Vector3 position)
	{
		if(smoothfollow.self.startCamera.GetComponent<Animation>().isPlaying)
			return;
		if(hitPoint > 0)
		{
			isAttackTutorial = false;
			// The double-attack item makes each hit deal 2. At 1 hit point this leaves -1, which
			// CheckDead still counts as dead.
			int attact = ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK)?2:1;
			
			hitPoint -= attact;
			GameConfig.gameInterface.SetBloodValue(blood, GameConfig.gameInterface.GetBloodValue(blood) - attact);
			Player.self.attack();
			
			GameObject obj = ObjectPool.self.getObject("blood_guai");
			obj.transform.position = position;
			obj.transform.localRotation = Quaternion.Euler(new Vector3(315, 0, 0));
			obj.SetActive(true);
			
			if(hitPoint <= 0)
			{
				GameConfig.gameInterface.SetBloodValue(blood, 0);
				ani.Play(deadName);
                if (GameConfig.gameInterface.IsOpenMusic())
                {
                    deadSound.Play();
                }
				smoothfollow.self.isForestBoss = false;
				smoothfollow.self.isBossAttack = false;
				smoothfollow.self.isPauseCamera = false;
				smoothfollow.self.isForestBossDead = true;
				PlayAttackBossAnimation(false);
				Player.self.attribute.KillBossCount++;
			}
			else
			{
				Player.self.modelControl.HitSound();
				if(ani.isPlaying)
				{
					ani.Stop();
				}
				ani.Play(hurtName);
			}
		}
	}
	
	public void PlayDeadAsSuperSkill()
	{
		if(!CheckDead())
		{
			hitPoint = 0;
			GameConfig.gameInterface.SetBloodValue(blood, 0);
			ani.Play(deadName);
            
            if (GameConfig.gameInterface.IsOpenMusic())
            {
                deadSound.Play();
            }

			smoothfollow.self.isForestBoss = false;
			smoothfollow.self.isBossAttack = false;
			smoothfollow.self.isPauseCamera = false;	
			smoothfollow.self.isForestBossDead = true;
			if(GameConfig.gameInterface.GetTipsShowIndex() != -1)
			{
				GameConfig.gameInterface.SetTipsShowIndex(-1);
			}
			Player.self.attribute.KillBossCount++;
			GameConfig.gameInterface.SetWarning(false);
		}		
	}			
	//开始攻击动画
	private void PlayAttack()
	{
		ani.Play(attackInfo[0].name);
		curAttackTime = 0;
		keyAttackTime = attackInfo[0].keyFrame * ani[attackInfo[0].name].length / attackInfo[0].totalFrame;
		attackTimer = 0;
	}
	
	//创建攻击石头之前的逻辑
	private void ApplyAttack()
	{
		// Each timeInterval tick uses one count. The first tick of a round raises the warning, and
		// later ticks flag a stone wave. When the count reaches 0, a ready countdown is requested
		// before the boss can be hit.
		if(curAttackCount > 0 && !isCreateObject)
		{
			curTime += Time.deltaTime;
			if(curTime >= timeInterval)
			{
				curTime = 0;
				if(curAttackCount == tempAttackCount)
				{
					GameConfig.gameInterface.SetRoleHurt(true);
					GameConfig.gameInterface.SetWarning(true);
				}
				else
				{
					// This path does not call PlayAttack, and curAttackTime is reset only there.
					// If the last attack already reached its key time, the wave spawns on the next
					// CreateStonesLogic call.
					isCreateObject = true;
				}
				curAttackCount--;
				if(curAttackCount == 0)
				{
					isNeedAttackWarn = true;
				}
			}
		}
	}
	
	//警告逻辑
	private void WarnAttackLogic()
	{
		if(GameConfig.gameInterface.GetWarning())
		{
			if(curWarnTime < warnTime)
			{
				curWarnTime += Time.deltaTime;
				ShowBlood(true);
			}
			else
			{
				curWarnTime = 0;
				GameConfig.gameInterface.SetWarning(false);
				// useProtectItems stays true until Reset, so only the first warning grants the
				// shield. Later warnings start the attack at once.
				if(!useProtectItems)
				{
					useProtectItems = true;
					curItemTime = totalItemTime;
					var type = ItemType.ITEM_PROTECT;
					GameConfig.gameInterface.setToolsIndex(type, 0);
				}
				else
				{
					isCreateObject = true;
					PlayAttack();
				}
			}
		}
	}
	
	private int attackTimer = 0;
	
	//创建石子相关的逻辑
	private void CreateStonesLogic()
	{
		if(this.isCreateObject)
		{
			
			// The frame that reaches the key time only shakes the screen. The stones spawn on the
			// following call.
			if(curAttackTime >= keyAttackTime)
			{
				attackTimer++;
				this.isCreateObject = false;
				curTime = 0;
				int startRange = 0;
                // The number of start points a wave may use grows with the waves spawned since the
                // boss was enabled: the first wave uses start[0], the second start[0..1], and
                // later waves start[0..2].
                if (attackTimer == 1)
                {
                    startRange = 1;
                }
                else if (attackTimer == 2)
                {
                    startRange = 2;
                }
                else
                {
                    startRange = 3;
                }
                StoneAttribute attribute = GetCurStoneAttribute();
                int stoneCount = UnityEngine.Random.Range(attribute.stoneCount.min, attribute.stoneCount.max + 1);
                for (int i = 0; i < stoneCount; ++i)
                {
                    int index = UnityEngine.Random.Range(0, startRange);
                    
					// A fresh shuffled child order is drawn for each stone, and the stone uses its
					// i-th entry.
					int[] randomIndex = GameConfig.GetRandomArray(start[index].childCount);
                    CreateSmallStone(start[index].GetChild(randomIndex[i]));
                }
			}
			else
			{
				curAttackTime += Time.deltaTime;
				if(curAttackTime >= keyAttackTime)
				{
					ScreenShake.self.StartUpDownEffect();
				}
			}
		}
	}
	
	//石头攻击Boss的逻辑
	private void AttackBossLogic()
	{
		if(CheckColliderActive())
		{
			//在播放教学动画的时候，不会下一波攻击
			if(isAttackTutorial)
				return;
			
			curDelayTime += Time.deltaTime;
			if(curDelayTime >= delay)
			{
				curDelayTime = 0;
				curTime = timeInterval;
				// Setting -1 fails the count == 0 test, so the next CheckColliderActive turns the
				// collider off and rolls a new count. Because curTime equals timeInterval,
				// ApplyAttack then ticks at once.
				curAttackCount = -1;//从上次的结尾开始
			}
		}
	}
	
	private StoneAttribute GetCurStoneAttribute()
	{
		for(int i = 0; i < treeAttribute.Length; ++i)
		{
			// Integer percent of health left. For example, 7 of 20 hit points gives 35, and the
			// first entry whose percent is at least 35 is used. If none matches, the last entry is
			// used.
			if((hitPoint * 100 / curBossLevel.hitPoint) <= treeAttribute[i].percent)
			{
				return treeAttribute[i];
			}
		}
		return treeAttribute[treeAttribute.Length - 1];
	}
	
	private bool CheckAllSmallStonesFree()
	{
		for(int i = 0; i < smallShigui.Length; ++i)
		{
			if(smallShigui[i].activeSelf)
			{
				return false;
			}
		}
		return true;
	}	
	
	private bool CheckColliderActive()
	{
		//允许打石头的条件：小石头全部没了，不在播放攻击动画，攻击次数为0，不需要警告，不需要等待等打boss读条动画
		bool enable = CheckAllSmallStonesFree() && 
						!CheckPlayAttackAnimtion() && 
						curAttackCount == 0 &&
						!GameConfig.gameInterface.GetWarning() &&
						curAttackWarnTime <= 0;
		
		// Acts only when the hittable state changes. The first time it would turn on after a
		// round, it starts the ready countdown and returns false. When that countdown ends, the
		// state changes again and this time the collider turns on.
		if (this.collider.activeSelf != enable)
        {
            if (enable && isNeedAttackWarn)
            {
                isNeedAttackWarn = false;
                curAttackWarnTime = attackWarnTime;
                GameConfig.gameInterface.SetReadyAttack(true);
                return false;
            }
            else if (!enable)
            {
                if (GameConfig.gameInterface.GetTipsShowIndex() != -1)
                {
                    GameConfig.gameInterface.SetTipsShowIndex(-1);
                }
            }
            else
            {
                isShowFinger = true;
            }

            PlayAttackBossAnimation(enable);

            this.collider.SetActive(enable);
			if(!enable)
			{
				// Each time the collider turns off, a new attack round is rolled.
				curAttackCount = Random.Range(attackCount.min, attackCount.max + 1);
				tempAttackCount = curAttackCount;
			}
            
		}
		return enable;
	}
	
	private bool CheckPlayAttackAnimtion()
	{
		for(int i = 0; i < attackInfo.Length; ++i)
		{
			if(this.ani.IsPlaying(attackInfo[i].name))
			{
				return true;
			}
		}
		return false;
	}
	

	public void PlayAttackBossAnimation(bool reverse)
	{
		// Passing true plays the camera clip forward from its start. Passing false sets it to its
		// end and plays it at speed -1, so it runs backwards.
		float speed = reverse ? 1 : -1;
		float time = reverse ? 0 : smoothfollow.self.startCamera.GetComponent<Animation>()["AttackStoneBoss"].length;
		smoothfollow.self.startCamera.GetComponent<Animation>()["AttackStoneBoss"].time = time;
		smoothfollow.self.startCamera.GetComponent<Animation>()["AttackStoneBoss"].speed = speed;
		smoothfollow.self.startCamera.GetComponent<Animation>().Play("AttackStoneBoss");
	}
	
	private void CreateSmallStone(Transform trans)
	{
		// Reuses the first inactive stone. When all are active, the shared array is copied into
		// one a slot longer, so the pool keeps growing as needed.
		GameObject obj = GetSamllObjectFree();
		if(obj == null)
		{
			obj = Instantiate(shiguiPreb) as GameObject;
			obj.transform.parent = GameControl.items.transform;
			GameObject[] temp = new GameObject[smallShigui.Length + 1];
			System.Array.Copy(smallShigui, temp, smallShigui.Length);
			temp[temp.Length - 1] = obj;
			smallShigui = temp;
		}
		obj.transform.position = trans.position;
		obj.SetActive(true);
		SmallEnemy script = obj.GetComponent<SmallEnemy>();
		script.OnStart(true);
	}
	
	private GameObject GetSamllObjectFree()
	{
		for(int i = 0; i < smallShigui.Length; ++i)
		{
			if(!smallShigui[i].activeSelf)
			{
				return smallShigui[i];
			}
		}
		return null;
	}
	
	void OnDisable()
	{
		ClearEnemy();
		
		if(ScreenShake.self != null)
		{
			ScreenShake.self.Reset();
		}
	}
	
	/// <summary>
	/// Static, so it deactivates stones spawned by any boss instance. It does nothing until the
	/// array has been created.
	/// </summary>
	public static void ClearEnemy()
	{
		if(smallShigui != null)
		{
			for(int i = 0; i < smallShigui.Length; ++i)
			{
				if(smallShigui[i].activeSelf)
				{
					smallShigui[i].SetActive(false);
				}
			}
		}
	}
}
[System.Serializable]
public class BossAttackInfo
{
	public string name;
	public int keyFrame;
	public int totalFrame;
}
