using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The values the game shares between the menus and the run. Every value is kept MD5-encoded in
/// memory; the few that last between sessions are written to PlayerPrefs at each change. The
/// values of the run are cleared by ResetInGame, and the HUD hears of their changes through the
/// G_* events.
/// </summary>
public static class GameDataManager
{
	static readonly Dictionary<G_DataType, G_Data> datas = new Dictionary<G_DataType, G_Data>();

	// Values that last between sessions.
	static readonly G_DataType[] savedTypes = {
		G_DataType.AT_NEWBIE,
		G_DataType.TUTORIAL,
		G_DataType.G_VALI_GUIDE,
		G_DataType.BOSS_QTE_GUIDE,
		G_DataType.NewChestGuideVideoConfig,
		G_DataType.FIRST_OPEN_VIP_VIDEO,
	};

	// Values of one run.
	static readonly G_DataType[] inGameTypes = {
		G_DataType.TYPE_CURRENCY,
		G_DataType.TYPE_METREAGE,
		G_DataType.TYPE_ENEMY,
		G_DataType.CacheScore,
		G_DataType.BaseScore,
		G_DataType.TYPE_HEART,
		G_DataType.G_FIGHT_STATE,
		G_DataType.TYPE_ITEM,
		G_DataType.TYPE_LOST,
		G_DataType.G_Combo_Max,
		G_DataType.COLLECT_COIN,
		G_DataType.FUSHI_COUNT,
		G_DataType.GAMEING_ITEM,
		G_DataType.Role_Revive_Num,
		G_DataType.ROLE_WEAPON_LEVEL,
		G_DataType.ROLE_PET_LEVEL,
	};

	static GameChannel currentChannel = GameChannel.TenCent_Official;

	// Items spent in this run.
	static readonly Dictionary<ItemID, int> costItems = new Dictionary<ItemID, int>();

	public static bool CurrentGaming;

	public static void Initialize()
	{
		datas.Clear();
		foreach (G_DataType type in savedTypes)
		{
			string key = getKey(type);
			G_Data data = new G_Data(key);
			if (PlayerPrefs.HasKey(key))
				data.setValue(MD5Code.Decode(PlayerPrefs.GetString(key)));
			datas[type] = data;
		}
	}

	/// <summary>
	/// Clears the values of the run, when a run begins.
	/// </summary>
	public static void ResetInGame()
	{
		costItems.Clear();
		foreach (G_DataType type in inGameTypes)
		{
			datas.Remove(type);
			onChange(type);
		}
	}

	static string getKey(G_DataType type)
	{
		return MD5Code.Encode("G_DataType_" + (int)type);
	}

	static bool isSaved(G_DataType type)
	{
		return System.Array.IndexOf(savedTypes, type) >= 0;
	}

	public static G_Data getData(G_DataType type)
	{
		G_Data data;
		if (!datas.TryGetValue(type, out data))
		{
			data = new G_Data(isSaved(type) ? getKey(type) : null);
			datas[type] = data;
		}
		return data;
	}

	static G_Data getEntry(G_DataType type, int index)
	{
		G_Data data = getData(type);
		if (index < 0 || data.list == null || index >= data.list.Count)
			return null;
		return data.list[index];
	}

	public static int getVali(G_DataType type)
	{
		return getVali(type, false);
	}

	/// <param name="saved">true: the value as saved in PlayerPrefs; false: the value in memory.</param>
	public static int getVali(G_DataType type, bool saved)
	{
		return getData(type).getVali(saved);
	}

	/// <param name="index">entry of a value kept per kind (enemy type, rune, fragment ...).</param>
	public static int getVali(G_DataType type, int index)
	{
		G_Data entry = getEntry(type, index);
		return entry == null ? 0 : entry.getVali();
	}

	public static float getValf(G_DataType type)
	{
		return getValf(type, false);
	}

	public static float getValf(G_DataType type, bool saved)
	{
		return getData(type).getValf(saved);
	}

	public static string getValstr(G_DataType type, bool saved)
	{
		return getData(type).getValstr(saved);
	}

	public static void setVal(G_DataType type, int value)
	{
		setText(type, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void setVal(G_DataType type, float value)
	{
		setText(type, value.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Sets one entry of a value kept per kind; the whole value changes by as much.
	/// </summary>
	public static void setVal(G_DataType type, int index, int value)
	{
		G_Data data = getData(type);
		if (data.list == null)
			data.list = new List<G_Data>();
		while (data.list.Count <= index)
			data.list.Add(new G_Data(null));
		G_Data entry = data.list[index];
		int old = entry.getVali();
		entry.setValue(value.ToString(CultureInfo.InvariantCulture));
		setVal(type, data.getVali() + value - old);
	}

	public static void addVal(G_DataType type, int value)
	{
		setVal(type, getVali(type) + value);
	}

	public static void addVal(G_DataType type, float value)
	{
		setVal(type, getValf(type) + value);
	}

	public static void addVal(G_DataType type, int index, int value)
	{
		setVal(type, index, getVali(type, index) + value);
	}

	static void setText(G_DataType type, string text)
	{
		G_Data data = getData(type);
		data.setValue(text);
		if (data.key != null)
			PlayerPrefs.SetString(data.key, MD5Code.Encode(text));
		onChange(type);
	}

	// Tells the run's HUD that a value it shows has changed.
	static void onChange(G_DataType type)
	{
		GameEvent evt = null;
		switch (type)
		{
			case G_DataType.TYPE_CURRENCY:
				evt = new G_CollectionCoinEvent();
				break;
			case G_DataType.TYPE_ENEMY:
				evt = new G_KillNpcEvent();
				break;
			case G_DataType.TYPE_HEART:
				evt = new G_HealthEvent();
				break;
			case G_DataType.G_FIGHT_STATE:
				evt = new G_GameStatusEvent();
				break;
			case G_DataType.DT_LEVEL_TARGET_CURCOUNT:
				evt = new G_TaskProgressChangeEvent();
				break;
			case G_DataType.TYPE_PERFORMANCE:
				evt = new TimeRemainChangeEvent();
				break;
		}
		if (evt != null)
			GameEventDispatcher.dispatcherEvent(null, evt);
	}

	/// <summary>
	/// Counts an item used up in the run (a prop, a weapon or pet skill); the caller has already
	/// taken it from the bag where it is taken.
	/// </summary>
	public static void addCostItem(ItemID id, int count)
	{
		int old;
		costItems.TryGetValue(id, out old);
		costItems[id] = old + count;
		GameEventDispatcher.dispatcherEvent(null, new G_ConsumeEvent());
	}

	/// <summary>
	/// The role chosen for the game; before the player has chosen one, the role hub's first role.
	/// </summary>
	public static int getCurrentRoleId()
	{
		int roleId = getVali(G_DataType.HERO_ID);
		return roleId > 0 ? roleId : (int)ItemID.ROLE1;
	}

	/// <summary>
	/// The role's index: roles count from id 100.
	/// </summary>
	public static int getCurrentRoleIndex()
	{
		return getCurrentRoleId() - 100;
	}

	/// <summary>
	/// The pet that goes along in the game; before a game has set it, the pet system's active pet
	/// (-1 for none: pet ids count from 31, so 0 is never a pet).
	/// </summary>
	public static int getCurrentPetId()
	{
		int petId = getVali(G_DataType.PET_ID);
		return petId > 0 ? petId : PetSystem.PetManager.SharedPetManager().m_ActivePetId;
	}

	/// <summary>
	/// The pet's index (pets count from id 31), or -1 with no pet.
	/// </summary>
	public static int getCurrentPetIndex()
	{
		int petId = getCurrentPetId();
		return petId > 0 ? petId - 31 : -1;
	}

	public static GameChannel getCurrentChannel()
	{
		return currentChannel;
	}

	public static void setCurrentChannel(GameChannel channel)
	{
		currentChannel = channel;
	}

	public static GameParam getGameParam()
	{
		GameParam param = new GameParam();
		param.levelId = getVali(G_DataType.G_CURRENT_LEVELS);
		param.heroAttack = getValf(G_DataType.ATTACK);
		return param;
	}
}

/// <summary>
/// What a run is started with.
/// </summary>
public class GameParam
{
	/// <summary>Level id minus one; -1 for the endless run.</summary>
	public int levelId;
	public float heroAttack;
}

/// <summary>
/// One value of GameDataManager, held MD5-encoded; a value kept per kind has its entries in list.
/// </summary>
public class G_Data
{
	public List<G_Data> list;

	// PlayerPrefs key of a value that is saved, null for one kept in memory only.
	internal readonly string key;
	string value = MD5Code.Encode("0");

	internal G_Data(string key)
	{
		this.key = key;
	}

	internal void setValue(string text)
	{
		value = MD5Code.Encode(text);
	}

	internal string getValstr(bool saved)
	{
		if (saved && key != null)
			return MD5Code.Decode(PlayerPrefs.GetString(key, MD5Code.Encode("0")));
		return MD5Code.Decode(value);
	}

	internal float getValf(bool saved)
	{
		return float.Parse(getValstr(saved), CultureInfo.InvariantCulture);
	}

	public int getVali()
	{
		return getVali(false);
	}

	public int getVali(bool saved)
	{
		string text = getValstr(saved);
		int i;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			return i;
		return (int)float.Parse(text, CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// States of a run held in G_DataType.G_FIGHT_STATE, beside GameData.Game_State_Start (1) and
/// Game_State_Pause (2).
/// </summary>
public enum G_GameStatus
{
	Readying = 0,
	FighterDead = 3,
	LevelSuccess = 4,
	LevelFailed = 5
}

/// <summary>
/// Values of G_DataType.Game_State.
/// </summary>
public static class GameData
{
	public const int Game_State_Start = 1;
	public const int Game_State_Pause = 2;
}

/// <summary>
/// The store or operator the game is published through; the official one unless set.
/// </summary>
public enum GameChannel
{
	TenCent_Official,
	QQ,
	MM,
	Qihoo,
	Tencent,
	Anzhi,
	huawei,
	CJCH,
	CO_HERO,
	MM_MONTHCARD,
	RENREN,
	Hot,
	BaiDu,
	CMGame,
	CT,
	CHANNEL_TYPE_133WAN,
	CHANNEL_TYPE_DORMOUSE,
	helome,
	qingguo,
	GAME_CHANNEL_UC,
	IOS,
	Taiwan_ZHV,

	// The same channels under their other names.
	Callarix = TenCent_Official,
	CHANNEL_360 = Qihoo,
	CHANNEL_ANZHI = Anzhi,
	CHANNEL_BAIDU = BaiDu
}

/// <summary>
/// Names of the values GameDataManager holds. Names the code shows to mean one value share its number.
/// </summary>
public enum G_DataType
{
	// Numbers the code uses directly ((G_DataType)98 ...).
	/// <summary>weapon picked up in this run, as its index for the role plus one</summary>
	ROLE_WEAPON_LEVEL = 98,
	/// <summary>pet picked up in this run, as its index plus one</summary>
	ROLE_PET_LEVEL = 99,
	/// <summary>id of the role in play (roles count from 100)</summary>
	HERO_ID = 101,
	/// <summary>level in play: its id minus one; -1 the endless run, -15 the New Year level</summary>
	G_CURRENT_LEVELS = 105,
	/// <summary>index of the equipped weapon for the role plus one, 0 for none</summary>
	userCurWeaponId = 117,

	// The others start above every number in use.
	/// <summary>coins picked up in this run</summary>
	TYPE_CURRENCY = 200,
	/// <summary>distance run in this run (float)</summary>
	TYPE_METREAGE,
	/// <summary>enemies killed in this run; entry i counts the enemy type i+1</summary>
	TYPE_ENEMY,
	/// <summary>score of the run; entry 0 the base with the coins, entry 1 the bonus</summary>
	CacheScore,
	/// <summary>score before the coins are counted</summary>
	BaseScore,
	/// <summary>current life</summary>
	TYPE_HEART,
	/// <summary>life of the role</summary>
	TYPE_MAXHEART,
	/// <summary>state of the run: G_GameStatus, GameData.Game_State_Start or Game_State_Pause</summary>
	G_FIGHT_STATE,
	/// <summary>progress towards the level target</summary>
	DT_LEVEL_TARGET_CURCOUNT,
	/// <summary>the level target</summary>
	DT_LEVEL_TARGET_MAXCOUNT,
	/// <summary>seconds left in a timed level</summary>
	TYPE_PERFORMANCE,
	/// <summary>attack of the role</summary>
	ATTACK,
	/// <summary>defense of the role</summary>
	DEFENSE,
	/// <summary>attack the weapon adds</summary>
	WEAPON_ATTACK,
	/// <summary>power the weapon adds</summary>
	WEAPON_POWER,
	/// <summary>id of the weapon the role carries, -1 for none</summary>
	WEAPON_ID,
	/// <summary>id of the pet that goes along</summary>
	PET_ID,
	/// <summary>above 0 when the level is one of the exclusive activity</summary>
	EXCLUSIVE,
	/// <summary>revives in this run</summary>
	Role_Revive_Num,
	/// <summary>runes picked up in this run, one entry per rune colour</summary>
	FUSHI_COUNT,
	/// <summary>fragments picked up in this run, one entry per fragment</summary>
	GAMEING_ITEM,
	/// <summary>role id of the helper in a PVE fight</summary>
	HERO_ID2,
	ACTIVITYTWOYEARSELFSCORE,
	AT_NEWBIE,
	ActivityTag,
	Activity_Select_Mode,
	BEGIN_NUM,
	BOSS_QTE_GUIDE,
	BossMv,
	BossStage,
	BossStartTime,
	BossTimes,
	CHANNEL,
	COIN_RATE,
	COLLECT_COIN,
	CURRENT_SELECT_STAGE_ID,
	CUR_STARS,
	CurSelectLordcraft,
	DEFEND_WAVE,
	DISTANCE,
	DT_CUR_SERVER,
	DT_LEVEL_TARGET_GET_RESULT,
	DataType_RecordRunDistance,
	DisPcent,
	Dungeons_ID,
	Dungeons_Selected_Level_ID,
	EC_USER_FC,
	EVENTTYPE,
	FIRST_OPEN_VIP_VIDEO,
	FirstEnter,
	FromMode,
	GAME_MODE,
	GAME_PVE_GRATE,
	GOODS_ID,
	G_Combo_Max,
	G_SpringSpBoxValue,
	G_VALI_GUIDE,
	GameIsStart,
	Gametime,
	IS_GAME_RUN,
	IS_NEW_GAME,
	ITEM_COUNT,
	IsEnterSinglePanel,
	IsWin,
	KillSum,
	LEVEL_PET,
	MAX_OFFSETZ,
	NEW_LEVEL_COUNTER,
	NORMAL_LEVEL_ID,
	NewChestGuideVideoConfig,
	OnlineReward,
	PK_GAME_MODE,
	PVE,
	PVEROLE,
	RecordLevelId,
	RoleChoose,
	SCHOOLBUS_MAX_BLOOD,
	SCORE,
	SCORE_RATE,
	SELECT_MODE_PANEL_POS_Y,
	SPRING_PANEL_OR_NEW_PANEL_SELECTED_HERO,
	STAGE_ID,
	STARTGAME_FROM,
	SWEEP_CNT,
	TEMP_7,
	THRONE_KINGSHILETIMES,
	TUTORIAL,
	TYPE_ITEM,
	TYPE_LOST,
	TecnetTmpIndex,
	TempForSucceedORFail,
	UpgradeWeaponId,
	UseTime,
	Used_Weapon_Id,
	WAVE_DEFEND_COUNT,
	WEAPON,
	WEAPON_LEVEL,
	WEAPON_OPEN_ROLE_ID,
	WeaponMisID,
	WeaponNum,
	WeaponReNum,
	_Normal3_Stage,
	mapIdx,
	target,

	// Other names the code gives the same values.
	GunIdx = ROLE_WEAPON_LEVEL,
	// How far along its weapon chain the role in play is (InitUserData sets it; the exclusive
	// dungeon asks for an evolved weapon, 2 or more).
	IOSPageEnterType = WEAPON_LEVEL,
	PlayerModelIndex = HERO_ID,
	ROLEIDINGAME = HERO_ID,
	PLAY_TYPE = HERO_ID,
	CurRoleId = HERO_ID,
	Current_Role_ID = HERO_ID,
	ROLE_ID = HERO_ID,
	RoleData = HERO_ID,
	UserId = HERO_ID,
	ITEM = HERO_ID,
	CUR_GAMELEVEL = G_CURRENT_LEVELS,
	LEVEL_ENDLESS = G_CURRENT_LEVELS,
	CURRENT_SELECT_LEVEL = G_CURRENT_LEVELS,
	GameLevel = G_CURRENT_LEVELS,
	LEVEL = G_CURRENT_LEVELS,
	LEVELID = G_CURRENT_LEVELS,
	Leveldata = G_CURRENT_LEVELS,
	LEVEL_ID = G_CURRENT_LEVELS,
	UseLevel = G_CURRENT_LEVELS,
	DataType_SetingValue = G_CURRENT_LEVELS,
	userHpState = G_CURRENT_LEVELS,
	SPRING_PANEL_OR_NEW_PANEL = G_CURRENT_LEVELS,
	J1_HELP_LEVEL = G_CURRENT_LEVELS,
	Hero_Gun = userCurWeaponId,
	G_CHOOZED_NUM = userCurWeaponId,
	记录身上装备角色技能位 = userCurWeaponId,
	WEAPON_SWITCH_Index = userCurWeaponId,
	G_COIN = TYPE_CURRENCY,
	Run_Coin = TYPE_CURRENCY,
	ScoreInGame = TYPE_CURRENCY,
	PLAYER_COLLECTED_GOLD_COUNT = TYPE_CURRENCY,
	COIN_ADD = TYPE_CURRENCY,
	CUR_COINS = TYPE_CURRENCY,
	Coin = TYPE_CURRENCY,
	G_DISTANCE = TYPE_METREAGE,
	Run_Distance = TYPE_METREAGE,
	TOTAL_KM = TYPE_METREAGE,
	Distance_Last = TYPE_METREAGE,
	G_KILLER_COUNT = TYPE_ENEMY,
	Run_Beat = TYPE_ENEMY,
	MonsterKillNum = TYPE_ENEMY,
	DT_KILL_ENEMYCOUNT = TYPE_ENEMY,
	DT_KILL_ENEMYLEVEL = TYPE_ENEMY,
	Kill = TYPE_ENEMY,
	Run_Score = CacheScore,
	TOTAL_SCORE = CacheScore,
	SCORE_NUM = CacheScore,
	Score = CacheScore,
	CURRENT_SCORE = CacheScore,
	BEFORE_LEVEL_END_SCORE = BaseScore,
	G_CURRENT_LIVES = TYPE_HEART,
	END_LIVE_BONES = TYPE_HEART,
	userHp = TYPE_HEART,
	角色生命 = TYPE_HEART,
	G_MAX_LIFE = TYPE_MAXHEART,
	角色生命最大值 = TYPE_MAXHEART,
	ROLE_LIFE = TYPE_MAXHEART,
	GD_RLP_Sum_Hp = TYPE_MAXHEART,
	Game_State = G_FIGHT_STATE,
	G_TASK_COMPLISHED = DT_LEVEL_TARGET_CURCOUNT,
	G_TASK_GOAL = DT_LEVEL_TARGET_MAXCOUNT,
	G_TASK_TIME_REMAIN = TYPE_PERFORMANCE,
	G_ATTACK_LEVEL_EXTRA = ATTACK,
	角色攻击力 = ATTACK,
	G_DEFENSE_LEVEL = DEFENSE,
	角色防御 = DEFENSE,
	G_ATTACK_LEVEL = WEAPON_ATTACK,
	技能加总攻击 = WEAPON_ATTACK,
	G_POWER_LEVEL = WEAPON_POWER,
	技能加总威力 = WEAPON_POWER,
	G_WEAPON_LEVEL = WEAPON_ID,
	战斗中主角身上武器ID = WEAPON_ID,
	Current_Weapon_Gid = WEAPON_ID,
	G_VALI_EQUIP = WEAPON_ID,
	RoleCurWeaponID = WEAPON_ID,
	G_PET = PET_ID,
	Current_Pet_ID = PET_ID,
	PET = PET_ID,
	G_CHANNLE_ID = EXCLUSIVE,
	ExclusiveToolID = EXCLUSIVE,
	CURRENT_EXCLUSIVE_LEVEL_TYPE = EXCLUSIVE,
	PauseScene = EXCLUSIVE,
	TecnetTmpType = EXCLUSIVE,
	复活标记 = Role_Revive_Num,
	MonterNum = FUSHI_COUNT,
	BARRIER_CROSS_NUM = GAMEING_ITEM,
	pveHelpHeroRoleId = HERO_ID2,
	PVE_PVE支援选择的ID = HERO_ID2,
	END_RESULT = TempForSucceedORFail
}
