/*
 * A Bell tool token for the Christmas activity. It homes in on the player under the rush wing, the
 * magnet wing or the magnet item, or tosses along a parabola after ShowCoinEffect. On contact it
 * grants 1, 2 or 3 tools. Motion state persists between frames in fields that ShowCoinEffect and
 * the attraction checks set and only Reset clears, which matters because tokens come back from
 * ObjectPool.
 */
using UnityEngine;

public class ItemTreeTool02Trigger : MonoBehaviour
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
	/// Downward acceleration of the toss, derived from startSpeed and time by GetHeightValue.
	/// </summary>
	private float gravity;
	private float curTime;
	
	/// <summary>
	/// Set by ShowCoinEffect. While true, the toss path runs and the attraction movement is
	/// ignored.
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
		// The first matching source wins: rush, then the magnet wing, then the magnet item. Once
		// isMagnetEffect is set, none is checked again until Reset.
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
					// A rush speed twice the move speed, for example, doubles how fast the Lerp
					// factor rises.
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
				// A death or restart during the toss sends the token back to the pool without
				// awarding it.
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
					// Sideways and forward offsets grow linearly with curTime, while height
					// follows MoveHeight. All are measured along the player's current axes from
					// startPosition.
					Vector3 vector = component.right * MoveShift() + component.up * MoveHeight() - component.forward * MoveDistance();
					transform.position = startPosition + vector;
					
				}
				else
				{
					startTime += Time.deltaTime;
					// The factor rises by deltaTime and clamps at 1 in Lerp, so the token reaches
					// the player within about a second after the arc.
					transform.position = Vector3.Lerp(transform.position, Player.self.transform.position, startTime);
				}
			}
		}
		else if (isMagnetEffect)
		{
			// Speed scales the factor. Speed 1 reaches the target after one second, and rush aims
			// height units above the player.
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
		// With the default heightOffset 10 and time 0.5, the height is 10 at 0.25 s and 0 again at
		// 0.5 s.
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
			// Rolls 1 to 100. 1–50 gives 1 tool (50%), 51–80 gives 2 (30%), and 81–100 gives 3
			// (20%).
			int itemRandom = UnityEngine.Random.Range(1, 101);
			if (itemRandom > 0 && itemRandom <= 50)
			{
				amount = 1;
			}
			else if (itemRandom > 50 && itemRandom <= 80)
			{
			    amount = 2;
			}
			else
			{
			    amount = 3;
			}
			int amo = amount;
			ActivityChristmasManager.instance.AddTool(ETreeToolType.ETreeToolType_Bell, amo);
			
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
		// Solving for a peak of heightOffset at time/2 gives startSpeed = 4h/T and gravity =
		// -2·startSpeed/T.
		startSpeed = 4 * heightOffset / time;
		gravity = -2 * startSpeed / time;
	}
}
