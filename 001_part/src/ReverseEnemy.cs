/*
 * Runs a pooled enemy that wakes when the player comes within activeDistance and then starts the
 * level countdown. After that, each physics step it moves forward at the player's speed plus a
 * bonus or penalty. It also hops between three lanes every 4–6 seconds and turns round every 5–10
 * seconds while running. OnEnable resets every timer and rebuilds, from the level attribute, the
 * hit counts that drop a prop instead of a coin. Pausing is tracked by a flag, so clip speeds
 * change only when the pause state flips.
 */
using UnityEngine;

public class ReverseEnemy : MonoBehaviour {
	public GameObject normalAttack;
	public float maxSpeed = 100;
	public float minSpeed = -100;

    public float activeDistance;
    /// <summary>
    /// 创建物品的下标索引
    /// </summary>
    int[] createItemIndex;
    
    public bool isMaxSpeed;

	public Animation ani;
	public string runName;
	public string leftHurtName;
	public string rightHurtName;
	public string rollName;
	public string roundName;

	Transform trans;
	
	float curChangeTime;
	float totalChangeTime;
	PlayerShift playerShift;
	/// <summary>
	/// Running total of sideways movement from lane shifts, used to place spawned boxes back on the
	/// starting line.
	/// </summary>
	float offset_x;

	bool isEnemyActive ;

	//转身时间
	float curRoundTime;
	float roundTime;


    /// <summary>
    /// Lane number, 0 to 2, with 1 as the middle lane.
    /// </summary>
    int roadIndex;
    /// <summary>
    /// Counts every OnHurt call and is matched against createItemIndex.
    /// </summary>
    int hurtTimer;
	private void Awake(){
		trans = transform;
	}

	private void FixedUpdate(){
		// Nothing runs while a super skill is active or the player is dead, and the pause state of
		// the clips stays as it was.
		if(Player.self.superSkillStatus>0 || Player.self.m_playerState == PlayerState.dead) return;

		if(Player.self.CheckGamePause()){
			PauseAnimation();
		}else{
			ResumeAnimation();
			if(!isEnemyActive){
				if(Vector3.Distance(Player.self.transform.position,trans.position) <= activeDistance){
					isEnemyActive = true;

					normalAttack.SetActive(true);
					RoadManager.self.levelManager.StartCountdown();
				}
			}else
			{
				// With curSpeed 5 and a step of 0.02, maxSpeed 100 gives 5+2=7 and minSpeed -100
				// gives 5-2=3, so the enemy gains on or falls behind the player by the same
				// amount.
				float speed = Player.self.curSpeed + (isMaxSpeed?maxSpeed:minSpeed)*Time.deltaTime;
				trans.Translate(Vector3.forward*speed);
				if(!ani.isPlaying){
					PlayRun();
				}
				ChangeRoadLogic();
				HandShiftLogic();
				TurnRoundLogic();
			}
		}
	}

    /// <summary>
    /// 使用动画事件激活
    /// </summary>
	public void SetEnemyActive(){
		isEnemyActive = true;
	}

	private void OnEnable(){
		isMaxSpeed = false;
		isEnemyActive = false;
        roadIndex = 1;
        hurtTimer = 0;

        
        curChangeTime = 0;
		offset_x = 0;
		totalChangeTime = UnityEngine.Random.Range(4.0f,6.0f);
		playerShift = new PlayerShift(0);
		ResetRoundTime();
		PlayRun();

        // The attribute holds comma-separated integers, so "3,7" makes the third and seventh hits
        // drop props. int.Parse throws on an empty or non-numeric entry.
        string[] p_nItemIndex = RoadManager.self.levelManager.GetLevelAttribute().other. Split(',');
        createItemIndex = new int[p_nItemIndex.Length];

        for (int i = 0; i < createItemIndex.Length; i++)
        {
            createItemIndex[i] = int.Parse(p_nItemIndex[i]);
        }
		ResumeAnimation();

	}

	private void ChangeRoadLogic(){
		if(curChangeTime < totalChangeTime){
			curChangeTime += Time.deltaTime;
		}else{
			curChangeTime = 0;
			totalChangeTime = UnityEngine.Random.Range(4.0f,6.0f);
			GetRandomRoadIndex();
            
		}
	}

	private void HandShiftLogic(){
		if(playerShift.showAnimation){
			playerShift.Update();
			// Moves along the enemy's local right axis by this step's share of the shift.
			transform.position += transform.right*playerShift.deltaDistance;
			offset_x += playerShift.deltaDistance;
		}
	}

	private void TurnRoundLogic(){
		if(curRoundTime < roundTime){
			curRoundTime += Time.deltaTime;
		}else{
			ResetRoundTime();
			// The timer resets either way, so a turn skipped because another clip is playing waits
			// a full new interval.
			if(ani.IsPlaying(runName)){
				PlayRound();
			}
		}
	}

	private void ResetRoundTime(){
		curRoundTime = 0;
		roundTime = UnityEngine.Random.Range(5.0f,10.0f);
	}

    /// <summary>
    /// Random roading.
    /// </summary>
	private void GetRandomRoadIndex(){
		// The lane timer has already been reset, so a change blocked by a roll waits a full 4–6
		// seconds.
		if(ani.IsPlaying(rollName)) return;
		float shiftDistance = Mathf.Abs(Player.self.shiftDistance);
		// Lanes 0 and 2 always return to the middle, and from the middle a coin flip picks a side.
		// Lane 0 is reached by a negative shift and lane 2 by a positive one, so offset_x stays
		// within one shiftDistance of zero.
		if(roadIndex == 0){
			roadIndex = 1;
			playerShift.StartShift(shiftDistance,0.3f,0,0);
		}else if(roadIndex == 1){
			bool isRight = UnityEngine.Random.Range(0,2) == 1;
			roadIndex = isRight ? 0 : 2;
			playerShift.StartShift(shiftDistance*(isRight ? -1:1),0.3f,1,0);
		}else{
			roadIndex = 1;
			playerShift.StartShift(-shiftDistance,0.3f,2,0);
		}
		playerShift.Reset();
	}

	public void OnHurt(Vector3 position,bool isLeft){
        // The pre-increment means the first hit is checked as 1.
        if (CheckCreateItem(++hurtTimer))
        {
            CreateItem(position);
        }
        else
        {
            CreateCoins(position);
        }

    }

    bool CheckCreateItem(int hurtTimer)
    {
        for (int i = 0; i < createItemIndex.Length; i++)
        {
            if (createItemIndex[i] == hurtTimer)
            {
                return true;
            }
        }
        return false;
    }
    private void CreateCoins(Vector3 position,bool showEffect=true){
        GameObject coinObj = ObjectPool.self.getObject("coin");
		
		coinObj.transform.position = position;
		coinObj.transform.rotation = Quaternion.identity;
		coinObj.SetActive(true);

		Item01Trigger itemTrigger = coinObj.GetComponent<Item01Trigger>();
		itemTrigger.ShowCoinEffect(position,showEffect);
	}

    private void CreateItem(Vector3 position, bool showEffect = true)
    {
        GameObject itemObj = ObjectPool.self.getObject("prop");

        itemObj.transform.position = position;
        itemObj.transform.rotation = Quaternion.identity;
        itemObj.SetActive(true);

        Item01Trigger itemTrigger = itemObj.GetComponent<Item01Trigger>();
        itemTrigger.ShowCoinEffect(position, showEffect);
        // A prop drop also adds to the player's collected-prop count.
        Player.self.attribute.CollectPropCount += 1;
    }


    private void CreateMysteryBox(){
		GameObject mysteryBoxObj;
		int seed = UnityEngine.Random.Range(0,100);
		if(seed<70){
			mysteryBoxObj = ObjectPool.self.getObject("bluefushi");
		}else{
			mysteryBoxObj = ObjectPool.self.getObject("yellowdfushi");
		}
		
		mysteryBoxObj.SetActive(true);
		// Subtracting offset_x undoes the lane shifts, so the box lands on the enemy's original
		// lane.
		mysteryBoxObj.transform.position = trans.position - trans.right*offset_x;
		mysteryBoxObj.transform.rotation = trans.rotation;
		mysteryBoxObj.transform.parent = GameControl.items.transform;
	}
	
	private void InVisible(){
		gameObject.SetActive(false);
	}

	public Vector3 RandomPosition(){
		// Picks a random point inside the collider's world-space bounding box, which may fall
		// outside the actual shape.
		Bounds bs = GetComponent<Collider>().GetComponent<Collider>().bounds;
		float x = UnityEngine.Random.Range(bs.center.x-bs.extents.x,bs.center.x+bs.extents.x);
		float y = UnityEngine.Random.Range(bs.center.y-bs.extents.y,bs.center.y+bs.extents.y);
		float z = UnityEngine.Random.Range(bs.center.z-bs.extents.z,bs.center.z+bs.extents.z);
		return new Vector3(x,y,z);
	}

	public void PlayRun(){
		ani.Play(runName);
	}
	
	public void PlayHurt(bool isLeft){
		
		// Hurt clips never interrupt a roll.
		if(!ani.IsPlaying(rollName)){
			string aniName = isLeft ? leftHurtName:rightHurtName;
			if(ani.IsPlaying(aniName)){
				// Stopping first makes a repeated hit on the same side restart the clip from its
				// beginning.
				ani.Stop();
			}
			ani.Play(aniName);
		}
	}
	public void PlayRoll(){
		ani.Play(rollName);
	}
	public void PlayRound(){
		ani.Play(roundName);
	}

	public void Recyle(){
		gameObject.SetActive(false);
	}

	//暂停动画
	private bool isPauseAnimation;
	public void PauseAnimation(){
		if(!isPauseAnimation){
			// Setting every state's speed to zero freezes the clips at their current frame, and
			// ResumeAnimation restores the speed to 1.
			foreach(AnimationState state in ani){
				state.speed = 0;
			}
			isPauseAnimation = true;
		}
	}
	//恢复动画
	public void ResumeAnimation(){
		if(isPauseAnimation){
			foreach(AnimationState state in ani){
				state.speed = 1;
			}
			isPauseAnimation = false;
		}
	}
}
