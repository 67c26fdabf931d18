/*
 * A QiFu tool token for the Christmas activity. It is drawn toward the player when the rush wing,
 * the magnet wing or the magnet item is active, or it flies along a short parabola after
 * ShowCoinEffect and then homes in. On contact with the player it adds 1 or 2 tools with 70/30
 * odds and returns to the pool or hides. Because instances are reused from ObjectPool, Reset must
 * clear the two motion flags before reuse.
 */
using UnityEngine;

public class ItemTreeTool01Trigger : MonoBehaviour
{
	public int amount = 1;						//增加数量
	public float shiftOffset = 5f;				//抛物线距离左右位移
	public float distanceOffset = -5f;			//抛物线距离前后位移
	public float heightOffset = 10f;			//抛物线高度
	public float time = 0.5f;					//抛物线飞行时间
	public SideFloatValue magnetRange;			// 吸附范围

	private AudioSource coinSound;
	
	/// <summary>
	/// Initial upward speed of the toss, set by GetHeightValue.
	/// </summary>
	private float startSpeed;
	private float gravity;
	private float curTime;
	
	/// <summary>
	/// True while the toss started by ShowCoinEffect is running. This path takes priority over
	/// magnet attraction in Update.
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
		// Attraction latches: once isMagnetEffect is set it stays on until Reset, even if the wing
		// or magnet ends.
		if (!isMagnetEffect)
		{
			if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
			{
				float playerDistance = GameConfig.GetEnemyDistance(null, transform);
				if (playerDistance >= 0 && playerDistance <= Player.self.wingControl.rushDistance)
				{
					isMagnetEffect = true;
					startTime = 0;
					height = Player.self.wingControl.rushHeight;
					// Scales the homing rate by the rush speed relative to the player's move
					// speed. A ratio of 2, for example, closes in within half a second.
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
				// Returns the token to the pool when the player dies or restarts mid-toss. It is
				// not counted.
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
					// The offset is built in the player's frame. Since distanceOffset is -5,
					// subtracting forward times it moves the token 5 units forward by the end of
					// the toss.
					Vector3 vector = component.right * MoveShift() + component.up * MoveHeight() - component.forward * MoveDistance();
					transform.position = startPosition + vector;
					
				}
				else
				{
					startTime += Time.deltaTime;
					// The Lerp factor grows by deltaTime each frame and clamps at 1, so the token
					// lands on the player about one second after the toss ends.
					transform.position = Vector3.Lerp(transform.position, Player.self.transform.position, startTime);
				}
			}
		}
		else if (isMagnetEffect)
		{
			// With speed 1 the factor reaches 1 after one second. Rush targets a point height
			// above the player, while the magnet targets the player directly.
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
		// Vertical motion under constant gravity. With heightOffset 10 and time 0.5, startSpeed is
		// 80 and gravity is -320. At 0.25 s this gives 20 - 10 = 10, the peak, and at 0.5 s it
		// gives 40 - 40 = 0, back to the start height.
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
			// The integer Range excludes its upper bound, so the roll is 1 to 100. Rolls of 70 or
			// below (70%) give 1 tool, otherwise 2.
			int itemRandom = UnityEngine.Random.Range(1, 101);
			if (itemRandom > 0 && itemRandom <= 70)
			{
				amount = 1;
			}
			else
			{
				amount = 2;
			}
			int amo = amount;
			ActivityChristmasManager.instance.AddTool(ETreeToolType.ETreeToolType_QiFu, amo);
			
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
		// Chosen so the parabola peaks at heightOffset halfway through time and returns to zero at
		// time.
		startSpeed = 4 * heightOffset / time;
		gravity = -2 * startSpeed / time;
	}
}
