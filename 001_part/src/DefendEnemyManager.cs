/*
 * Spawns enemies for a defend segment on a timer and keeps a list of the ones still alive. OnStart
 * arms spawning with a cap on live enemies, an optional StoneDefendInfo schedule and a total
 * count. Update drops dead or recycled enemies, spawns when below the cap, and, once the total has
 * been spawned and the list is empty, advances the player's wave counter and resumes the run
 * toward the next stop. OnEnable clears the counters, and OnDisable recycles whatever is left.
 * groupIndex is one-based and is read as group[groupIndex - 1].
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每个障碍开始时创建 障碍结束时销毁
/// </summary>
public class DefendEnemyManager : MonoBehaviour {

	/// <summary>
	/// Seconds between spawns; GetInterval overwrites it while a stone schedule is active.
	/// </summary>
	public float interval;
    float curTime;

    public Transform tutorialGroup; //初始创建运行了组 仅仅会创建一次

    public Transform[] group;
    [HideInInspector]
    public int groupIndex;

    public StoneDefendInfo[] stoneInfo;

    /// <summary>
    /// Position indices used in order through enemyPosIndex and refilled by ResetEnemyPos when
    /// exhausted.
    /// </summary>
    int[] enemyPosArray;

    bool startGame;

    private List<EnemyBase> enemyList = new List<EnemyBase>();

    int enemyPosIndex;
    /// <summary>
    /// Cap on the number of enemies alive at once.
    /// </summary>
    float maxEnemyCount;
    int createEnemyCount;
	
    StoneDefendInfo curStoneInfo;
    int totalEnemyCount; //怪物总数
    int targetCount;  //抵挡波数
	// Use this for initialization
	void Start () {
	
    }
	
	// Update is called once per frame
	void Update () {
	    // While the game is paused or the shape-change item is active, neither the timer nor the
	    // list changes.
	    if(startGame && MapManager.self.isEnemyCanCreate && !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) && !GameConfig.IsGamePause()){
            UpdateEnemyList();
            if(curTime<interval){
                curTime+=Time.deltaTime;
            }else{
                // At the cap curTime is not reset, so a spawn happens on the first frame a slot
                // frees.
                if(enemyList.Count<maxEnemyCount){
                    curTime = 0;
                    interval = GetInterval();
                    CreateEnemy(enemyPosArray[enemyPosIndex]);
                }
                // A wave can only end when totalEnemyCount is positive.
                if (CheckWaveOver())
                {
                    if (enemyList.Count == 0)
                    {
                        if (Player.self.attribute.WaveDefendCount < targetCount)
                        {
                            Player.self.attribute.WaveDefendCount++;
                            // The check is repeated after the increment: after the last wave the
                            // run is not resumed here. waveStopDistance is read at the new count
                            // minus one.
                            if (Player.self.attribute.WaveDefendCount < targetCount)
                            {
                                Player.self.stopRunInBossLevel = false;
                                smoothfollow.self.isPauseCamera = false;
                                Player.self.modelControl.playRun();
                                if (Player.self.waveDefend != null)
                                {
                                    Player.self.waveDefend.OnStart(Player.self.transform.position, RoadManager.self.levelManager.waveStopDistance[Player.self.attribute.WaveDefendCount - 1]);
                                }

                            }
                        }
                        // Update does nothing more until OnStart runs again.
                        startGame = false;
                    }
                }
            }
        }
	}

    public void OnStart(int maxCount,int index,int totalCount){
        startGame = true;
        ResetEnemyPos();
        // A negative index leaves curStoneInfo as it was and keeps the current interval.
        if(index>=0){
            curStoneInfo = stoneInfo[index];
            interval = GetInterval();
            curStoneInfo.Reset();
        }
        // Setting curTime to interval makes the first spawn happen on the next eligible Update.
        curTime = interval;
        maxEnemyCount = maxCount;
        
        if (totalCount > 0)
            targetCount = GameDataManager.getVali(G_DataType.WAVE_DEFEND_COUNT, false);
        totalEnemyCount = totalCount;
    }
    /// <summary>
    /// 返回创建时间间隔
    /// </summary>
    float GetInterval(){
        if(curStoneInfo==null){
            return interval;
        }else{
            for(int i=0;i<curStoneInfo.timeInterval.Length;i++){
                // The first bracket whose enemyCount is at least the created count is used. With
                // brackets {5: 2s, 10: 1s}, 3 created gives 2s, 7 gives 1s, and 12 falls through
                // to the last bracket, 1s.
                if(createEnemyCount<=curStoneInfo.timeInterval[i].enemyCount){
                    return curStoneInfo.timeInterval[i].interval;
                }
            }
            return curStoneInfo.timeInterval[curStoneInfo.timeInterval.Length-1].interval;
        }
    }
    void CreateEnemy(int pos_id)
    {
        if (CheckWaveOver())
            return;
        Transform parentGroup;
        if (curStoneInfo == null)
        {
            // Without a stone schedule, pos_id is used directly as a child index.
            parentGroup = group[groupIndex - 1].GetChild(pos_id);
        }
		else
		{
			// CheckStoneEnemy advances its counter on every call, so each spawn counts toward the
			// next stone enemy.
			if (curStoneInfo.CheckStoneEnemy())
			{
				parentGroup = group[groupIndex - 1].Find("Enemy_Stone");
			}
            else
            {
                // pos_id 0 maps to the child named "Enemy1".
                parentGroup = group[groupIndex - 1].Find("Enemy" + (pos_id + 1));  //Enemy1 到 EnemyN
            }
        }

 

        CreateAEnemy(parentGroup);

        // These counters feed CheckWaveOver and GetInterval.
        createEnemyCount++;
        enemyPosIndex++;
        if(enemyPosIndex==enemyPosArray.Length){
            ResetEnemyPos();
        }
    }

    void CreateAEnemy(Transform enemyTrans)
    {
        EnemyControl paramControl = enemyTrans.GetComponent<EnemyControl>();

        // An empty enemyInfo is only logged as a configuration error.
        if (paramControl.enemyInfo.Length == 0)
        {
            Debug.LogError("地图" + transform.parent.name + "障碍" + transform.name + "的怪物个数为0");
        }

        EnemyControlInfo curControlInfo = paramControl.enemyInfo[Random.Range(0, paramControl.enemyInfo.Length)]; 

        GameObject obj = ObjectPool.self.getObject(ObjectPool.self.enemys[(int)curControlInfo.enemyType]);
        EnemyBase enemyBase = obj.GetComponent<EnemyBase>();
        // An object named "Bomb" skips the choice of action and run type.
        if (!obj.name.Equals("Bomb"))
        {
            if (curControlInfo.enumType.Length == 0)
            {
                Debug.LogError("地图" + transform.parent.name + "障碍" + transform.name + "的怪物动作组合个数为0");
            }
            EnumType enumType = curControlInfo.enumType[Random.Range(0, curControlInfo.enumType.Length)];
            enemyBase.SetEnemyEnumType(enumType.actionType, enumType.runType);
        }

        LevelEnemyAttribute attribute = RoadManager.self.levelManager.GetLevelAttribute().GetEnemyAttribute(enemyBase.name);
        if (attribute != null)
        {
            enemyBase.actionSpeed = attribute.actionSpeed;
            enemyBase.runSpeed = attribute.runSpeed;

            enemyBase.activeDistance = attribute.activeDistance;
            enemyBase.moveDistance = attribute.moveDistance;
            enemyBase.attackDistance = attribute.attackDistance;

            if (totalEnemyCount > 0)
            {
                int WaveCount = Player.self.attribute.WaveDefendCount;
                // The current wave count indexes waveHp and waveLevel, clamped to the last entry;
                // with 3 entries, wave 5 uses index 2.
                int hp = (WaveCount >= attribute.waveHp.Length) ? attribute.waveHp[attribute.waveHp.Length - 1] : attribute.waveHp[WaveCount];
                int level = (WaveCount >= attribute.waveLevel.Length) ? attribute.waveLevel[attribute.waveLevel.Length - 1] : attribute.waveLevel[WaveCount];
                enemyBase.SetEnemyAttribute(hp, attribute.attack, level);
            }
            else
            {
                enemyBase.SetEnemyAttribute(attribute.hitpoint, attribute.attack, attribute.level);
            }

        }
        else
        {
            // Enemies with no level attribute entry get 1 for hitpoints, attack and level.
            enemyBase.SetEnemyAttribute(1, 1, 1);
        }

        enemyBase.Reset(enemyTrans, 0,enemyTrans.localPosition.x, curControlInfo.showEnemyBlood);
        enemyBase.model.SetActive(true);

        // Tracked here so Update and OnDisable can see it, and linked back to its spawn point
        // through paramControl.enemy.
        enemyList.Add(enemyBase);
        paramControl.enemy = enemyBase;
        paramControl.ClearEnemy();
    }

    public void CreateTutorialGroup()
    {
        if (tutorialGroup != null)
        {
            int count = tutorialGroup.childCount;
            for (int i = 0; i < count; i++)
            {
                CreateAEnemy(tutorialGroup.GetChild(i));
            }
        }
    }
    void UpdateEnemyList(){
        for(int i=0;i<enemyList.Count;i++){
            // Stepping i back after RemoveAt keeps the following element from being skipped.
            if(enemyList[i].CheckEnemyDead() || enemyList[i].CheckEnemyRecyle()){
                enemyList.RemoveAt(i);
                i--;
            }
        }
    }


    bool CheckWaveOver()
    {
        if (totalEnemyCount > 0 &&  createEnemyCount == totalEnemyCount)
        {
            return true;
        }
        return false;
    }

    void OnEnable()
    {
        enemyList.Clear();
        startGame = false;

        createEnemyCount = 0;
    }
    void ResetEnemyPos(){
        enemyPosIndex = 0;
        // On stone defend levels one child fewer is used as a regular spawn position.
        int arrayLength = group[groupIndex - 1].childCount;
        if(RoadManager.self.levelManager.IsStoneDefendLevel()){
            arrayLength--;
        }
        enemyPosArray = GameConfig.GetRandomArray(arrayLength);
    }

    void OnDisable()
    {
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (!enemyList[i].CheckEnemyRecyle())
            {
                enemyList[i].Recycle();
            }


            // Every entry is removed, and ones already recycled are simply dropped.
            enemyList.RemoveAt(i);
            i--;
        }
    }

    public void EnemyTutorialClearAll()
    {
        for (int i = 0; i < enemyList.Count; i++)
        {
            EnemyBase baseEnemy = enemyList[i];
            GameConfig.KillOneEnemy(baseEnemy);
        }
    }

    public List<StoneEnemy> GetStoneEnemys(){
        List<StoneEnemy> stones = new List<StoneEnemy>();
        for(int i=0;i<enemyList.Count;i++){
            // Stone enemies are picked out by GameObject name and then cast.
            if(enemyList[i].gameObject.name.Equals("StoneEnemy")){
                stones.Add((StoneEnemy)(object)enemyList[i]);
            }
        }
        return stones;
    }
}
