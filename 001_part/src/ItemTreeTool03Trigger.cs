/*
 * A Star tool token for the Christmas activity with up to four tools per pickup. Each frame it
 * decides whether to home in on the player, through the rush wing, the magnet wing or the magnet
 * item, or to follow the parabolic toss started by ShowCoinEffect. Reaching the player rolls the
 * amount and hands it to ActivityChristmasManager. The token then returns to ObjectPool or is
 * deactivated, and Reset clears the motion flags when it is reused.
 */
using UnityEngine;

public class ItemTreeTool03Trigger : MonoBehaviour
{
	public int amount = 1;						//增加数量
	public float shiftOffset = 5f;				//抛物线距离左右位移
	public float distanceOffset = -5f;			//抛物线距离前后位移
	public float heightOffset = 10f;			//抛物线高度
	public float time = 0.5f;					//抛物线飞行时间
	public SideFloatValue magnetRange;			// 吸附范围

	private AudioSource coinSound;
	
	private float startSpeed;
	/// <summary>
	/// Negative vertical acceleration, so MoveHeight rises and then falls back.
	/// </summary>
	private float gravity;
	private float curTime;
	
	/// <summary>
	/// Toss mode flag. Set only by ShowCoinEffect and cleared only by Reset.
	/// </summary>
	private bool showEffect;
	private Vector3 startPosition;
	private float shift;

	// 磁铁吸引状态
	private float startTime;
	private bool isMagnetEffect;
	private float height;			//增加的高度
	private float speed;				//运动速度
	
	private void Awake()
	{
		coinSound = GameObject.Find("Music/sound_coin").GetComponent<AudioSource>();
	}

	// 复位参数
	public void Reset()
	{
		showEffect = false;
		isMagnetEffect = false;
	}

	// 判断是否吸附
	private void Update()
	{
		// Latching attraction: the distance checks run only until one source succeeds.
		if (!isMagnetEffect)
		{
			if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
			{
				float playerDistance = GameConfig.GetEnemyDistance(null, transform);
				// Rush attraction uses the wing's own distance, and negative distances are
				// excluded. The magnet cases use the inspector's magnetRange instead.
				if (playerDistance >= 0 && playerDistance <= Player.self.wingControl.rushDistance)
				{
					isMagnetEffect = true;
					startTime = 0;
					height = Player.self.wingControl.rushHeight;
					// The Lerp factor rate is rushSpeed over the player's move speed. Equal speeds
					// give a rate of 1.
					speed = Player.self.wingControl.rushSpeed / Player.self.m_moveSpeed;
				}
			}
			else if (Player.self.wingControl.CheckWingType(WingType.WING_MAGNET))
			{
				float playerDistance = GameConfig.GetEnemyDistance(null, transform);
				if (playerDistance >= magnetRange.min && playerDistance <= magnetRange.max)
				{
					isMagnetEffect = true;
					startTime = 0;
					height = 0;
					speed = 1;
				}
			}
			else if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_MAGNET))
			{
				float playerDistance = GameConfig.GetEnemyDistance(null, transform);
				if (playerDistance >= magnetRange.min && playerDistance <= magnetRange.max)
				{
					isMagnetEffect = true;
					startTime = 0;
					height = 0;
					speed = 1;
				}
			}
		}

		if (showEffect)
		{
			if (Player.self.m_playerState == PlayerState.dead || Player.self.isRestart)
            {
                // The toss is abandoned into the pool if the player died or is restarting.
                ObjectPool.self.addObject(gameObject);
			}
			else
            {
				if (Player.self.CheckGamePause())
				{
					return;
				}
				if (curTime < time)
				{
					curTime += Time.deltaTime;
					Transform component = Player.self.transform;
					// Position is recomputed from startPosition each frame rather than stepped, so
					// frame rate changes don't accumulate drift along the arc.
					Vector3 vector = component.right * MoveShift() + component.up * MoveHeight() - component.forward * MoveDistance();
					transform.position = startPosition + vector;
					
				}
				else
				{
					startTime += Time.deltaTime;
					// After the arc, the token Lerps toward the player with a factor that reaches
					// 1 after one second of unpaused time.
					transform.position = Vector3.Lerp(transform.position, Player.self.transform.position, startTime);
				}
			}
		}
		else if (isMagnetEffect)
		{
			// Magnet and rush homing. Unlike the toss, this branch does not stop when paused, and
			// it runs after the attraction checks above.
			startTime += Time.deltaTime * speed;
			transform.position = Vector3.Lerp(transform.position, 
				Player.self.transform.position + Player.self.transform.up * height, startTime);
		}
	}

	private float MoveShift()
	{
		return shift * curTime / time;
	}
	
	private float MoveHeight()
	{
		// With h = 10 and T = 0.5: startSpeed is 80 and gravity is -320. The peak of 10 comes at
		// 0.25 s and the height is 0 at 0.5 s.
		return startSpeed * curTime + gravity * Mathf.Pow(curTime, 2) / 2;
	}
	
	private float MoveDistance()
	{
		return distanceOffset * curTime / time;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.name.Equals("Player"))
		{
			// A roll of 1 to 100 gives 1–50 for 1 tool (50%), 51–75 for 2 (25%), 76–90 for 3 (15%)
			// and 91–100 for 4 (10%).
			int itemRandom = UnityEngine.Random.Range(1, 101);
			if (itemRandom > 0 && itemRandom <= 50)
			{
				amount = 1;
			}
			else if (itemRandom > 50 && itemRandom <= 75)
			{
				amount = 2;
			}
			else if (itemRandom > 75 && itemRandom <= 90)
			{
				amount = 3;
			}
			else 
			{
				amount = 4;
			}
			int amo = amount;
			ActivityChristmasManager.instance.AddTool(ETreeToolType.ETreeToolType_Star, amo);
			
			// 设置音效
			if (GameConfig.gameInterface.IsOpenMusic())
			{
				coinSound.Play();
			}
			// 通过检查标签来处理相应的吃道具逻辑
			if (gameObject.CompareTag("prop"))
			{
				Player.self.attribute.AddItemCount(1);
				ObjectPool.self.addObject(gameObject);
			}
			else
			{
				if (showEffect)
				{
					ObjectPool.self.addObject(gameObject);
				}
				else
				{
				    gameObject.SetActive(false);
				}
			}
		}
		else if (collider.CompareTag("Skill"))
		{
			// 大炮仔吸附怪物掉落此技能图标时，翻牌技能下的大炮仔不会吸附翻牌获得的金币
			if (Player.self.skillManager.CheckSkillPetCoin() || collider.name.Equals("RewardCoin"))
			{
			    gameObject.SetActive(false);
			}
		}
	}

	// 播放怪物金币抖动效果
	public void ShowCoinEffect(Vector3 position, bool show)
	{
		showEffect = true;
		curTime = 0;
		startTime = 0;
		startPosition = transform.position;
		shift = UnityEngine.Random.Range(-shiftOffset, shiftOffset);
		GetHeightValue();
		if (show)
		{
			GameObject hurtEffect = ObjectPool.self.getObject("blood_guai");
			hurtEffect.transform.position = position;
			hurtEffect.transform.localRotation = Quaternion.Euler(new Vector3(315, 0, 0));
			hurtEffect.SetActive(true);
		}
	}

	// 计算抛物线参数
	private void GetHeightValue()
	{
		// Makes the arc peak at heightOffset halfway through time and land at the start height at
		// time.
		startSpeed = 4 * heightOffset / time;
		gravity = -2 * startSpeed / time;
	}
}
