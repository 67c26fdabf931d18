/*
 * Handles a coin that can fly out in an arc, be pulled by rush or magnet effects, and pay out when
 * it touches the player. ShowCoinEffect starts the arc: for time seconds the coin moves from its
 * start point sideways, up and along the player's axes, then lerps onto the player. On collection
 * it adds coins, doubled while the double-coin item is active, and plays the coin sound if music
 * is on. Arc coins and props then go back to the pool, and other coins are only deactivated.
 */
using UnityEngine;

public class Item01Trigger : MonoBehaviour {
	public int			amount = 1;
	public float       	shiftOffset = 5f;
	public float        distanceOffset = -5f;
	public float        heightOffset = 10f;
	public float        time = 0.5f;
	
	private AudioSource coinSound;
	public SideFloatValue magnetRange;
	private float		startSpeed;
	private float		gravity;			// 重力加速度
	
	private float		curTime;
	private bool		showEffect;
	private Vector3		startPosition;
	private float		shift;
	private float		startTime;
	private bool        isMagnetEffect = false; 			// 是否为磁铁子弹模式
	private float		height;
	private float		speed;

	void Awake()
	{
		// The sound source is looked up by scene path once, at wake.
		coinSound = GameObject.Find("Music/sound_coin").GetComponent<AudioSource>();
	}

	/// <summary>
	/// Clears both motion modes; the arc timers are reset by ShowCoinEffect instead.
	/// </summary>
	public void Reset()
	{
		showEffect = false;
		isMagnetEffect = false;
	}

	void Update()
	{
		// 磁铁效果
		if (!isMagnetEffect) {
			if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH)) {
				float value = GameConfig.GetEnemyDistance(null, transform);
				if (value >= 0 && value <= Player.self.wingControl.rushDistance) {
					// 磁铁状态时，物体移动到角色附近
					isMagnetEffect = true;
					startTime = 0;
					height = Player.self.wingControl.rushHeight;
					speed = Player.self.wingControl.rushSpeed / Player.self.m_moveSpeed;
				}
			} else
			if (Player.self.wingControl.CheckWingType(WingType.WING_MAGNET)) {
				float value = GameConfig.GetEnemyDistance(null, transform);
				if (value >= magnetRange.min && value <= magnetRange.max) {
					// 磁铁状态时，物体移动到角色附近
					isMagnetEffect = true;
					startTime = 0;
					height = 0;
					speed = 1;
				}
			} else
			if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_MAGNET)) {
				// 物体到人物的距离 在buff范围内时，状态转移到buff状态
				float value = GameConfig.GetEnemyDistance(null, this.transform);
				if (value >= magnetRange.min && value <= magnetRange.max) {
					isMagnetEffect = true;
					startTime = 0;
					height = 0;
					speed = 1;
				}
			} 
		}

		// The arc takes priority over the magnet pull when both flags are set.
		if (showEffect)
		{
			// A dead or restarting player sends arc coins straight back to the pool.
			if(Player.self.m_playerState == PlayerState.dead || Player.self.isRestart)
			{
				ObjectPool.self.addObject(gameObject);
			}
			else
			{
				// Pause freezes only the arc; the magnet branch below has no pause check.
				if(Player.self.CheckGamePause()) return;
				if(curTime < time)
				{
					curTime      += Time.deltaTime;
					
					Transform trans = Player.self.transform;
					// Forward is subtracted, so the default distanceOffset of -5 carries the coin
					// 5 units ahead along the player's forward axis by the end of the arc.
					Vector3 offset = trans.right * MoveShift() + trans.up * MoveHeight() - trans.forward * MoveDistance();
					transform.position = startPosition + offset;
				}
				else
				{
					// After the arc, startTime grows from 0, so the lerp lands the coin on the
					// player after about one second.
					startTime 	 += Time.deltaTime;
					transform.position = Vector3.Lerp(transform.position, Player.self.transform.position, startTime);
				}
			}
		}
		else if (isMagnetEffect)
		{
            startTime += Time.deltaTime * speed;
            transform.position = Vector3.Lerp(transform.position, Player.self.transform.position + Player.self.transform.up * height, startTime);
		}
	}
	
	private float MoveShift()
	{
		return shift * curTime / time;
	}
	
	private float MoveHeight()
	{
		// A parabola in curTime; with heightOffset 10 and time 0.5, GetHeightValue gives
		// startSpeed 80 and gravity -320, so the height peaks at 10 at 0.25 s and returns to 0 at
		// 0.5 s.
		return startSpeed * curTime + gravity * Mathf.Pow(curTime, 2) / 2;
	}
	
	private float MoveDistance()
	{
		return distanceOffset * curTime / time;
	}

	void OnTriggerEnter(Collider collider)
	{
		// Matches the player by object name, not by tag.
		if (collider.name.Equals("Player"))
		{
			int coin = (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLECOIN)) ? amount * 2 : amount;
			Player.self.attribute.AddCoin(coin);
			if (GameConfig.gameInterface.IsOpenMusic()){
				coinSound.Play();
			}

			// Props also raise the item count and always return to the pool.
			if(gameObject.CompareTag("prop"))
			{
				Player.self.attribute.AddItemCount(1);
				ObjectPool.self.addObject(gameObject);
			}
			else
			{
				if(showEffect)
				{
					ObjectPool.self.addObject(gameObject);
				}
				else
				{
					// 只有可以隐藏的才需要隐藏
					gameObject.SetActive(false);
				}
			}
		}
		else if(collider.CompareTag("Skill"))
		{
			// Skill colliders remove the coin without crediting it, and only while the pet coin
			// skill is active or the collider is named RewardCoin.
			if(Player.self.skillManager.CheckSkillPetCoin() || collider.name.Equals("RewardCoin"))
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// position places the blood_guai effect, which spawns only when show is true; the arc itself
	/// starts from the coin's current position.
	/// </summary>
	public void ShowCoinEffect(Vector3 position, bool show)
	{
		showEffect = true;
		curTime = 0;
		startTime = 0;
		
		startPosition = transform.position;
		// Picks a random sideways drift between -shiftOffset and +shiftOffset for this arc.
		shift = Random.Range(-shiftOffset, shiftOffset);
		GetHeightValue();

		if(show)
		{
			GameObject obj = ObjectPool.self.getObject("blood_guai");
			obj.transform.position = position;
			obj.transform.localRotation = Quaternion.Euler(new Vector3(315, 0, 0));
			obj.SetActive(true);
		}
	}
	
	private void GetHeightValue()
	{
		// Chosen so the arc peaks at heightOffset halfway through time and lands back at the start
		// height.
		startSpeed = 4 * heightOffset / time;
		gravity = -2 * startSpeed / time;
	}
}
