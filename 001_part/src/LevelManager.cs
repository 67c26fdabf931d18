/*
 * Loads level and enemy tables into a static dictionary, sets up each level from its entry, and
 * decides each frame whether the level is won or lost; MapObstructManager spawns queued obstacles
 * as the player nears them. ReadGameLevel must run before ReadEnemyAttribute, since enemy rows are
 * added to level entries that must already exist, and levels must hold a dictionary before either
 * runs. Reset picks the current entry and sets the timer, target, spawn flags, player and camera.
 * Logic then checks progress each time it is called until LevelCompleted sets isCompleted. Both
 * classes read shared singletons such as Player.self, RoadManager.self and GameDataManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour//游戏关卡管理类
{
	/// <summary>
	/// -1 means endless mode; any other value is looked up in levels under the key levelId + 1.
	/// </summary>
	public static int levelId;
	/// <summary>
	/// Keyed by the table's id column; starts null, so a dictionary must be assigned before
	/// ReadGameLevel adds to it.
	/// </summary>
	public static Dictionary<int, LevelAttribute> levels = null;//创建一个集合，集合接收关卡数据
	public GameObject endlessLevel;//无尽模式的道路
	/// <summary>
	/// Indexed by sceneId - 1 in Reset, so sceneId 1 uses level[0].
	/// </summary>
	public GameObject[] level;//路线集合
	[HideInInspector]
	public bool isCreateLostItems;//设置是否可以创建掉落物
	[HideInInspector]
	public bool isCreateSkillItems;//设置是否可以创建技能物，隐藏了
	[HideInInspector]
	public bool isCreateRewardItems;//设置是否可以创建宝箱，隐藏了

	[HideInInspector]
	public bool isPetTutorial = false;//设置是否提示宠物教程
	[HideInInspector]
	public float[] waveStopDistance;

	private LevelAttribute attribute;//关卡属性
	private MapRandom mapRandom;//地图随机数
	/// <summary>
	/// Once true, Logic does nothing and MapObstructManager stops spawning, until the next Reset.
	/// </summary>
	private bool isCompleted = false;//是否完成
	private bool isEnemyRoadTouchMode;
	private float curTime;//倒计时
	private float totalTime;//总时间
	private bool startCountdown = false;//开始倒计时
	/// <summary>
	/// Last whole second pushed to Player LastTime, so the UI value is written once per second
	/// rather than every frame.
	/// </summary>
	private int preTime = 0;//以前的时间
	private int targetCount;//目标数
	/// <summary>
	/// Last target progress written to GameDataManager; the write happens only when the value
	/// changes.
	/// </summary>
	private int preValue;
	/// <summary>
	/// Filled only for collection levels, from the first two comma fields of attribute.other.
	/// </summary>
	private int[] collectItemRange;

	private bool hasStory = false;//是否要剧情
	/// <summary>
	/// Stays -1 until the first wave-defend row with id &gt; 0 is loaded on server 0.
	/// </summary>
	public static int waveDefendTutorialId = -1;
	public bool isSkillTutorial = false;

	/// <summary>
	/// Levels with a timer count down only after StartCountdown or Revive. At zero a chase level
	/// fails and any other timed level completes. Untimed levels complete when the tracked value
	/// reaches targetCount. While the defend level's shape-change item is in use, the whole check
	/// is paused.
	/// </summary>
	public void Logic()//开始逻辑
	{
		if (levelId != -1 && !isCompleted)//如果进入游戏
		{
			if (IsDefendLevel() && ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED))//如果是防御关，并且藏身技能已使用
			{
				return;
			}

			if (totalTime > 0)
			{
				if (startCountdown) {
					if (curTime > 0) {
						curTime -= Time.deltaTime;//倒计时的时间在变化
						// A chase level can also be won early by reaching its target before the
						// time runs out.
						if (IsRunAfterLevel()) {
							UpdateTargetCount();//更新目标
						}
					} else {
						curTime = 0;
						if (IsRunAfterLevel()) {
                            LevelFailed();//关卡失败
						} else {
                            LevelCompleted();//关卡完成
						}
					}
					// Casting truncates, so 9.98 becomes 9; with preTime at 10 this triggers one
					// update of LastTime.
					if((int)curTime != preTime) {
						Player.self.attribute.LastTime = (int)curTime;
						preTime = (int)curTime;
					}
				}
			} else {
				UpdateTargetCount();//更新目标数
			}
		}
	}
	/// <summary>
	/// Reads the current progress for the level type. The level completes when progress reaches
	/// targetCount. A type GetCurValue does not list returns -1, which stays below any target of 0
	/// or more.
	/// </summary>
	private void UpdateTargetCount() {
		int value = GetCurValue(attribute.levelType);

		if (value >= targetCount)      
            LevelCompleted();        
		if (value != preValue)
        {
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_CURCOUNT, value);
            preValue = value;
        }
	}

	/// <summary>
	/// Runs once, because Logic stops once isCompleted is set. It stops spawning, clears enemies,
	/// opens an exit door, records the result and shows the success prompt. The spring boss level
	/// places the door at the player and shows the win camera. Other levels resume player movement
	/// and the camera.
	/// </summary>
	private void LevelCompleted() {

        isCompleted = true;
		startCountdown = false;
		MapManager.self.isEnemyCanCreate = false;
		GameConfig.DeleteAllEnemys(true);
		if (IsSpringBossLevel()) {
			RoadManager.self.CreateExitDoorInPlayerPos();
			smoothfollow.self.ShowWinCamera();
        } else {
            RoadManager.self.CreateExitDoor();//创建出口门
			Player.self.stopRunInBossLevel = false;
			smoothfollow.self.isPauseCamera = false;
		}

		// Turning the effect off first makes the next SetActive(true) a fresh activation even when
		// it was already active.
		if (Player.self.forzenEffect.activeSelf) {
			Player.self.forzenEffect.SetActive(false);
		}
		Player.self.forzenEffect.SetActive(true);

		LevelAccount(attribute.levelType);//关卡结算
		GameConfig.gameInterface.ShowSuccessPrompt();//显示成功界面
		MapManager.self.RecycleAllObstruct();//回收所有障碍物
		GameConfig.gameInterface.ShowBusPrompt(false);//校车提示显示
		Player.self.skillManager.Reset();//技能管理器重置
	}

	/// <summary>
	/// Leaves isCompleted false and only stops the countdown, so Revive can restart it.
	/// </summary>
	private void LevelFailed() {
		Player.self.Dead(true);
		startCountdown = false;
	}

	/// <summary>
	/// Returns the same per-type value LevelAccount stores, or -1 for the reward type and unlisted
	/// types. For boss, protected and QTE boss levels it is the bus's remaining blood as a whole
	/// percentage: blood 30 of maxHp 120 gives 3000 / 120 = 25.
	/// </summary>
	public int GetTmpCurLevelStars() {
		int value = -1;
		switch ((LevelAttribute.LevelType )attribute.levelType) {
		case LevelAttribute.LevelType.Type_Coin :
			value = Player.self.attribute.CurCoin;//获得现有当前金币数
			break;
		case LevelAttribute.LevelType.Type_Distance:
			value = (int)Player.self.attribute.CurDistance;//获得现有当前距离
			break;
		case LevelAttribute.LevelType.Type_KillEnemy:
		case LevelAttribute.LevelType.Type_KillCrow:
		case LevelAttribute.LevelType.Type_KillBomb:
		case LevelAttribute.LevelType.Type_KillPlane:
		case LevelAttribute.LevelType.Type_KillStone:
		case LevelAttribute.LevelType.Type_KillFly:
		case LevelAttribute.LevelType.Type_Collection:
            value = GameDataManager.getVali(G_DataType.DT_KILL_ENEMYCOUNT);
			break;
		case LevelAttribute.LevelType.Type_Reward:
			break;
		case LevelAttribute.LevelType.Type_Defend:
		case LevelAttribute.LevelType.Type_StoneDefend:
		case LevelAttribute.LevelType.Type_WaveDefend:
            value = GameDataManager.getVali(G_DataType.DT_KILL_ENEMYLEVEL);
			break;
		case LevelAttribute.LevelType.Type_RunAfter:
			value = (int)(totalTime - curTime);//获得运行时间
			break;
		case LevelAttribute.LevelType.Type_Boss:
		case LevelAttribute.LevelType.Type_Protected:
		case LevelAttribute.LevelType.Type_BossQTE:
		int tmpBlood = GameConfig.gameInterface.GetBloodValue(Player.self.schoolBus.blood);
		int tmpSchoolMaxHp = Player.self.schoolBus.maxHp;
			value = (tmpBlood * 100) / tmpSchoolMaxHp;
			break;
		}
		return value;
	}

	/// <summary>
	/// Writes the final result into DT_LEVEL_TARGET_GET_RESULT using the same rules as
	/// GetTmpCurLevelStars. The reward type and unlisted types write nothing, so the previous
	/// stored value remains.
	/// </summary>
	private void LevelAccount(LevelAttribute.LevelType levelType)
	{
		switch ((LevelAttribute.LevelType)levelType)
		{
		case LevelAttribute.LevelType.Type_Coin:
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_GET_RESULT, Player.self.attribute.CurCoin);
			break;
		case LevelAttribute.LevelType.Type_Distance:
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_GET_RESULT, (int)Player.self.attribute.CurDistance);
			break;
		case LevelAttribute.LevelType.Type_KillEnemy:
		case LevelAttribute.LevelType.Type_KillCrow:
		case LevelAttribute.LevelType.Type_KillBomb:
		case LevelAttribute.LevelType.Type_KillPlane:
		case LevelAttribute.LevelType.Type_KillStone:
		case LevelAttribute.LevelType.Type_KillFly:
		case LevelAttribute.LevelType.Type_Collection:
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_GET_RESULT, GameDataManager.getVali(G_DataType.DT_KILL_ENEMYCOUNT));
			break;
		case LevelAttribute.LevelType.Type_Reward:
			break;
		case LevelAttribute.LevelType.Type_Defend:
		case LevelAttribute.LevelType.Type_StoneDefend:
		case LevelAttribute.LevelType.Type_WaveDefend:
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_GET_RESULT, GameDataManager.getVali(G_DataType.DT_KILL_ENEMYLEVEL));
			break;
		case LevelAttribute.LevelType.Type_RunAfter:
            // Time survived: with totalTime 60 and curTime 0 this stores 60.
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_GET_RESULT, (int)(totalTime - curTime));
			break;
		case LevelAttribute.LevelType.Type_Boss:
		case LevelAttribute.LevelType.Type_Protected:
		case LevelAttribute.LevelType.Type_BossQTE:
		int tmpBlood = GameConfig.gameInterface.GetBloodValue(Player.self.schoolBus.blood);
		int tmpSchoolMaxHp = Player.self.schoolBus.maxHp;
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_GET_RESULT, (tmpBlood * 100) / tmpSchoolMaxHp);
			break;
		}
	}

	/// <summary>
	/// Restarts the countdown for timed levels; untimed and endless levels are untouched. A chase
	/// level gets 30 extra seconds, so from 0 it resumes at 30. Other timed levels resume at their
	/// remaining time; from 0, the next Logic call completes them.
	/// </summary>
	public void Revive() {
		if (attribute != null && totalTime > 0) {
			startCountdown = true;
			if (curTime < 0) {
				curTime = 0;
			}
			if (IsRunAfterLevel()) {
				curTime += 30;
			}
			preTime = (int)curTime;
			Player.self.attribute.LastTime = preTime;
		}
	}

	/// <summary>
	/// Chooses the live progress counter for the level type. Kill types count their own enemy kind,
	/// and boss, stone defend and spring boss levels count stone kills. Collection and chase levels
	/// both read CollectItemCount.
	/// </summary>
	private int GetCurValue(LevelAttribute.LevelType levelType)
	{
		switch ((LevelAttribute.LevelType)levelType)
		{
		case LevelAttribute.LevelType.Type_Coin:
			return Player.self.attribute.CurCoin;
		case LevelAttribute.LevelType.Type_Distance:
			return (int)Player.self.attribute.CurDistance;
		case LevelAttribute.LevelType.Type_KillEnemy:
            return GameDataManager.getVali(G_DataType.DT_KILL_ENEMYLEVEL);
		case LevelAttribute.LevelType.Type_KillCrow:
			return Player.self.attribute.GetKillEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Crow);
		case LevelAttribute.LevelType.Type_KillBomb:
			return Player.self.attribute.GetKillEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Bomb);
		case LevelAttribute.LevelType.Type_KillPlane:
			return Player.self.attribute.GetKillEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Plane);
		case LevelAttribute.LevelType.Type_KillStone:
		case LevelAttribute.LevelType.Type_Boss:
		case LevelAttribute.LevelType.Type_StoneDefend:
		case LevelAttribute.LevelType.Type_BossQTE:
		case LevelAttribute.LevelType.Type_SpringBoss:
			return Player.self.attribute.GetKillEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Stone);
		case LevelAttribute.LevelType.Type_KillFly:
			return Player.self.attribute.GetKillEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Fly);
		case LevelAttribute.LevelType.Type_Collection:
			return Player.self.attribute.CollectItemCount;
		case LevelAttribute.LevelType.Type_RunAfter:
			return Player.self.attribute.CollectItemCount;
		case LevelAttribute.LevelType.Type_WaveDefend:
			return Player.self.attribute.WaveDefendCount;
		case LevelAttribute.LevelType.Type_Chast:
			return Player.self.attribute.ChaseCount;
		}
		return -1;
	}

	/// <summary>
	/// Must run before Logic for each level. Endless mode sets attribute to null, so every
	/// Is...Level check returns false. Endless mode also sets curTime to -1 and turns off all item
	/// spawning. For a normal level it sets the timer from GetTotalTime and the target count. It
	/// resets progress counters to 0 and rolls the random spawn flags once for the run. Camera and
	/// player settings are chosen by touch mode.
	/// </summary>
	public void Reset()//关卡管理器重置
	{
		ResetRoadGameObject();
		levelId = GameDataManager.getGameParam().levelId;
        if (levelId != -1)
        {
			// levelId 0 reads the entry stored under id 1.
			attribute = levels[levelId + 1];
            mapRandom = level[attribute.sceneId - 1].GetComponent<MapRandom>();
			isEnemyRoadTouchMode = CheckTouchMode(attribute);

            totalTime = GetTotalTime();
            curTime = totalTime;//当前时间等于总时间
            preTime = (int)curTime;
			startCountdown = false;
            // Boss, all defend kinds, spring boss and the type matched by IsChastLevel revive the
            // player in place.
            RoadManager.self.isReviveInOldPos = IsBossLevel() || IsDefendLevelAll() || IsSpringBossLevel() || IsChastLevel();

            if (IsRunAfterLevel()) {
                // For chase levels the target is the number of comma-separated entries in other,
                // so "a,b,c" gives 3.
                string[] strs = attribute.other.Split(',');
                targetCount = strs.Length;
                ShowReverseEnemy(Player.self.enemyVisibleDistance);
            } else	{
                targetCount = attribute.targetCount;//目标数
            }

			if (IsCollectionLevel()) {
				collectItemRange = new int[2];
				// Needs at least two integer fields; extra fields are ignored, fewer throw, and
				// non-numbers fail int.Parse.
				string[] strs = attribute.other.Split(',');
				collectItemRange[0] = int.Parse(strs[0]);
				collectItemRange[1] = int.Parse(strs[1]);
			}

			Player.self.attribute.LastTime = (int)totalTime;
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_CURCOUNT, 0);
            GameDataManager.setVal(G_DataType.DT_LEVEL_TARGET_MAXCOUNT, targetCount);
			preValue = 0;

			//摄像机
			((Component) StartManager.self.startCamera).GetComponent<Camera>().farClipPlane = attribute.cameraFar;
			((Component) smoothfollow.self.startCamera).GetComponent<Camera>().farClipPlane = attribute.cameraFar;

            Player.self.attackDistance = attribute.attackDistance;
			Player.self.m_moveSpeed = attribute.moveSpeed;

			//当前关是否创建宝物
			isCreateLostItems = attribute.lostType[0] >= 0 && Random.Range(0, 100) < attribute.lostRandom;
			isCreateSkillItems = !isEnemyRoadTouchMode && Random.Range(0, 100) < attribute.skillRandom;
			isCreateRewardItems = attribute.giftPackage[0] > 0 && GameConfig.gameInterface.CheckRewardServerControl();

			int tmpStoryId = attribute.storyId;//剧情id = 关卡属性的id
			// A story plays only if the level has one (id >= 0) and CheckStoryUsed has no saved
			// record for it.
			hasStory = tmpStoryId >= 0 && !CheckStoryUsed(tmpStoryId);

			isPetTutorial = true;

            if (IsWaveDefendLevel())
            {
                // One entry fewer than the target count, so a target of 5 gives 4 stop distances.
                waveStopDistance = new float[targetCount - 1];
            }
        }
        else
        {
            attribute = null;
			isEnemyRoadTouchMode = false;
            mapRandom = endlessLevel.GetComponent<MapRandom>(); //无尽模式 创建随机器
			EnemyManager.enemyLevel = 1;
            curTime = -1;
            RoadManager.self.isReviveInOldPos = false;
            isCreateLostItems = false;
            isCreateSkillItems = false;
            isCreateRewardItems = false;
        }
        GameConfig.gameInterface.SetEffectionActive(false);
        
        isCompleted = false;
        RoadManager.self.exitDoor.SetActive(false);
        isSkillTutorial = true;//那关是显示小教程

		Player.self.SetPlayerPosition(IsProtectedLevel() || IsBossLevel());
		Player.self.SetHeadPosition(isEnemyRoadTouchMode);
        // Touch mode uses camera setting 4 and a 90 degree view; other modes use 6 and 60.
        smoothfollow.self.SetCurAttribute(isEnemyRoadTouchMode ? 4 : 6);
		((Component) smoothfollow.self.startCamera).GetComponent<Camera>().fieldOfView = isEnemyRoadTouchMode ? 90 : 60;
	}

    /// <summary>
    /// Hides the reverse boss left active by a previous chase level; BossManager may not exist yet,
    /// hence the null check.
    /// </summary>
    private void ResetRoadGameObject() {
        if (BossManager.self != null && BossManager.self.reverseBoss.activeSelf) {
            BossManager.self.reverseBoss.SetActive(false);
        }
    }

    /// <summary>
    /// Only chase levels show it, placed distance units ahead along the map start point's forward
    /// axis, e.g. 50 units in front of the start.
    /// </summary>
    public void ShowReverseEnemy(float distance) {
        if (IsRunAfterLevel()) {
            BossManager.self.reverseBoss.SetActive(true);
			BossManager.self.reverseBoss.transform.position = MapManager.self.startPoint.position + MapManager.self.startPoint.forward * distance;
        }
    }

	/// <summary>
	/// Only coin, distance, collection, reward and the type matched by IsChastLevel return false;
	/// every other type, including unknown ones, returns true.
	/// </summary>
	private bool CheckTouchMode(LevelAttribute attribute) {
		switch(attribute.levelType) {
			case LevelAttribute.LevelType.Type_Coin :
			case LevelAttribute.LevelType.Type_Distance :
			case LevelAttribute.LevelType.Type_Collection :
			case LevelAttribute.LevelType.Type_Reward:
			case LevelAttribute.LevelType.Type_Chast :
				return false;
			case LevelAttribute.LevelType.Type_KillCrow:
			case LevelAttribute.LevelType.Type_KillEnemy:
			case LevelAttribute.LevelType.Type_KillFly:
			case LevelAttribute.LevelType.Type_KillStone:
			case LevelAttribute.LevelType.Type_KillBomb:
			case LevelAttribute.LevelType.Type_KillPlane:
			case LevelAttribute.LevelType.Type_WaveDefend:
			case LevelAttribute.LevelType.Type_StoneDefend:
			case LevelAttribute.LevelType.Type_Defend:
			case LevelAttribute.LevelType.Type_Boss:
			case LevelAttribute.LevelType.Type_BossQTE:
			case LevelAttribute.LevelType.Type_RunAfter :
			case LevelAttribute.LevelType.Type_Protected :
			case LevelAttribute.LevelType.Type_SpringBoss:
			default:
				return true;
		}
	}

	/// <summary>
	/// Only defend, chase, protected and reward levels are timed, with targetCount used as seconds;
	/// 0 sends Logic to the target-count branch instead.
	/// </summary>
	private float GetTotalTime() {
        if (attribute.levelType == LevelAttribute.LevelType.Type_Defend
            || attribute.levelType == LevelAttribute.LevelType.Type_RunAfter
            || attribute.levelType == LevelAttribute.LevelType.Type_Protected || attribute.levelType == LevelAttribute.LevelType.Type_Reward)
        {
            return attribute.targetCount;
        }
		return 0;
    }

    public bool IsCompleted()
    {
        return isCompleted;
    }

	/// <summary>
	/// Endless mode has no attribute and reports 0.
	/// </summary>
	public int GetLevelLoop() {
		if (attribute != null) {
			return attribute.loop;
		}
		return 0;
	}

	public bool IsCollectionLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_Collection;
	}

	public bool IsDefendLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_Defend;
	}

	public bool IsRunAfterLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_RunAfter;
	}

	public bool IsRewardLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_Reward;
	}

	public bool IsProtectedLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_Protected;
	}

	public bool IsBossLevel() {
		return attribute != null && (attribute.levelType == LevelAttribute.LevelType.Type_Boss || attribute.levelType == LevelAttribute.LevelType.Type_BossQTE);
	}

	public bool IsQTEBossLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_BossQTE;
	}

	public bool IsSpringBossLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_SpringBoss;
	}

	public bool IsStoneDefendLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_StoneDefend;
	}

	public bool IsWaveDefendLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_WaveDefend;
	}

	public bool IsDefendLevelAll() {
		return attribute != null && 
			(attribute.levelType == LevelAttribute.LevelType.Type_Defend || attribute.levelType == LevelAttribute.LevelType.Type_StoneDefend || attribute.levelType == LevelAttribute.LevelType.Type_WaveDefend);
	}

	public bool IsChastLevel() {
		return attribute != null && attribute.levelType == LevelAttribute.LevelType.Type_Chast;
	}
    
	public bool CheckStoryExist() {
		return hasStory;
	}

	public MapRandom GetMapRandom() {
		return mapRandom;
	}

	public LevelAttribute GetLevelAttribute() {
		return attribute;
	}

	public bool IsEnemyRoadTouchMode() {
		return isEnemyRoadTouchMode;
	}

	public void StartCountdown()
	{
		startCountdown = true;
	}

	/// <summary>
	/// Valid only after Reset on a collection level, with index 0 or 1.
	/// </summary>
	public int GetCollectItemRange(int index) {
		return collectItemRange[index];
	}
    #region 关卡数据解析
    /// <summary>
    /// Server value 1 selects the alternate table name; any other value loads the default table.
    /// </summary>
    public void ReadGameLevel()
    {
        if (GameDataManager.getVali(G_DataType.DT_CUR_SERVER) == 1)
        {
            OnLoadGameLevelResult("QQgamelevel");
        }
        else
        {
            OnLoadGameLevelResult("gamelevel");
        }
    }
    /// <summary>
    /// Builds one LevelAttribute per table row and adds it to levels under the row's id. A repeated
    /// id makes Dictionary.Add throw. Comma lists are split and parsed into arrays, so a
    /// non-numeric entry fails the whole load.
    /// </summary>
    public void OnLoadGameLevelResult(string fileName)
    {
        List<GameLevelData> datas = new List<GameLevelData>();
		FileUtil.loadConfig(fileName, ref datas, null);
        for (int i = 0; i < datas.Count; i++)
        {
            GameLevelData data = datas[i];
            LevelAttribute attribute = new LevelAttribute();
            attribute.enemys = new List<LevelEnemyAttribute>();
            attribute.levelType = (LevelAttribute.LevelType)data.type;
            if (waveDefendTutorialId == -1 && attribute.levelType == LevelAttribute.LevelType.Type_WaveDefend
				&& data.id > 0 && GameDataManager.getVali(G_DataType.DT_CUR_SERVER) == 0)
			{
				// Stored minus one to match levelId, which Reset maps back with + 1; a first
				// wave-defend row with id 12 gives 11.
				waveDefendTutorialId = data.id - 1;
			}
            attribute.targetCount = data.target;
            attribute.sceneId = data.sceneId;
            attribute.moveSpeed = data.moveSpeed;
            attribute.cameraFar = data.cameraFar;
            // The second field is optional; "1.5" sets only skyScale, while "1.5,20" also sets
            // skyHeight.
            string[] skyScales = data.skyScale.Split(',');
            attribute.skyScale = float.Parse(skyScales[0]);
            if (skyScales.Length > 1)
            {
                attribute.skyHeight = float.Parse(skyScales[1]);
            }
            attribute.attackDistance = data.attackDistance;
            attribute.storyId = data.storyId;
            attribute.loop = data.loop;
            attribute.other = data.other;
            string[] lostTypes = data.lostType.Split(',');
            attribute.lostType = new int[lostTypes.Length];
            for (int j = 0; j < lostTypes.Length; j++)
            {
                attribute.lostType[j] = int.Parse(lostTypes[j]);
            }
            attribute.lostRandom = data.lostRandom;
            attribute.putWeapon = data.putWeapon;
            attribute.skillRandom = data.skillRandom;

			attribute.addObject = data.addObject;
            // Only skillRange is checked for null; a row without it leaves the array null.
            if (data.skillRange != null)
            {
                string[] skillRanges = data.skillRange.Split(',');
                attribute.skillRange = new int[skillRanges.Length];
                for (int j = 0; j < skillRanges.Length; j++)
                {
                    attribute.skillRange[j] = int.Parse(skillRanges[j]);
                }
            }
            string[] giftPackages = data.giftPackage.Split(',');
            attribute.giftPackage = new int[giftPackages.Length];
            for (int j = 0; j < giftPackages.Length; j++)
            {
                attribute.giftPackage[j] = int.Parse(giftPackages[j]);
            }
            levels.Add(data.id, attribute);
        }
    }
    /// <summary>
    /// Uses the same server switch as ReadGameLevel to choose between the two enemy tables.
    /// </summary>
    public void ReadEnemyAttribute()
    {
        if (GameDataManager.getVali(G_DataType.DT_CUR_SERVER) == 1)
        {
            OnLoadEnemyAttributeResult("QQEnemyAttribute");
        }
        else
        {
            OnLoadEnemyAttributeResult("EnemyAttribute");
        }
    }
    /// <summary>
    /// Adds each enemy row to the level entry with its levelId, so that level must already be
    /// loaded or the lookup throws. The first hp and level fields become the base values, and every
    /// field, the first included, fills the per-wave arrays.
    /// </summary>
    public void OnLoadEnemyAttributeResult(string fileName)
    {
        List<EnemyAttributeData> datas = new List<EnemyAttributeData>();
        FileUtil.loadConfig(fileName, ref datas,null);
        for (int i = 0; i < datas.Count; i++)
        {
            EnemyAttributeData data = datas[i];
            // Qualified with the class name because the local string array declared below is also
            // named levels.
            LevelAttribute attribute = LevelManager.levels[data.levelId];
            LevelEnemyAttribute enemy = new LevelEnemyAttribute();
            // Enum values are the table id plus one, so row id 0 maps to enum value 1.
            enemy.enemyType = (LevelEnemyAttribute.EnemyType)(data.id + 1);
            enemy.actionSpeed = data.actionSpeed;
            enemy.runSpeed = data.runSpeed;
            string[] hps = data.hp.Split(',');
			enemy.hitpoint = int.Parse (hps [0]);
            enemy.waveHp = new int[hps.Length];
            for (int j = 0; j < enemy.waveHp.Length; j++) {
                enemy.waveHp[j] = int.Parse(hps[j]);
            }
            enemy.attack = data.attack;
            string[] levels = data.level.Split(',');
            enemy.level = int.Parse(levels[0]);
            enemy.waveLevel = new int[levels.Length];
            for (int j = 0; j < enemy.waveLevel.Length; j++)
            {
                enemy.waveLevel[j] = int.Parse(levels[j]);
            }
            enemy.activeDistance = data.activeDis;
            enemy.moveDistance = data.moveDis;
            enemy.attackDistance = data.attackDis;

            attribute.enemys.Add(enemy);
        }
    }
    #endregion

    /// <summary>
    /// Both the key and value are stored encoded; a missing key decodes the encoded "false" default
    /// and returns false.
    /// </summary>
    public bool CheckStoryUsed(int id)
    {
        return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("GameStory_" + id), MD5Code.Encode("false"))));
    }
    public void SaveStoryId(int id)
    {
        // "" + true yields "True", which bool.Parse in CheckStoryUsed reads as true regardless of
        // case.
        PlayerPrefs.SetString(MD5Code.Encode("GameStory_" + id), MD5Code.Encode("" + true));
    }
}

/// <summary>
/// Keeps a queue of obstacles that are registered but not yet built. Each frame it builds any that
/// have come within range ahead of the player. Spawned objects come from ObjectPool and are
/// parented to the anchor transform given in AddObstruct.
/// </summary>
public class MapObstructManager : MonoBehaviour {
    public static MapObstructManager self;
    private List<ObstructSet> obstructList = new List<ObstructSet>();
    private void Awake()
	{
        self = this;
	}
	/// <summary>
	/// The range depends on the obstacle name: "qiao" and "qiao_shangpo" at 1400 units, "3tantiao"
	/// and "tantiao" at 1500, and all others at 1300. Obstacles already behind the player have a
	/// negative gap and are built too. Nothing spawns after the level completes.
	/// </summary>
	private void Update()
	{
        if (RoadManager.self.levelManager.IsCompleted())
        {
            return;
        }
		Vector3 playerPos = Player.self.transform.position;
        for (int i = 0; i < obstructList.Count; i++) {
            ObstructData data = obstructList[i].data;
            Transform trans = obstructList[i].trans;
            // The distance check adds the offset directly to the anchor's world position, ignoring
            // anchor rotation and scale.
            Vector3 pos = trans.position + data.position;
            if (data.name.Equals("qiao") || data.name.Equals("qiao_shangpo")) {
                // With the obstacle at z 2000 and the player at 650 the gap is 1350, so this
                // spawns, while the default 1300 rule would wait.
                if (pos.z - playerPos.z < 1400) {
                    Create(obstructList[i]);
                    obstructList.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the loop from skipping the item that
                    // shifted into this index.
                    --i;
                }
            } else if (data.name.Equals("3tantiao") || data.name.Equals("tantiao")) {
                if (pos.z - playerPos.z < 1500) {
                    Create(obstructList[i]);
                    obstructList.RemoveAt(i);
                    --i;
                }
            } else {
                if (pos.z - playerPos.z < 1300) {
                    Create(obstructList[i]);
                    obstructList.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>
    /// Places the pooled object at the stored local pose under the anchor. It then applies
    /// type-specific data chosen by obj.name, so each branch matches only if the pool returns
    /// objects carrying the requested name. Objects that fit no named branch get a road index if
    /// they have a ChaseTrigger child.
    /// </summary>
    private void Create(ObstructSet obstruct) {
        GameObject obj = ObjectPool.self.getObject(obstruct.data.name);
        obj.transform.parent = obstruct.trans;
        obj.transform.localPosition = obstruct.data.position;
        obj.transform.localRotation = obstruct.data.rotation;
        obj.transform.localScale = obstruct.data.localScale;
        obj.SetActive(true);
        if (obj.name.Equals("3tantiao") || obj.name.Equals("tantiao")) {
            AirCrossTrigger airCross = obj.GetComponentInChildren<AirCrossTrigger>();
            AnalysisAirFly(airCross, obstruct.data.airFlyData);
        }
        else if (obj.name.Equals("BombPlane")) {
            CreatePlaneTrigger plane = obj.GetComponent<CreatePlaneTrigger>();
            plane.bombRange = obstruct.data.bombPlaneData.bombRange;
        }
        else if (obj.name.Equals("Snail")) {
            AnalysisSnailData(obj, obstruct.data.snailData);
        }
        else {
            if (obj.name.Equals("snowmove")){
                SnowBallData snowBallData = obstruct.data.snowBallData;
                AnalysisSnowBallData(obj, snowBallData);
            }
            ChaseTrigger chase = obj.GetComponentInChildren<ChaseTrigger>();
            if (chase != null) {
                chase.roadIndex = obstruct.data.roadIndex;
            }
        }
    }

    /// <summary>
    /// Drops every pending obstacle without building it.
    /// </summary>
    public void Reset() {
        obstructList.Clear();
    }

    /// <summary>
    /// Queues an obstacle for Update to build once the player is near enough.
    /// </summary>
    public void AddObstruct(Transform trans, ObstructData obstruct) {
        obstructList.Add(new ObstructSet(trans, obstruct));
    }

    /// <summary>
    /// A zero totalTime is logged with the parent name but still applied. localPosition must hold
    /// at least three points, used as start, height and end.
    /// </summary>
    private void AnalysisAirFly(AirCrossTrigger aircross, AirFlyData data) {
        if (data.totalTime == 0) {
            Debug.LogError("totalTime: " + aircross.transform.parent.name);
        }
        aircross.totalTime = data.totalTime;
        aircross.startTrans.localPosition = data.localPosition[0];
        aircross.heightTrans.localPosition = data.localPosition[1];
        aircross.endTrans.localPosition = data.localPosition[2];
    }

    /// <summary>
    /// Builds one pooled snowball per parameter entry. Each sits at the shared movePosition plus
    /// its own offset and gets its own rotation speed.
    /// </summary>
    private void AnalysisSnowBallData(GameObject obj, SnowBallData snowBallData) {
        SnowballMoveTrigger snowBall = obj.transform.GetComponentInChildren<SnowballMoveTrigger>();
        snowBall.snowball = new GameObject[snowBallData.snowBallParam.Length];
        for (int i = 0; i < snowBallData.snowBallParam.Length; i++) {
            snowBall.snowball[i] = ObjectPool.self.getObject(snowBallData.snowBallParam[i].snowName);
            snowBall.snowball[i].transform.parent = obj.transform;
            snowBall.snowball[i].transform.localPosition = snowBallData.movePosition + snowBallData.snowBallParam[i].offset;
            snowBall.snowball[i].transform.localRotation = snowBallData.snowBallParam[i].localRotate;
            snowBall.snowball[i].SetActive(true);
            SnowRotate snowRotate = snowBall.snowball[i].GetComponent<SnowRotate>();
            snowRotate.moveSpeed = snowBallData.snowBallParam[i].speed;
        }
    }

    /// <summary>
    /// Copies the snail's distance and speed from the data onto the pooled object's Snail
    /// component.
    /// </summary>
    private void AnalysisSnailData(GameObject obj, SnailData snailData) {
        Snail snail = obj.GetComponent<Snail>();
        snail.distance = snailData.distance;
        snail.speed = snailData.speed;
    }
}

/// <summary>
/// Pairs an anchor transform with the data for one obstacle, which MapObstructManager queues until
/// it is built.
/// </summary>
public class ObstructSet {
    public Transform trans;
    public ObstructData data;

    public ObstructSet(Transform trans, ObstructData data) {
        this.trans = trans;
        this.data = data;
    }
}
