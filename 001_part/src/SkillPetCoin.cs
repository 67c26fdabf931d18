/*
 * Travels forward and lays a grid of pet coins row by row. Each time its distance passes the next
 * row's threshold, it takes column coins from a pool, places them and aims them at the position it
 * had on enable. After the last row it retires itself, and OnEnable resets the per-row state so a
 * pooled copy can run again.
 */
using UnityEngine;

public class SkillPetCoin : MonoBehaviour {
	public float moveSpeed;							//移动速度
	public int row;									//行
	public int column;								//列
	public float levelInterval;						//同行间距
	public float verticalInterval;					//行间距
	public float distanceToPlayer;					//第一行距离mainplane位置
	public GameObject effect;
	public float offset_z;

	private Transform trans;
	private GameObject[][] coins;
	private int index = 0;
	private bool[] isCreateCoins;
	private float offset;			//修正第一个coin的列间距

	private Vector3 initPos;			//宝物第一行的初始位置
	private bool isNeedRecycle;
	
	private Vector3 target;
	void Awake(){
		trans = transform;
		// Centres each row: column 3 with interval 10 gives offset -10, so the coins sit at -10, 0
		// and 10. It is computed once, in Awake.
		offset = -(column - 1) * levelInterval / 2;
	}
	
	void FixedUpdate () {
		if(Player.self != null)
		{
			if (Player.self.CheckGamePause()) return;
		}

		float ds=(Player.self!=null)?Player.self.curSpeed:0;
		// The player's curSpeed is added per step without deltaTime.
		trans.position += trans.forward * (Time.deltaTime * moveSpeed +ds);
		// At most one row is created per fixed step. With distanceToPlayer 20 and verticalInterval
		// 5, row 0 appears past 20 and row 2 past 30.
		if(!isCreateCoins[index] && GetPlayerDistance() > distanceToPlayer + verticalInterval * index)
		{
			isCreateCoins[index] = true;
			if(index == 0)
			{
				if(Player.self != null)
				{
					// Row 0 fixes the anchor at the end position's x and y with the player's z,
					// and hands the coin grid to petCoinManager.
					Vector3 goalPos = Player.self.GetEndPosition();
					initPos = new Vector3(goalPos.x,goalPos.y,Player.self.transform.position.z);
					Player.self.petCoinManager.AddPetCoin(coins);
				}
				else
				{
					initPos = trans.position;
				}
			}
			coins[index] = new GameObject[column];
			for(int j = 0; j < column; ++j)
			{
				if(ObjectPool.self!=null) {
					coins[index][j] = ObjectPool.self.getObject("pet_coin");
				}
				else{
					coins[index][j] = BattleObjectPool.self.getObject("pet_coin");
				}
				// A coin sits at the anchor plus the row's distance forward plus its column offset
				// sideways. For example, row 2, column 0 is 30 ahead and 10 to the left.
				coins[index][j].transform.position = initPos + trans.forward * (distanceToPlayer + verticalInterval * index) + trans.right * (offset + levelInterval * j);
				coins[index][j].GetComponent<PetCoinTrigger>().SetTarget(target + Vector3.up * 5);
				coins[index][j].SetActive(true);
			}
			index++;
			// After the last row: with ObjectPool, the recycle flag chooses between returning to
			// the pool and plain deactivation; otherwise the object goes to BattleObjectPool.
			if(index == isCreateCoins.Length)
			{
				if(ObjectPool.self != null)
				{
					if(isNeedRecycle)
					{
						ObjectPool.self.addObject(gameObject);
						Player.self.petCoinManager.RemoveRewardObject(gameObject);
					}
					else
					{
						gameObject.SetActive(false);
					}
				}
				else
				{
					BattleObjectPool.self.addObject(gameObject);
				}
			}
		}
	}
	
	public void SetRecycleFlag(bool flag)
	{
		isNeedRecycle = flag;
		
	}
	
	void OnEnable()
	{
		// Arrays are sized by row, and index restarts at 0 for each enable.
		coins = new GameObject[row][];
		index = 0;
		isCreateCoins = new bool[row];
		initPos = transform.position;
		target = transform.position;
		// Particles are stopped, cleared and replayed so every reuse starts its effect fresh.
		ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < particles.Length; ++i)
		{
			if(particles[i] != null)
			{
				if(particles[i].isPlaying)
				{
					particles[i].Stop();
					particles[i].Clear();
				}
				particles[i].Play();
			}
		}

	}
	
	float GetPlayerDistance()
	{
		if(Player.self != null)
		{
			// Row 0 is measured from the player along the player's forward, later rows from the
			// row 0 anchor, and without a player along this object's own forward.
			if(index == 0)
			{
					return Vector3.Dot(Player.self.transform.forward, trans.position - Player.self.transform.position);
			}
			else
				return Vector3.Dot(Player.self.transform.forward, trans.position - initPos);
		}
		else
			return Vector3.Dot(trans.forward, trans.position - initPos);
	}
}
