using UnityEngine;
using System.Collections;
using System;
using System.Data;
using System.Collections.Generic;
 
using LitJson;
 
public class LTUIInterface : MonoBehaviour
{
	//任务类型常量
	public const int GameMission_Enemies = 1;
	public const int GameMission_Enemies_Wolfes = 2;
	public const int GameMission_Enemies_Ghosts = 3;
	public const int GameMission_EnemiesTree = 4;
	public const int GameMission_Distance = 5;
	public const int MaxLevel = 5;
	public const int MaxSkillLevel = 2;
	private int distance = 0;
	public bool IsSoundOn = false;
	
	private int[,,] heromission = {
									{{1000,-1},{-1,-1},{-1,-1},{-1,-1},{-1,-1},{-1,-1}},
									{{-1,-1},{-1,-1},{-1,-1},{-1,-1},{-1,-1},{-1,-1}},
									{{-1,-1},{-1,-1},{-1,-1},{-1,-1},{-1,-1},{-1,-1}},
									{{-1,-1},{-1,-1},{-1,-1},{-1,-1},{-1,-1},{-1,-1}},
									};//前四个表示角色类型，第二个表示道具id，后两个表示最大四个任务

	public static LTUIInterface instance;
	[HideInInspector]

	public UICurrencyType curItemType;
 
	private bool isGamePause = false;
 
	bool paymentstartOrOnresult = false;
	bool needDriftWords = false;
	
	//技能
	[HideInInspector]
	public UISkillType[] skilltype = {
										UISkillType.Skill_null,//0
										UISkillType.Lightning_Storm,//1,Ground Storm
										UISkillType.Fire_Storm,//2,Fire Storm
										UISkillType.Whirl_Wind,//3,Snowstorm,Whirl_Wind,
										UISkillType.Shadow_Step,//4,uvstorm,Shadow step
										UISkillType.Frost_Nova,//5,Light Storm,Frost Nova
										UISkillType.Magic_Shield,//6,Earth Storm,Magic Shield
										UISkillType.Snow_Ball,//7,
										UISkillType.Nature_help,//8,
										UISkillType.Evil_change,//9,
										UISkillType.Evil_skill,//10,
										UISkillType.Specific_1,//11,
										UISkillType.Specific_2//12,
									};
	
	//提示ID
	private int tipsIndex = -1;
	//combo是否正在中
	private bool combonow = false;
	//操作引导
	private int GameInstructIndex = -1;
	private bool ishurt = false;
	//掉钱
	private bool isBombCoinTime = false;
	private Vector3 coinposition = Vector3.zero;
	//吸星
	private bool isBiaoXueTime = false;
	private Vector3 biaoxueposition = Vector3.zero;
	//显示获得技能
	private bool isSkillshowtime = false;
	private bool isSkillthere = false;
 
	//宝箱的状态
	private bool isBaoxiangTime = false;
	private Vector3 Baoxiang_position = Vector3.zero;
 
	//掉血量
	private int DropHpValue = 0;
	private Vector3 HpDropP = Vector3.zero;
 
	//有效的属性附加
	private int[] EquipOnAddroleHp = new int[4];
	private int DiedAddValue = 0;
	
	private UILittleMapState showLittleMap = UILittleMapState.come_Idle;
	private int xialaKuangIndex = -1;
	private int LeftButtonIndex = -1;
	private int SystemIndex = -1;
	
	private bool YiJiBiSha = false;
	private Vector3 YJBS_P = Vector3.zero;
	
	private int ChaseAfterdistance = 100;
	public static int MaxChaseAfterdistance = 100;
	
	private bool warningTime = false;
	private bool ReadyAttackTime = false;
	private float ReadyTime=2.0f;
	
	//提示升级
	private bool LevelUpWarning = false;
	private float LevelUpWarningTime = 2.0f;
	
	//储存道具置顶
	private int[] toolsIndex = new int[]{-1,-1,-1,-1,-1};
	
	private int addHp = 0;
	private Vector3 HpShowPosition = Vector3.zero;
	private int MissionID = 1;
	private bool isEnd = false;//是否完成关键任务
	private bool isFailed = false;
	
	private int currentMissonValue = 0;
 
	private static UI_Game_Interface gameInterface;
	public UI_Game_Interface getInterface()
	{
		return gameInterface;
	}
 
	public static void RegisterGameInterface(UI_Game_Interface gameInterface)
	{
		LTUIInterface.gameInterface = gameInterface;
	}
	 
	private float score = 0;
	private int coin = 0;
	private int EnemykillValue = 0;
	 
	private int GameState = 0;
	private int GamePreState = 0;
	 
	private AsyncOperation async = null;
	public int payRoleId;
	private int comboValue = 0;
	
	public GameObject effection;
	private Vector3 skillzhakai = Vector3.zero;
	 
	//当前英雄等级
	private int heroskillLevel = 0;
	//当前英雄技能
	private int heroskillType = 0;
 
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
 
		IsSoundOn = PaymentManager.instance.paymentSdk.isMusic();
 
 
		if( getHeroLevel(100) <= 0)
		{
			setHeroUnlock(100);
		}
		
		RefreshRoleAttack();
		RefreshRoleMaxHP();
		RefreshRoleSkillCost();
		RefreshRoleToolsTime();
	}
	 
	public string GetAboutInfo()
	{
		if(AldeniaManager.instance.aldeniaSDK.IsCM() || AldeniaManager.instance.aldeniaSDK.IsCMMM())
		{
			return "游戏名称：铠甲勇士之英雄传说\n\n游戏类型：动作跑酷\n\n发行商：星辰示例工作室\n\n客服电话：4000000000\n\nE-mail：support@studio.example";
		}else if(AldeniaManager.instance.aldeniaSDK.IsCU())
		{
			return "游戏名称：铠甲勇士之英雄传说\n\n游戏类型：动作跑酷\n\n发行商：星辰示例工作室\n\n客服电话：4000000000\n\nE-mail：support@studio.example\n\n免责声明：本游戏的版权归星辰示例工作室所有，游戏中的文字、图片等内容均为游戏版权所有者的个人态度或立场，中国联通对此不承担任何法律责任。";
		}else if(AldeniaManager.instance.aldeniaSDK.IsCX())
		{
			return "游戏名称：铠甲勇士之英雄传说\n\n游戏类型：动作跑酷\n\n发行商：星辰示例工作室\n\n客服电话：4000000000\n\nE-mail：support@studio.example\n\n免责声明：本游戏的版权归星辰示例工作室所有,游戏中的文字、图片等内容均为游戏版权所有者的个人态度或立场，炫彩公司对此不承担任何法律责任。";
		}else
		{
			return "游戏名称：铠甲勇士之英雄传说\n\n游戏类型：动作跑酷\n\n发行商：星辰示例工作室\n\n客服电话：4000000000\n\nE-mail：support@studio.example";
		}
	}
	
	//游戏帮助
	public string GetHelpInfo()
	{
		return "    1.在障碍关，向左移动屏幕，操控角色向左滑动，向右滑动屏幕，操控角色向右滑动。向上滑动，角色跳起，向下滑动，角色下滑；\n\n    2.怪物关卡，滑动敌人身体进行攻击；\n\n    3.请尽可能跑的更远，击败更多的敌人，以获得更高的分数奖励；\n\n    4.每个铠甲勇士均有自己的专属武器和技能，请尽一切努力，获得它们。";
	}
 
	//获得任务状态	
	public UIStateSet getMissionState(int role,int EquipID)
	{
		int state = int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("MissionState_"+role+"_"+EquipID), MD5Code.Encode("0"))) );
		if(role==0&&EquipID ==0&&state==0)
		{
			state = (int)UIStateSet.Open;
		}
		switch(state)
		{
			case (int)UIStateSet.Open:
				return UIStateSet.Open;
			case (int)UIStateSet.Complete:
				return UIStateSet.Complete;
			default:
				return UIStateSet.Open;
		}
	}
	//设置任务状态
	public void setMissionState(int role,int EquipID,UIStateSet Completestate)
	{
		int state = (int)Completestate;
		switch(Completestate)
		{
			case UIStateSet.Open:
				state = (int)UIStateSet.Open;
				break;
			case UIStateSet.Close:
				state = (int)UIStateSet.Close;
				break;
			case UIStateSet.Complete:
				state = (int)UIStateSet.Complete;
				break;
			default:
				state = (int)UIStateSet.Close;
				break;
		}
		PlayerPrefs.SetString(MD5Code.Encode("MissionState_"+role+"_"+EquipID), MD5Code.Encode(state.ToString()));
	}
	
	//获得总任务
	public int getCurrentMissionNum(int heroID,int ItemId,string desc,int conditionIndex)
	{	
		int missonValue = 0;
		if(instance.isCurHeroUnlock(heroID)){
			missionType type =UIMissionSystem.instance.getCurrentMissionType(desc);
			missonValue = getCurrentMissionTypeValue(heroID,type);
		}
		return missonValue;
	}
	
	//记录任务总数,因为当前是没有破备的时候短暂的单独计数的
	public void addcurMission(int heroID,int ItemId,int conditionIndex,string desc)
	{
		heromission[heroID,ItemId,conditionIndex] = getCurrentMissionNum(heroID,ItemId,desc,conditionIndex);
		setcurMission(heroID,ItemId,conditionIndex,heromission[heroID,ItemId,conditionIndex]+1);
	}
	
	//记录任务总数,因为当前是没有破备的时候短暂的单独计数的
	public void setcurMission(int heroID,int ItemId,int conditionIndex,int missionvalue)
	{
		heromission[heroID,ItemId,conditionIndex] = missionvalue;
		
		PlayerPrefs.SetString(MD5Code.Encode("heromission"+heroID+"_"+ItemId+"_"+conditionIndex),MD5Code.Encode(missionvalue.ToString()));
		Debug.Log("setcurMission:"+heroID+"_"+ItemId+"_"+conditionIndex+"Value:"+missionvalue);
	}
	
	/// <summary>
	/// 得到总的任务
	/// </summary>
	public int getMissionTotalNum(int mission_index)
	{	
		return UIReadData.instance.mission_cons[mission_index].mission_value;
	}
	
	/// <summary>
	/// Determines whether this instance is mission complete the specified heroID ItemId conditionIndex.
	/// 没有完成任务就不会改变
	/// </summary>
	/// <returns><c>true</c> if this instance is mission complete the specified heroID ItemId conditionIndex; otherwise, <c>false</c>.</returns>
	public bool isMissionComplete(int heroID,int ItemId,string desc,int conditionIndex)
	{
		return getCurrentMissionNum(heroID,ItemId,desc,conditionIndex)>=getMissionTotalNum(conditionIndex);
	}
	
	/******************游戏数值设置与修改**********************/
	 
	//设置距离
	public void setDistance(int disvalue)
	{
		distance = disvalue;
	}
	//加分数
	public void addScore(float scorevalue)
	{
		score = scorevalue;
	}
	
	//加杀敌数量
	public void addKillNumber(int killvalue)
	{
		EnemykillValue = killvalue;
	}
	
	//设置钻钻
	public void setHeroDiamonts(int diamonts)
	{
		AddPlayerCurrency(UICurrencyType.Diamond,diamonts-getHeroDiamonts());
	}
	
	//增加钻钻
	public void addHeroDiamonts(int delta)
	{
		AddPlayerCurrency(UICurrencyType.Diamond,delta);
		
	}
	
	//设置游戏币
	public void setHeroCoins(int number)
	{
		AddPlayerCurrency(UICurrencyType.Coin,number-getHeroCoins());
	}
	
	//增加游戏币
	public void addHeroCoins(int delta)
	{
		AddPlayerCurrency(UICurrencyType.Coin,delta);
	}
	
	//获得刷新次数
	public int getRefreshTime()
	{
		return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("RefreshTime"), MD5Code.Encode("1"))) );
	}
	
	//设置刷新次数
	public void setRefreshTime(int times)
	{
		PlayerPrefs.SetString(MD5Code.Encode("RefreshTime"),MD5Code.Encode(times.ToString()));
	}
	
	//获得英雄技能刷新
	public int getHeroRefreshTime(int hero,int skillindex)
	{
		return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("RefreshTime_"+hero+"_"+skillindex), MD5Code.Encode("0"))) );
	}
	
	//设置英雄技能刷新
	public void setHeroRefreshTime(int hero,int skillindex,int times)
	{
		PlayerPrefs.SetString(MD5Code.Encode("RefreshTime_"+hero+"_"+skillindex),MD5Code.Encode(times.ToString()));
	}
	
	//设置游戏当前状态
	public void setState(int gamestate)
	{
		GamePreState = GameState;
		GameState = gamestate;
	}
 
	public int getPreState()
	{
		return GamePreState;
	}
	
	//暂停游戏运行
	public void setGameRunPause(bool pauseGame)
	{
		isGamePause = pauseGame;
	}
	//获得游戏的暂停状态
	public bool getGamePauseState()
	{
		return isGamePause;
	}
	 
	//游戏结束
	public bool isGameOver()
	{
		return gameInterface.ShowFailDialog();
	}
	 
	//加载游戏场景
	public void LoadGameScene()
	{
	 
	}
	 
	/// <summary>
	/// Gotos the menu scene.
	/// 主场景切换
	/// </summary>
	/// <param name='towhere'>
	/// Towhere.
	/// </param>
	public void GotoMenuScene(string towhere)
	{
		StartCoroutine(LoadMenuScene(towhere));
	}
	 
	IEnumerator LoadMenuScene(string towhere)
	{
		UIManager.instance.ShowPanel("LoadingGameResourcePanel", 0);
		LTUIInterface.instance.setState(4);
		async = Application.LoadLevelAsync("mainmenu");
	    yield return async;
	}
	 
	/// <summary>
	/// Gets the level load progress.
	/// 为了加载界面，获得场景切换的进度
	/// </summary>
	/// <returns>
	/// The level load progress.
	/// </returns>
	public float GetLevelLoadProgress()
	{
		return async.progress;
	}
	 
	public void setCurrentMissonValue(int value)
	{
 
	}
	 
	//购买砖石
	/// <summary>
	/// Pays the coin.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='values'>
	/// Values.
	/// </param>
	public void PayAddCurrency(UICurrencyType type, int values)
	{
	}
	 
	/// <summary>
	/// Pays the unlock role.
	/// </summary>
	/// <param name='roleId'>
	/// Role identifier.
	/// </param>
	public void PayUnlockRole(int roleId)
	{
	}
	 
	/// <summary>
	/// Pays the buy diamond.
	/// 购买钻钻
	/// </summary>
	/// <param name='diamondreturn'>
	/// Diamondreturn.
	/// </param>
	public void PayBuyDiamond(int diamondreturn)
	{
	}
	
	/// <summary>
	/// Pays the buy hero update.
	/// 直接购买英雄
	/// </summary>
	/// <param name='tolevel'>
	/// Tolevel.
	/// </param>
	/// <param name='hero'>
	/// Hero.
	/// </param>
	public void PayBuyHeroUpdate(int tolevel,int hero, bool ismax)
	{
	}
	
	/// <summary>
	/// Pays the buy all equip.
	/// 购买所有的装备
	/// </summary>
	public void PayAllEquip()
	{
	}
	
	/// <summary>
	/// Pays the buy skill refresh.
	/// 直接购买技能刷新
	/// </summary>
	public void PayBuySkillRefresh()
	{
	}
 
	/// <summary>
	/// Pays the buy hero skill update.
	/// 购买技能
	/// </summary>
	/// <param name='addlevel'>
	/// Addlevel.
	/// </param>
	/// <param name='hero'>
	/// Hero.
	/// </param>
	public void PayBuyHeroSkillUpdate(int addlevel,int hero)
	{
	}
	
	
	/// <summary>
	/// Pays the buy coin.
	/// 直接购买金币
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='coinIndex'>
	/// Coin index.
	/// </param>
	public void PayBuyCoins(UICurrencyType type,int coinIndex)
	{
	}
	 
	//直接复活
	public void PayPlayerResurrection()
	{
	}
	
	//继续购买
	/// <summary>
	/// Pays the player check after.
	/// </summary>
	public void PayPlayerCheckAfter()
	{
	}
	
	/// <summary>
	/// 限时任务自动完成
	/// </summary>
	public void PlayerEquipQuickAchieve(int heroID,int ItemID)
	{
		setMissionState(heroID,ItemID,UIStateSet.Complete);
		needDriftWords = true;
		if(instance.getState()==(int)global::GameState.Step_TheEquipList)
		{
			UIItemDescription.instance.TimeToGetAllReward();
			UIItemDescription.instance.FlushAll();
		}else if(instance.getState()==(int)global::GameState.Step_TheHero||instance.getState()==(int)global::GameState.Step_EquipEnd)
		{
			UIUpdateHero.instance.FlushAll();
			UIGameRun.instance.FlushAll();
			UIGameRunUpdateItem.instance.TimeToGetAllReward();
			UIGameRunUpdateItem.instance.FlushAll();
		}
		needDriftWords = false;
	}
	 
	public void PayPlayerQuickAchieve(int roleID, int itemiD)
	{
	}
	//更新英雄等级
	public void PlayerUpdateLevel(int addlevel)
	{
		Debug.Log("开始升级咯~~~~");
	
		addHeroLevel(DataController.instance.CurSelectRoleIdInUI, addlevel);
		UIGameDieOver.RefreshItemState();
		needDriftWords = true;
		if(instance.getState()==(int)global::GameState.Step_Update_Level)
		{
			UIUpdateRoleProperty.instance.FlushAll();
			UIUpdateHero.instance.FlushAll();
		}else if(instance.getState()==(int)global::GameState.Step_EquipEnd||instance.getState()==(int)global::GameState.Step_TheHero)
		{
			UIUpdateHero.instance.FlushAll();
			UIGameRun.instance.FlushAll();
			UIManager.instance.GetPanel("GameRunUpdateRolePanel").SendMessage("FlushAll");
		}
		
		needDriftWords = false;
		setSkillNone(false);
	}
	 
	//更新英雄技能等级,addlevel,是直接直到多少级
	public void PlayerUpdateSkillLevel(int addSkilllevel)
	{
		Debug.Log("开始升级咯~~~~");
	
		int skillindex = UISkillUpdateProperty.instance.skillUpdateIndex;
		addHeroSkillLevel(DataController.instance.CurSelectRoleIdInUI,addSkilllevel,skillindex);
		
		needDriftWords = true;
		if(instance.getState() == (int)global::GameState.Step_Update_Skill)
		{
			UISkillUpdateProperty.instance.FlushAll();
			UIUpdateHero.instance.FlushAll();
		}
		else if(instance.getState() == (int)global::GameState.Step_GameRunSkillUpdate)
		{
			UISkillUpdateProperty.instance.FlushAll();
		}
		needDriftWords = false;
	}
	 
	//直接购买技能刷新
	public void PlayerRefreshSkill()
	{
		if(instance.getState() == (int)global::GameState.Step_SkillMenu)
		{
			UIManager.instance.GetPanel("SkillClickToPanel").SendMessage("PaymentFlush");
			
		}else if(instance.getState() == (int)global::GameState.Step_GameRunSkill)
		{
			UIManager.instance.GetPanel("GameRunUpdateSkillPanel").SendMessage("PaymentFlush");
		}
	}
	 
	//直接增加道具
	public void PlayerAddTools(UICurrencyType type,int num)
	{
		if(type == UICurrencyType.Tools_all)
		{
			AddPlayerCurrency(UICurrencyType.Tools1_Protect,num);
			AddPlayerCurrency(UICurrencyType.Tools3_DoubleAttack,num);
			AddPlayerCurrency(UICurrencyType.Tools4_HpRecovery,num);
			AddPlayerCurrency(UICurrencyType.Tools5_YijiBisha,num);
		}
		else{
			AddPlayerCurrency(type,num);
		}
		
		GameObject shopPanel = UIManager.instance.GetPanel("GameRunToolsShopPanel");
		if(shopPanel != null )
		{
			UIGameRunToolsShop s = shopPanel.GetComponent<UIGameRunToolsShop>();
			if( s!= null )
			{
				s.FlushAll();
			}
		}
		UIGameRun.instance.FlushAll();
	}
	 
	//直接解锁角色
	public void UnlockHeroAtonce(int heroID)
	{
		setHeroUnlock(heroID);
		setMissionState(heroID,0,UIStateSet.Open);
	}
	 
	/// <summary>
	/// Raises the unlock hero event.
	/// </summary>
	/// <param name='heroID'>
	/// Hero I.
	/// </param>
	public void OnUnlockHero(int heroID)
	{
		PayUnlockRole(heroID);
	}
	
	/// <summary>
	/// Checks the need drift words.
	/// 测试不同平台的飘字效果
	/// </summary>
	/// <returns>
	/// The need drift words.
	/// </returns>
	public bool CheckNeedDriftWords()
	{
		return needDriftWords;
	}
	 
	
	//直接复活
	public void PlayerResurvation()
	{
	}
	
	//继续游戏
	public void PlayerCheckAfter()
	{
	}
	
	/// <summary>
	/// Adds the currency.
	/// 增加玩家的金钱
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='num'>
	/// Number.
	/// </param>
	public void AddPlayerCurrency(UICurrencyType type, int num)
	{
		int currencyNum = GetPlayerCurrency(type);
		if(currencyNum <-num)
		{
			num = -currencyNum;
		}
		PlayerPrefs.SetString(MD5Code.Encode("Currency"+type),MD5Code.Encode((currencyNum+num).ToString()));
	}
	
	//获得某个道具的数量
	public int GetPlayerCurrency(UICurrencyType type)
	{
		if(type==UICurrencyType.Coin)
		{
			return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("Currency"+type), MD5Code.Encode("1000"))) );
		}
		else if(type == UICurrencyType.Diamond)
		{
			return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("Currency"+type), MD5Code.Encode("10"))) );
		}
		else if(type ==UICurrencyType.Tools1_Protect|| type == UICurrencyType.Tools3_DoubleAttack|| type ==UICurrencyType.Tools4_HpRecovery|| type == UICurrencyType.Tools5_YijiBisha)
		{
			return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("Currency"+type), MD5Code.Encode("1"))) );
		}
		else{
			if(Application.platform ==RuntimePlatform.WindowsEditor)
			{
				if(type == UICurrencyType.Red_Rune || type == UICurrencyType.Yellow_Rune || type == UICurrencyType.Cyan_Blue_Rune || type == UICurrencyType.Green_Rune)
				{
					return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("Currency"+type), MD5Code.Encode("6"))) );
				}else if(type == UICurrencyType.Blue_Rune)
				{
					return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("Currency"+type), MD5Code.Encode("0"))) );
				}
			}
			else{
				return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("Currency"+type), MD5Code.Encode("0"))) );
			}
		}
		return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("Currency"+type), MD5Code.Encode("0"))) );
	}
	 
	//消耗某个道具,返回是否成功
	public bool CostCurrency(UICurrencyType type, int num)
	{
		if(GetPlayerCurrency(type)>=num)
		{
			AddPlayerCurrency(type,-num);
			return true;
		}else{
			return false;
		}
	}
	 
	//获得当前距离
	public int getDistance(int disvalue) {
		return distance;
	}
	//获得当前分数
	public float getScore() {
		return score;
	}
	//获得狼的杀死数量
	public int getKillNumber() {
		return gameInterface.KillEnemysCount();
	}
	 
	//获得剩余钻钻
	public int getHeroDiamonts()
	{
		return GetPlayerCurrency(UICurrencyType.Diamond);
	}
	 
	//获得剩余的游戏币
	public int getHeroCoins()
	{
		if(!PlayerPrefs.HasKey("CurrencyCoin"))
		{
			AddPlayerCurrency(UICurrencyType.Coin,1000);
		}
		return GetPlayerCurrency(UICurrencyType.Coin);
	}
	 
	//获得剩余的生命
	public int getHeroLeftLife()
	{
		return gameInterface.Armor();
	}
	 
	//获得当前的英雄技能等级
	public int getHeroSkillLevel(int heroId,int skillIndex)
	{
		heroskillLevel = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("heroskillLevel"+heroId+"_"+skillIndex), MD5Code.Encode("-1"))));
		return heroskillLevel;
	}
	 
	//获得当前的英雄技能
	public UISkillType getHeroSkillType(int heroId,int skillIndex)
	{
		heroskillType = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("heroskillType"+heroId+"_"+skillIndex), MD5Code.Encode("-1"))));
		if(heroskillType != -1)
		{
			return (UISkillType)skilltype[heroskillType];
		}else{
			return UISkillType.Skill_null;	
		}
	}
	 
	public int GetShowCoin()
	{
		return (int)gameInterface.CurCoin();
	}
	 
	public int GetShowEnemykill()
	{
		return gameInterface.KillEnemysCount();
	}
	 
	public int GetShowMaxCombo()
	{
		return 0;
	}
	 
	public int GetShowDistance()
	{
		return (int)gameInterface.CurDistance();
	}
	 
	//获得当前状态
	public int getState()
	{
		return GameState;
	}
	 
	//获得游戏暂停等级需要跳转的页面
	public int getPauseUpdateGoto(int herolevel)
	{
		return 1;	
	}
	 
	public void reduceCurrentMissionTypeValue(int heroID,missionType type,int reducevalue)
	{
		switch(type)
		{
			case missionType.Mission_CoinNum:
				AddPlayerCurrency(UICurrencyType.Coin,-reducevalue);
				break;
			case missionType.Mission_Rune_Red:
				AddPlayerCurrency(UICurrencyType.Red_Rune,-reducevalue);
				break;
			case missionType.Mission_Rune_Yellow:
				AddPlayerCurrency(UICurrencyType.Yellow_Rune,-reducevalue);
				break;
			case missionType.Mission_Rune_Blue:
				AddPlayerCurrency(UICurrencyType.Blue_Rune,-reducevalue);
				break;
			case missionType.Mission_Rune_Green:
				AddPlayerCurrency(UICurrencyType.Green_Rune,-reducevalue);
				break;
			case missionType.Mission_Rune_Cyan_blue:
				AddPlayerCurrency(UICurrencyType.Cyan_Blue_Rune,-reducevalue);
				break;
			case missionType.Mission_RunDistance:

				break;
			case missionType.Mission_MaxKillEnemy:
				
				break;
			case missionType.Mission_MaxKillEnemy_Wolf:
				
				break;
			case missionType.Mission_MaxKillEnemy_Ghoul:
				
				break;
			case missionType.Mission_MaxKillEnemy_Tree:
				
				break;
			case missionType.Mission_MaxScore:
				
				break;
			case missionType.Mission_MaxCombo:
				
				break;
			case missionType.Mission_RoleLevel:
				
				break;
			case missionType.Mission_GetOwnSkillNum:
				
				break;
			case missionType.Mission_OwnSkillLevel_To2:
				
				break;
			case missionType.Mission_EitherskillOpen:
				
				break;
		}
	}
	 
	//获得今日的任务数量
	public int getCurrentMissionTypeValue(int heroID,missionType type)
	{
		int missonValue = -1;
		switch(type)
		{
			case missionType.Mission_CoinNum:
				missonValue = GetPlayerCurrency(UICurrencyType.Coin);
				break;
			case missionType.Mission_Rune_Red:
				missonValue = GetPlayerCurrency(UICurrencyType.Red_Rune);
				break;
			case missionType.Mission_Rune_Yellow:
				missonValue = GetPlayerCurrency(UICurrencyType.Yellow_Rune);
				break;
			case missionType.Mission_Rune_Blue:
				missonValue = GetPlayerCurrency(UICurrencyType.Blue_Rune);
				break;
			case missionType.Mission_Rune_Green:
				missonValue = GetPlayerCurrency(UICurrencyType.Green_Rune);
				break;
			case missionType.Mission_Rune_Cyan_blue:
				missonValue = GetPlayerCurrency(UICurrencyType.Cyan_Blue_Rune);
				break;			
			case missionType.Mission_RoleLevel:
				missonValue = instance.getHeroLevel(heroID);
			break;
			case missionType.Mission_GetOwnSkillNum:
			{
				int Skillcount = 0;
				for(int i=0;i<2;i++){
					UISkillType skill = instance.getHeroSkillType(heroID,i);
					if(skill==UISkillType.Specific_1||skill == UISkillType.Specific_2)
					{
						Skillcount++;
					}
				}
				missonValue = Skillcount;
			}
				break;
			case missionType.Mission_OwnSkillLevel_To2:
			{
				int Skillcount = 0;
				for(int i=0;i<2;i++)
				{
					UISkillType skill = instance.getHeroSkillType(heroID,i);
					
					if((skill == UISkillType.Specific_1||skill == UISkillType.Specific_2)&&instance.getHeroSkillLevel(heroID,i)>=MaxSkillLevel-1){
						Skillcount++;
					}
				}
				missonValue = Skillcount;
			}
			break;
			case missionType.Mission_EitherskillOpen:
			{
				int Skillcount = 0;
				for(int i=0;i<2;i++)
				{
					UISkillType skill = instance.getHeroSkillType(heroID,i);
					
					if( skill != UISkillType.Skill_null){
						Skillcount++;
					}
				}
				missonValue = Skillcount;
			}
			break;
			//任务
			
			case missionType.Mission_RunDistance:
				missonValue = (int)gameInterface.CurDistance();
				break;
			case missionType.Mission_MaxKillEnemy:
				missonValue = gameInterface.KillEnemysCount();
				break;
			case missionType.Mission_MaxKillEnemy_Wolf:
				missonValue = gameInterface.WolfCount();
				break;
			case missionType.Mission_MaxKillEnemy_Ghoul:
				missonValue = gameInterface.ShiguiCount();
				break;
			case missionType.Mission_MaxKillEnemy_Tree:
				missonValue = gameInterface.ShuguaiCount();
				break;
		}
		return	missonValue;
	}
	 
	/// <summary>
	/// Continues the game.
	/// 游戏继续的情况！！！！！！
	/// </summary>
	public void ContinueGame()
	{
		gameInterface.Revive();
	}
	 
	//获得道具的持续使用时间
	public float getToolsUseTime(UICurrencyType Toolindex)
	{
		float missonValue = -1.0f;
		missonValue = gameInterface.GetItemValue(Toolindex);
		return missonValue;
	}
 
	//吸金功能
	public void OnClickTools_Double_Attack()
	{
	}
	 
	//吸星功能
	public void OnClickTools_Wudi()
	{
	}
	
	/// <summary>
	/// Ons the click tools_ protect.
	/// 防护功能
	/// </summary>
	public void OnClickTools_Protect()
	{
	}
	 
	//体力恢复
	public void OnClickTools_HpRecovery()
	{
	}
	 
	//获得技能的使用时间
	public float getSkillsUseTime(int heroID,int index)
	{
		float missonValue = -1.0f;
		switch(index)
		{
			case 0:
				break;
			case 1:
				break;
		}
		return missonValue;
	}
	 
	//提示窗口的index
	public int getTipsShowIndex()
	{
		return tipsIndex;
	}
	 
	//设置提示index
	public void setTipsShowIndex(int index)
	{
		tipsIndex = index;
	}
	 
	//是否时间连击数结束
	public bool isComboTime()
	{
		return combonow;
	}
	//是否时间连击数结束
	public void setComboTime(bool Istime)
	{
		combonow=Istime;	
	}
	 
	//连击数
	public int getComboValue()
	{
		return comboValue;
	}
	 
	//连击数
	public void setComboValue(int valuec)
	{
		comboValue = valuec;
	}
	 
	public void setoperateEffectionObj(GameObject obj)
	{
		effection = obj;	
	}
	//获得效果
	public GameObject operateEffectionObj()
	{
		return effection;
	}
	//是否启动操作符
	public int isTimeToInstructGame()
	{
		return GameInstructIndex;
	}
	//是否启动操作符
	public void setInstructGame(int index)
	{
		GameInstructIndex =index;
	}
	//角色受伤害
	public bool isRoleHurt()
	{
		return ishurt;
	}
	//角色受伤害
	public void setRoleHurt(bool hurtornot)
	{
		ishurt = hurtornot;
	}
	 
	//获得UI资源的宽高
	public int[] getResoureWH()
	{
		return new int[]{UIconfig.UI_WIDTH,UIconfig.UI_HEIGHT};
	}
	 
	//是否处于掉钱的时刻
	public bool getIsBombCoin()
	{
		return isBombCoinTime;
	}
	 
	//设置掉钱的时刻
	public void setBombCoin(bool bombtime)
	{
		isBombCoinTime= bombtime;
	}
	 
	//获得掉钱的位置
	public Vector3 GetBombCoinPosition()
	{
		return coinposition;
	}
	//设置掉钱的位置
	public void setBombCoinPosition(Vector3 position)
	{
		coinposition = position;
	}
	 
	//获得吸血的时刻
	public bool getBiaoXue()
	{
		return isBiaoXueTime;
	}
	//设置吸血的时刻
	public void setBiaoXue(bool biaoxue)
	{
		isBiaoXueTime = biaoxue;
	}
	 
	//获得吸血的位置
	public Vector3 GetBiaoXuePosition()
	{
		return biaoxueposition;
	}
	//设置吸血的位置
	public void setBiaoXuenPosition(Vector3 position)
	{
		biaoxueposition = position;	
	}
	 
	//获得技能时间
	public bool getIsSkillAddTime()
	{
		return isSkillshowtime;
	}
	//设置技能时间
	public void SetSkillAddTime(bool showtime)
	{
		isSkillshowtime = showtime;
	}
	 
	//设置技能的位置
	public void setSkillAddPosition(Vector3 newposition)
	{
		skillzhakai = newposition;
	}
	 
	//获取技能的位置
 
	public Vector3 getSkillAddPosition()
	{
		return skillzhakai;
	}
	 
	//获取爆炸技能是否存在
	public void setSkillNone(bool isskillNone)
	{
		isSkillthere = !isskillNone;
	}
	 
	public bool getSkillNone()
	{
		return isSkillthere;
	}
	 
	//获得获得宝箱的数量
	public int getBaoxiangNum()
	{
		return int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("RoleBaoxiang"), MD5Code.Encode("0"))) );
	}
	 
	//设置获得宝箱的数量
	public void setBaoxiangNum(int addnum)
	{
		int temp = int.Parse( MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("RoleBaoxiang"), MD5Code.Encode("0"))) );
		if(temp <-addnum)
		{
			addnum = -temp;
		}
		PlayerPrefs.SetString(MD5Code.Encode("RoleBaoxiang"), MD5Code.Encode((addnum+temp).ToString()));
	}
	 
//宝箱
 
	public bool getBaoxiangTime()
	{
		return isBaoxiangTime;
	}
	 
	public void setBaoxiangTime(bool timeShow)
	{
		isBaoxiangTime = timeShow;
	}
	 
	public Vector3 GetBaoXiangPosition()
	{
		return Baoxiang_position;
	}
	 
	public void SetBaoXiangPosition(Vector3 position)
	{
		Baoxiang_position = position;
	}
	 
//掉血量
 
	public int getHpdropValue()
	{
		return DropHpValue;
	}
	 
	public void setHpdropValue(int Hpvalue)
	{
		DropHpValue = Hpvalue;
	}
	 
	public Vector3 GetHpDropPosition()
	{
		return HpDropP;
	}
	 
	public void SetHpDropPosition(Vector3 DropPosition)
	{
		HpDropP = DropPosition;
	}
	 
//属性添加
	 
	//物理攻击力
	/// <summary>
	/// Sets the role attack.
	/// </summary>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	/// <param name='curattackValue'>
	/// Curattack value.
	/// </param>
	public void setRoleAttack(int roleID,int[] curattackValue)
	{
		int finalRoleId = ValidateRoleId(roleID);
 
		for(int i=100;i<100+UIconfig.RoleMax;i++)
		{
			if(finalRoleId == i)
			{
				PlayerPrefs.SetString(MD5Code.Encode("heroAttackAdd_"+i), MD5Code.Encode(curattackValue[i-100].ToString()));
				return;
			}
		}
	}
	
	/// <summary>
	/// Resets the role add attack.
	/// 为了计算效果，可穿戴的装切换去除掉
	/// </summary>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	public void ResetRoleAddAttack(int roleID)
	{
		roleID = ValidateRoleId(roleID);
		UIconfig.EquipAttackAdd[roleID-100] =0;
		PlayerPrefs.SetString(MD5Code.Encode("heroAttackAdd_"+(roleID)), MD5Code.Encode(UIconfig.EquipAttackAdd[roleID-100].ToString()));
	}
	
	/// <summary>
	/// Gets the role attack.
	/// 得到攻击值
	/// </summary>
	/// <returns>
	/// The role attack.
	/// </returns>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	public int getRoleAttack(int roleID,int level)
	{
		int finalRoleId = ValidateRoleId(roleID);
		int curAttackValue = 0;
		
		for(int i=100;i<100+UIconfig.RoleMax;i++)
		{
			if(i ==finalRoleId)
			{
				UIconfig.EquipAttackAdd[i - 100] = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("heroAttackAdd_"+i), MD5Code.Encode("0"))));
				for(int j=0;j<6;j++)
				{
					if(j == level)
					{
						curAttackValue = curAttackValue+UIconfig.AttackAdd[i-100,j]+UIconfig.EquipAttackAdd[i-100];
						break;
					}
				}
				break;
			}
		}
		return curAttackValue;
	}
	
	public void RefreshRoleAttack()
	{
		int[] curAttackValue = new int[UIconfig.RoleMax];
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			UIconfig.EquipAttackAdd[i] = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("heroAttackAdd_"+(i+100)), MD5Code.Encode("0"))));
		}
	}
	
	//生命值
	public void setRoleMaxHp(int roleID,int[] curMaxHPValue)
	{
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			if(roleID ==i)
			{
				PlayerPrefs.SetString(MD5Code.Encode("heroMaxHp_"+i), MD5Code.Encode(curMaxHPValue[i].ToString()));
				return;
			}
		}
	}
	
	//生命值
	public int getRoleMaxHp(int roleID,int level)
	{
		int finalMaxHP = 0;
		
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			if(i == roleID)
			{
				for(int j=0;j<6;j++)
				{
					if(j == level)
					{
						finalMaxHP = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("heroMaxHp_"+i+"_"+j), MD5Code.Encode(UIconfig.MaxHP[i,j].ToString()))));
						UIconfig.MaxHP[i,j] = finalMaxHP;
						break;
					}
				}
			}
		}
		return finalMaxHP;
	}
	
	/// <summary>
	/// Gets the current role max hp.
	/// 获得英雄当前的最大血量值
	/// </summary>
	/// <returns>
	/// The current role max hp.
	/// </returns>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	/// <param name='roleLevel'>
	/// Role level.
	/// </param>
	public int getCurrentRoleMaxHp(int roleID,int roleLevel)
	{
		roleID = roleID-100;
		int finalMaxHP = getRoleMaxHp(roleID,roleLevel)+GetEquipOnMaxHp(roleID);
		return finalMaxHP;
	}
	
	/// <summary>
	/// Refreshs the equip on max hp.
	/// 刷新装备的强化之前重置效果
	/// </summary>
	public void ResetEquipOnMaxHp(int roleID)
	{
		
		EquipOnAddroleHp[roleID] = 0;
		PlayerPrefs.SetString(MD5Code.Encode("EquipOnMaxHp_"+roleID), MD5Code.Encode(EquipOnAddroleHp[roleID].ToString()));
	}
	
	/// <summary>
	/// Sets the current equip on max hp.
	/// 刷新装备的强化
	/// </summary>
	/// <returns>
	/// The current equip on max hp.
	/// </returns>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	/// <param name='addValue'>
	/// Add value.
	/// </param>
	public void AddEquipOnMaxHp(int roleID,int addValue)
	{
		int oldvalue = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("EquipOnMaxHp_"+roleID), MD5Code.Encode("0"))));
		
		EquipOnAddroleHp[roleID] = oldvalue+addValue;
		if(EquipOnAddroleHp[roleID]<0)
		{
			EquipOnAddroleHp[roleID] =0;
		}
		PlayerPrefs.SetString(MD5Code.Encode("EquipOnMaxHp_"+roleID), MD5Code.Encode(EquipOnAddroleHp[roleID].ToString()));
	}
	
	/// <summary>
	/// Gets the current equip on max hp.
	/// 获得装备的额外强化
	/// </summary>
	/// <returns>
	/// The current equip on max hp.
	/// </returns>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	public int GetEquipOnMaxHp(int roleID)
	{
		EquipOnAddroleHp[roleID] = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("EquipOnMaxHp_"+roleID), MD5Code.Encode("0"))));
		return EquipOnAddroleHp[roleID];
	}
	
	public void RefreshEquipOnMaxHp()
	{
		int[,] curMaxHp = new int[UIconfig.RoleMax,6];
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			EquipOnAddroleHp[i] = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("EquipOnMaxHp_"+i), MD5Code.Encode(EquipOnAddroleHp[i].ToString()))));
		}
	}
	
	//获得目前角色的实际攻击
	public int GetRoleCurrentAttack(int skillIndex)
	{
		int roleID = DataController.instance.CurSelectRoleIdInUI;
		Item item =ItemManager.instance.GetItem(roleID);
		
		int arrayroleId = roleID-100;
		int skillLevel =0;
		int skillAttack = 0;
		if(skillIndex == -1)
		{
			skillAttack = getRoleAttack(roleID,item.Level);
		}else{
			UISkillType type = instance.getHeroSkillType(roleID,skillIndex);
			int index = (int)type-1;
			
			if(type == UISkillType.Specific_1 || type == UISkillType.Specific_2)
			{
				skillLevel = getHeroSkillLevel(roleID,skillIndex);
			}
			
			skillAttack = getRoleAttack(roleID,item.Level)+UIconfig.skillupdateAttack[arrayroleId,index,skillLevel];
		}
		return skillAttack;
	}
	
	/// <summary>
	/// Gets the enemy died add value.
	/// 增加敌人死亡之后加值的接口
	/// </summary>
	/// <returns>
	/// The enemy died add value.
	/// </returns>
	public int getEnemyDiedAddValue()
	{
		return DiedAddValue;
	}
	
	/// <summary>
	/// Sets the enemy died add value.
	/// </summary>
	/// <param name='addValue'>
	/// Add value.
	/// </param>
	public void setEnemyDiedAddValue(int addValue)
	{
		DiedAddValue = addValue;
	}
	 
	public void setLittleMapShow(UILittleMapState isshow)
	{
		showLittleMap = isshow; 
	}
	public UILittleMapState getLittleMapShow()
	{
		return showLittleMap;
	}
	 
	/// <summary>
	/// Gets the index of the xiala kuang.
	/// </summary>
	/// <returns>
	/// The xiala kuang index.
	/// </returns>
	public int getXiaLaKuang()
	{
		return xialaKuangIndex;
	}
	
	/// <summary>
	/// Sets the index of the xiala kuang.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	public void setXiaLaKuang(UIStoryType index)
	{
		xialaKuangIndex =(int)index-1;
	}
	
	/// <summary>
	/// Gots the index of the left button.
	/// </summary>
	/// <returns>
	/// The left button index.
	/// </returns>
	public int GetLeftBtnIndex()
	{
		return LeftButtonIndex;
	}
	
	/// <summary>
	/// Sets the index of the left button.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	public void SetLeftBtnIndex(int index)
	{
		LeftButtonIndex = index;
	}
	
	/// <summary>
	/// Runs the click left_ yi ji bi sha.
	/// 运行主界面的左边按钮
	/// </summary>
	public void RunClickLeft_YiJiBiSha()
	{
		gameInterface.RotateIn();
	}
	/// <summary>
	/// Runs the click left_ di ji zhui sha.
	/// </summary>
	public void RunClickLeft_DiJiZhuiSha()
	{
		GameObject shuguai = GameObject.Find("ReverseBoss");
		if(shuguai !=null)
		{
			gameInterface.Dianjizhuisha();
		}
	}
 
	public void RunClickLeft_protect()
	{
		UIManager.instance.GetPanel("GameRunPanel").SendMessage("OnClickTools_Protect");
	}
	
	/// <summary>
	/// Gets the index of the system tips.
	/// </summary>
	/// <returns>
	/// The system tips index.
	/// 返回系统提示状态
	/// </returns>
	public int GetSystemTipsIndex()
	{
		return SystemIndex;
	}
	
	/// <summary>
	/// Sets the index of the system tips.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	public void SetSystemTipsIndex(int index)
	{
		SystemIndex = index;
	}
	
	/// <summary>
	/// Gets the yi ji bi sha.
	/// </summary>
	/// <returns>
	/// The yi ji bi sha.
	/// 是否触发一击必杀
	/// </returns>
	public bool GetYiJiBiSha()
	{
		return YiJiBiSha;
	}
	
	/// <summary>
	/// Sets the yi ji bi sha.
	/// </summary>
	/// <param name='istrue'>
	/// If set to <c>true</c> istrue.
	/// </param>
	public void SetYiJiBiSha(bool istrue)
	{
		YiJiBiSha = istrue;
	}
	
	/// <summary>
	/// Gets the Y JB s_ position.
	/// </summary>
	/// <returns>
	/// The Y JB s_ position.
	/// </returns>
	public Vector3 GetYJBSPosition()
	{
		return YJBS_P;
	}
	
	/// <summary>
	/// Sets the Y JB s_ position.
	/// 获得一击必杀的位置
	/// </summary>
	/// <param name='Position'>
	/// Position.
	/// </param>
	public void SetYJBSPosition(Vector3 Position)
	{
		YJBS_P = Position;
	}
	
	/// <summary>
	/// Gets the chase after distance.
	/// 追击的距离
	/// </summary>
	/// <returns>
	/// The chase after distance.
	/// </returns>
	public int getChaseAfterDistance()
	{
		return ChaseAfterdistance;
	}
	
	/// <summary>
	/// Sets the chase after distance.
	/// 备注增加追击时间，当触发的时候，让系统给出提示，该警告最好是动画的方式
	/// </summary>
	/// <param name='dis'>
	/// Dis.
	/// </param>
	public void setChaseAfterDistance(int dis)
	{
		ChaseAfterdistance = dis;
	}
	
	public void setMaxChaseAfterDistance(int dis)
	{
		UIgameEffect.instance.chasedistance = dis;
		MaxChaseAfterdistance = dis;
	}
	
	
	/// <summary>
	/// Sets the warning.
	/// </summary>
	/// <param name='warning'>
	/// Warning.
	/// </param>
	public void setWarning(bool warning)
	{
		warningTime = warning;
	}
	
	/// <summary>
	/// Gets the warning.
	/// </summary>
	/// <returns>
	/// The warning.
	/// </returns>
	public bool getWarning()
	{
		return warningTime;
	}
	
	/// <summary>
	/// Sets the ready attack.
	/// </summary>
	/// <param name='attack'>
	/// Attack.
	/// </param>
	public void setReadyAttack(bool attack)
	{
		ReadyAttackTime = attack;
		
	}
	
	/// <summary>
	/// Gets the ready attack.
	/// </summary>
	/// <returns>
	/// The ready attack.
	/// </returns>
	public bool getReadyAttack()
	{
		return ReadyAttackTime;
	}
	
	/// <summary>
	/// Sets the ready time.
	/// </summary>
	/// <param name='readytime'>
	/// Readytime.
	/// </param>
	public void setReadyTime(float readytime)
	{
		ReadyTime = readytime;
	}
	
	/// <summary>
	/// Gets the ready time.
	/// </summary>
	/// <returns>
	/// The ready time.
	/// </returns>
	public float getReadyTime()
	{
		return ReadyTime;
	}
	
	/// <summary>
	/// Sets the warning time now.
	/// 提示升级警告的接口
	/// </summary>
	/// <param name='readytime'>
	/// Readytime.
	/// </param>
	public void setWarningTimeNow(bool readytime)
	{
		LevelUpWarning = readytime;
	}
	
	/// <summary>
	/// Gets the warning time now.
	/// </summary>
	/// <returns>
	/// The warning time now.
	/// </returns>
	public bool getWarningTimeNow()
	{
		return LevelUpWarning;
	}
	
	/// <summary>
	/// Sets the warning time.
	/// </summary>
	/// <param name='readytime'>
	/// Readytime.
	/// </param>
	public void setWarningTime(float readytime)
	{
		LevelUpWarningTime = readytime;
	}
	
	/// <summary>
	/// Gets the warning time.
	/// </summary>
	/// <returns>
	/// The warning time.
	/// </returns>
	public float getWarningTime()
	{
		return LevelUpWarningTime;
	}
	
	/// <summary>
	/// Gets the shield time.
	/// </summary>
	/// <returns>
	/// The shield time.
	/// 获得盾牌的时间
	/// </returns>
	public float getShieldTime()
	{
		return UIGameRun.instance.scaleTime;
	}
	
	/// <summary>
	/// Sets the role max H.
	/// 设置英雄的MaxHp
	/// </summary>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	/// <param name='curHPValue'>
	/// Cur H P value.
	/// </param>
	public void setRoleMaxHP(int roleID,int[,] curHPValue)
	{
		for(int i=0;i<curHPValue.Length;i++)
		{
			if(roleID ==i)
			{
				for(int j=0;j<UIconfig.RoleMaxLevel;j++)
				{
					PlayerPrefs.SetString(MD5Code.Encode("heroMaxHP_"+i+"_"+j), MD5Code.Encode(curHPValue[i,j].ToString()));
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// Gets the role max H.
	/// 获得当前英雄的生命值
	/// </summary>
	/// <returns>
	/// The role max H.
	/// </returns>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	/// <param name='level'>
	/// Level.
	/// </param>
	public int getRoleMaxHP(int roleID,int level)
	{
		int curHPValue = 0;
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			if(i == roleID)
			{
				for(int j=0;j<UIconfig.RoleMaxLevel;j++)
				{
					if(j == level)
					{
						curHPValue = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("heroMaxHP_"+i+"_"+j), MD5Code.Encode("0"))));
						UIconfig.MaxHP[i,j] = curHPValue;
						break;
					}
				}
			}
		}
		return curHPValue;
	}
	
	public void RefreshRoleMaxHP()
	{
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			for(int j=0;j<UIconfig.RoleMaxLevel;j++)
			{
				UIconfig.MaxHP[i,j] = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("heroMaxHP_"+i+"_"+j), MD5Code.Encode(UIconfig.MaxHP[i,j].ToString()))));
			}
		}
	}
	
	public void setRoleSkillCost(int roleID,int[,] curCostValue)
	{
		for(int i=0;i<curCostValue.Length;i++)
		{
			if(roleID ==i)
			{
				for(int j=0;j<2;j++)
				{
					PlayerPrefs.SetString(MD5Code.Encode("heroSkillCost_"+i+"_"+j), MD5Code.Encode(curCostValue[i,j].ToString()));
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// Resets the role skill cost.
	/// 重新设置技能CD,不要重新设置，直接叠加即可
	/// </summary>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	public void ResetRoleSkillCost(int roleID)
	{
		for(int j=0;j<2;j++)
		{
			UIconfig.SkillCost[roleID,j] = 0;
			PlayerPrefs.SetString(MD5Code.Encode("heroSkillCost_"+roleID+"_"+j), MD5Code.Encode(UIconfig.SkillCost[roleID,j].ToString()));
		}
	}
	
	/// <summary>
	/// Gets the role skill cost.
	/// 技能损耗
	/// </summary>
	/// <returns>
	/// The role skill cost.
	/// </returns>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	/// <param name='level'>
	/// Level.
	/// </param>
	public int getRoleSkillCost(int roleID,int level)
	{
		int curHPValue = 0;
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			if(i == roleID)
			{
				for(int j=0;j<2;j++)
				{
					if(j == level)
					{
						curHPValue = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("heroSkillCost_"+i+"_"+j), MD5Code.Encode("0"))));
						UIconfig.SkillCost[i,j] = curHPValue;
						break;
					}
				}
			}
		}
		return curHPValue;
	}
	
	public void RefreshRoleSkillCost()
	{
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			for(int j=0;j<2;j++)
			{
				UIconfig.SkillCost[i,j] = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("heroSkillCost_"+i+"_"+j), MD5Code.Encode(UIconfig.SkillCost[i,j].ToString()))));
			}
		}
	}
	
	public void setRoleToolsTime(int roleID,int[,] curToolsTime)
	{
		for(int i=0;i<curToolsTime.Length;i++)
		{
			if(roleID ==i)
			{
				for(int j=0;j<5;j++)
				{
					PlayerPrefs.SetString(MD5Code.Encode("heroToolsTime_"+i+"_"+j), MD5Code.Encode(curToolsTime[i,j].ToString()));
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// Resets the role tools time.
	/// 重新设置道具的持续时间
	/// </summary>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	public void ResetRoleToolsTime(int roleID)
	{
		for(int j=0;j<2;j++)
		{
			UIconfig.ToolsTime[roleID,j] = 0;
			PlayerPrefs.SetString(MD5Code.Encode("heroToolsTime_"+roleID+"_"+j), MD5Code.Encode(UIconfig.ToolsTime[roleID,j].ToString()));
		}
	}
	
	/// <summary>
	/// Gets the role tools time.
	/// 获得道具的持续时间
	/// </summary>
	/// <returns>
	/// The role tools time.
	/// </returns>
	/// <param name='roleID'>
	/// Role I.
	/// </param>
	/// <param name='level'>
	/// Level.
	/// </param>
	public int getRoleToolsTime(int roleID,int level)
	{
		int curHPValue = 0;
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			if(i == roleID)
			{
				for(int j=0;j<2;j++)
				{
					if(j == level)
					{
						curHPValue = int.Parse(MD5Code.Decode( PlayerPrefs.GetString(MD5Code.Encode("heroToolsTime_"+i+"_"+j), MD5Code.Encode("0"))));
						UIconfig.ToolsTime[i,j] = curHPValue;
						break;
					}
				}
			}
		}
		return curHPValue;
	}
	
	public void RefreshRoleToolsTime()
	{
		for(int i=0;i<UIconfig.RoleMax;i++)
		{
			for(int j=0;j<2;j++)
			{
				UIconfig.ToolsTime[i,j] = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("heroToolsTime_"+i+"_"+j), MD5Code.Encode(UIconfig.ToolsTime[i,j].ToString()))));
			}
		}
	}
	
	/// <summary>
	/// Sets the type of the tools index.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='index'>
	/// Index.
	/// </param>
	public void setToolsIndex(UICurrencyType type,int index)
	{
		int tempindex = (int)type-4;
		toolsIndex[tempindex] = index;
	}
	
	/// <summary>
	/// Gets the index of the tools index.
	/// </summary>
	/// <returns>
	/// The tools index.
	/// </returns>
	/// <param name='ToolsIndex'>
	/// Tools index.
	/// </param>
	public int getToolsIndex(int ToolsIndex)
	{
		return toolsIndex[ToolsIndex];
	}
	
	/*****************技能算法******************/
	public bool SetSkillValue(UISkillType type,int skill_time)
	{
		
		if(type == UISkillType.Specific_1)
		{
			switch((ItemID)DataController.instance.CurSelectRoleIdInUI)
			{
				case (ItemID)(int)ItemRoleID.Xiaxie:
					type = UISkillType.Whirl_Wind;
					break;
				case (ItemID)(int)ItemRoleID.Xiaxue:
					type = UISkillType.Frost_Nova;
					break;
				case (ItemID)(int)ItemRoleID.Farrah:
					type = UISkillType.Snow_Ball;
					break;
				case (ItemID)(int)ItemRoleID.Belle:
					type = UISkillType.Evil_change;
					break;
			}
		}
		else if(type == UISkillType.Specific_2)
		{
			switch((ItemID)DataController.instance.CurSelectRoleIdInUI)
			{
				case (ItemID)(int)ItemRoleID.Xiaxie:
					type = UISkillType.Shadow_Step;
					break;
				case (ItemID)(int)ItemRoleID.Xiaxue:
					type = UISkillType.Magic_Shield;
					break;
				case (ItemID)(int)ItemRoleID.Farrah:
					type = UISkillType.Nature_help;
					break;
				case (ItemID)(int)ItemRoleID.Belle:
					type = UISkillType.Evil_skill;
					break;
			}
		}
		bool ishave= false;
		ishave = instance.getInterface().SkillEvent(type,skill_time);
		return ishave;
	}
	
	
	/************ADDHp check*****************/
	/// <summary>
	/// Sets the check add hp.
	/// </summary>
	/// <param name='addValue'>
	/// Add value.
	/// </param>
	public void setCheckAddHp(int addValue)
	{
		addHp = addValue;
	}
	
	/// <summary>
	/// Gets the check add H.
	/// </summary>
	/// <returns>
	/// The check add H.
	/// </returns>
	public int getCheckAddHP()
	{
		return addHp;
	}
	
	/// <summary>
	/// Sets the add H position.
	/// </summary>
	/// <param name='HpPosition'>
	/// Hp position.
	/// 显示位置
	/// </param>
	public void setAddHpPosition(Vector3 HpPosition)
	{
		HpShowPosition = HpPosition;
	}
	
	/// <summary>
	/// Gets the add H position.
	/// </summary>
	/// <returns>
	/// The add H position.
	/// </returns>
	public Vector3 getAddHPPosition()
	{
		return HpShowPosition;
	}
	
	/// <summary>
	/// Gets the current mission.
	/// </summary>
	/// <returns>
	/// The current mission.
	/// </returns>
	public int getCurMission()
	{
		return MissionID;	
	}
	
	public void setIsMissionEnd(bool ending)
	{
		isEnd = ending;
	}
	
	public bool getIsMissionEndd()
	{
		return isEnd;
	}
	
	public void setIsMissionFailed(bool ending)
	{
		isFailed = ending;
	}
	
	public bool getIsMissionFailed()
	{
		return isFailed;
	}
	
	/// <summary>
	/// Sets the current mission.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	public void setCurMission(int index)
	{
		MissionID = index;
	}
	
	/// <summary>
	/// Gets the current mission value.
	/// </summary>
	/// <returns>
	/// The current mission value.
	/// </returns>
	public int getCurrentMissionValue()
	{
		return currentMissonValue;
	}
	 
	//all condition is complete
	public bool getMissionConditionComplete(int roleID,int EquipID, int ConditionID)
	{
		int state = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("MissionCondition_"+roleID+"_"+EquipID+"_"+ConditionID), MD5Code.Encode("0"))));
		return state==1?true:false;
	}
	
	public void SetMissionConditionComplete(int roleID,int EquipID, int ConditionID,bool isComplete)
	{
		string path = MD5Code.Encode("MissionCondition_"+roleID+"_"+EquipID+"_"+ConditionID);
		PlayerPrefs.SetString(path, MD5Code.Encode((isComplete?1:0).ToString()));
	}
	
	/// <summary>
	/// Gets the hero level.
	/// 获得英雄的等级
	/// </summary>
	/// <returns>
	/// The hero level.
	/// </returns>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	public int getHeroLevel(int heroId)
	{
		if (heroId < 100)
			heroId += 100;
		
		Item item =ItemManager.instance.GetItem(heroId);
		if(item!=null)
		return item.Level;
		else
			return 0;
		
	}
 
	public int getHeroNextLevel(int heroId)
	{
		Item item =ItemManager.instance.GetItem(heroId);
		if(item!=null)
		return item.Level+1;
		else
			return 1;
	}
	
	/// <summary>
	/// Adds the hero level.
	/// 增加英雄的等级
	/// </summary>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	/// <param name='delta'>
	/// Delta.
	/// </param>
	public void addHeroLevel(int heroId, int delta)
	{
		ItemManager.instance.UpgradeItem(heroId,delta);
	}
	
	/// <summary>
	/// Sets the hero level.
	/// 设置英雄等级
	/// </summary>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	/// <param name='level'>
	/// Level.
	/// </param>
	public void setHeroLevel(int heroId, int level)
	{
		addHeroLevel(heroId, level-getHeroLevel(heroId));
	}
	
	/// <summary>
	/// Gets the hero next skill level.
	/// 获得下一级使用NextSkillLevel
	/// </summary>
	/// <returns>
	/// The hero next skill level.
	/// </returns>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	/// <param name='skillIndex'>
	/// Skill index.
	/// </param>
	public int getHeroNextSkillLevel(int heroId, int skillIndex)
	{
		heroskillLevel = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("heroskillLevel"+heroId+"_"+skillIndex), MD5Code.Encode("-1"))));
		if(MaxSkillLevel<=heroskillLevel)
		{
			return MaxSkillLevel;
		}
		else{
			return heroskillLevel+1;
		}
	}
	 
	/// <summary>
	/// Adds the hero skill level.
	/// 增加英雄等级
	/// </summary>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	/// <param name='delta'>
	/// Delta.
	/// </param>
	/// <param name='skillIndex'>
	/// Skill index.
	/// </param>
	public void addHeroSkillLevel(int heroId, int delta,int skillIndex)
	{
		heroskillLevel = getHeroSkillLevel(heroId,skillIndex);
		if(MaxSkillLevel<=heroskillLevel+delta)
		{
			heroskillLevel = MaxSkillLevel;
		}
		else{
			heroskillLevel = heroskillLevel+delta;
		}
		
		PlayerPrefs.SetString(MD5Code.Encode("heroskillLevel"+heroId+"_"+skillIndex), MD5Code.Encode(heroskillLevel.ToString()));
	}
	 
	/// <summary>
	/// Sets the hero skill level.
	/// 设置英雄的等级
	/// </summary>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	/// <param name='skilllevel'>
	/// Skilllevel.
	/// </param>
	/// <param name='skillIndex'>
	/// Skill index.
	/// </param>
	public void SetHeroSkillLevel(int heroId, int skilllevel,int skillIndex)
	{
		heroskillLevel = skilllevel;
		if(MaxSkillLevel<heroskillLevel)
		{
			heroskillLevel = MaxSkillLevel;
		}
		
		PlayerPrefs.SetString(MD5Code.Encode("heroskillLevel"+heroId+"_"+skillIndex), MD5Code.Encode(heroskillLevel.ToString()));
	}
	
	/// <summary>
	/// Sets the type of the hero skill.
	/// 设置英雄技能的类型
	/// </summary>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='skillIndex'>
	/// Skill index.
	/// </param>
	public void SetHeroSkillType(int heroId, UISkillType type,int skillIndex)
	{
		for(int i=0;i<skilltype.Length;i++)
		{
			if(type == skilltype[i])
			{
				heroskillType = i;
				break;
			}
		}
		
		PlayerPrefs.SetString(MD5Code.Encode("heroskillType"+heroId+"_"+skillIndex), MD5Code.Encode(heroskillType.ToString()));
	}
	 
	/// <summary>
	/// Determines whether this instance is current hero unlock the specified heroId.
	/// 获得一个英雄是否被解锁
	/// 开始默认第一个英雄被解锁
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is current hero unlock the specified heroId; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	public bool isCurHeroUnlock(int heroId)
	{
		if(heroId == 0)
		{
			PlayerPrefs.SetString(MD5Code.Encode("heroUnlock"+heroId), MD5Code.Encode((1).ToString()));
			return true;
		}
		return MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("heroUnlock"+heroId), MD5Code.Encode("0")))=="1";
	}
	
	/// <summary>
	/// Sets the hero unlock.
	/// 设置英雄的解锁状态
	/// </summary>
	/// <param name='heroId'>
	/// Hero identifier.
	/// </param>
	public void setHeroUnlock(int heroId)
	{
		Item item =ItemManager.instance.GetItem(heroId);
		if(item!=null)
		setHeroLevel(heroId,1);
	}
	
	/// <summary>
	/// Validates the role identifier.
	/// </summary>
	/// <returns>
	/// The role identifier.
	/// </returns>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	private int ValidateRoleId(int id)
	{
		if(id < 100)
			id += 100;
		
		return id;
	}
	 
}
