/*
 * Drives the in-run HUD: skill, mech and pet buttons, prop buttons, lives, coins, kills, task
 * progress, combo counter, the boss blood bar and the guide overlays. Awake registers handlers
 * with GameEventDispatcher and the payment manager, and OnDestroy removes the same set; most
 * handlers just re-read a value from GameDataManager and redraw one widget. Update eases the boss
 * bar toward targets set by setBossBlood or the New Year refresh, ticks cooldowns only while the
 * game is not paused, and writes the base score every frame. Click handlers block use while the
 * boss flags or the help guide are active, and pause through LTUIInterface before opening help,
 * purchase or pause panels. The static Show must run first, because it creates the panel that sets
 * instance and rebuilds the page on first show or when trueRefresh is set.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

public class GameRunUI : MonoBehaviour {

	/// <summary>
	/// Reads true while the saved key is still 0. The setter ignores the assigned value and always
	/// stores 1, so any assignment makes the getter return false from then on.
	/// </summary>
	public bool isYJBSActivityGuide
	{
		get {
			return 0 == PlayerUtils.GetInt("is_YJBS_guide_in_activity_hide", 0);
		}
		set {
			PlayerUtils.Save("is_YJBS_guide_in_activity_hide", 1);
		}
	}

	/// <summary>
	/// These two flags are checked by the left, right, pet, mech and YJBS clicks and by the help
	/// button; while either is true those clicks only show an alert. Show clears both.
	/// </summary>
	public void setSprineBossNoHP(bool state){
		isSprineBossNoHP = state;
	}

	public void setSprineBossInQTE(bool state){
		isSprineBossInQTE = state;
	}

	/// <summary>
	/// Panel key passed to UIManager by Show and Hide.
	/// </summary>
	public const string Name = "GameRunUI";
	/// <summary>
	/// Saved as 1 when item 1003 is used through UseProp.
	/// </summary>
	private const string NEW_YEAR_ACTIVITY_TEACH = "New_Year_Activity_Firecrack_Teach";

	/// <summary>
	/// Set in Awake. The static helpers other than Initialize use it directly, so the panel must
	/// exist before they are called.
	/// </summary>
	public static GameRunUI instance = null;

	/// <summary>
	/// When true, the normal skill path passes cout, testCd and testDuration to UseSkill instead of
	/// the weapon level values, and consumes no item.
	/// </summary>
	public bool test = false;
	public float testCd = 0.1f;
	public float testDuration = 10;

	public int cout = 7;

	#region 面板定点资源
	/// <summary>
	/// Filled in Awake with five HUD regions; ShowPosition ignores any position that is not a key
	/// here.
	/// </summary>
	private Dictionary<GameRunPanelPosition,ItemInfos> objMaps = new Dictionary<GameRunPanelPosition, ItemInfos>();
	#endregion

	public UIAtlas m_normalAtlas;
	public UIAtlas m_oldRoleAtlas;
	public UIAtlas m_newRoleAtlas;
	//Help按钮文字
	public UILabel LabBtnHelpText;
	//Help对应的角色形象
	public UISprite spRoleImg;
	//Help按钮飞入和飞出的动画
	public TweenPosition tweenOcaserAngry;
	public TweenPosition tweenOcaserHelp;
	public UIButton BtnOcaserHelp;
	//引导界面
	public GameObject OcaserHelpGuideBkg;
	public GameObject OcaserHelpFinger;

	public UILabel labBossBlood;
	public GameRunSkillButtonInfo leftSkill;
	public GameRunSkillButtonInfo rightSkill;
	public PropButtInfoContent rlProps;
	public TaskItemInfo mTaskItemInfo;
	public TaskInfo mTaskUIInfo;
	public TopItems mTopInfo;
	/// <summary>
	/// Filled in Awake by pairing PropManager's items[i] with rlProps.props[i] by index, so the
	/// item list must be at least as long as the button list. UseProp and ResetShield index it
	/// directly, so a prop id must be one registered here.
	/// </summary>
	private Dictionary<int,PropButtInfo> mPropIDToButtons = new Dictionary<int, PropButtInfo>();

	/// <summary>
	/// The remaining seconds below only count down in Update while the game is not paused; the
	/// flags end the cooldown once the remaining time reaches 0.
	/// </summary>
	private bool isLeftInCD = false;
	private bool isRightInCD = false;
	private float leftCDLeft = 0;
	private float rightCDLeft = 0;
	private float mechCDLeft = 0;

	/// <summary>
	/// Set by RefreshPage; the right id is the left weapon's nextLevelWeaponId. OnEvent_Upgrade
	/// compares the upgraded weapon against both to reset the matching cooldown.
	/// </summary>
	private int leftWeaponId = 0;
	private int rightWeaponId = 0;

	/// <summary>
	/// Set by RefreshPage in Adventure mode from the level's first undone mission. While null, the
	/// task panel stays hidden and OnEvent_Task ignores events.
	/// </summary>
	private LevelMission mTask;
	public TaskNoteUI mTaskNoteUI;
	public UISKillManager mUISKillManager;
	public UISprite m_spriteMechCD;
	/// <summary>
	/// Full mech cooldown in seconds; also the divisor that turns mechCDLeft into the sprite fill.
	/// </summary>
	public float m_FTimeMech;

	#region ui显示控制相关
	/// <summary>
	/// Background tint for a skill button whose weapon the role does not own.
	/// </summary>
	public Color32 skillBtnColorInDisable = new Color32(95, 95, 95, 255);
	#endregion

	#region  技能相关
	private SkillProperty skillLeft;
	private SkillProperty skillRight;
	/// <summary>
	/// Level data for the two weapons; cdTimes is the full cooldown and the divisor for the
	/// cooldown fill. Reloaded on every weapon upgrade.
	/// </summary>
	private WeaponLevelProperty w1Level;
	private WeaponLevelProperty w2Level;

	#endregion

	#region Boss头顶追踪
	public UILabel chaseLabel;
	#endregion

	#region 血量
	public UISprite hurtSp;
	/// <summary>
	/// Last lives count drawn; only a drop below it starts the hurt flash. Starting at 0 means the
	/// first refresh never flashes.
	/// </summary>
	private int preBlood = 0;
	#endregion

	#region 动画
	/// <summary>
	/// Each entry plays its intro when a mission succeeds.
	/// </summary>
	public List<LTAnimation> animas;
	#endregion

	#region 武器引导相关

	public GuidUIInfo mGuid;
	public GuidSteps mSkillGuids;
	#endregion

    public GameObject helpMe;
    public BossAttack bossAttack;

	public GameObject rewardTip;

	private bool isEndless = false;
	public GameCombo mCombo;
	/// <summary>
	/// Gates the boss bar easing in Update. Set by SetBloodVisible and by the New Year refresh,
	/// cleared by resetData.
	/// </summary>
	private bool isBossBattle;

	#region 是否保留节点数据
	/// <summary>
	/// When true, the next Show rebuilds the page with RefreshPage and clears it again.
	/// </summary>
	public bool trueRefresh = false;
	#endregion

	//判断左右技能的离开状态
	private bool isLeftSkill, isRightSkill, isLeftSkillOpen, isRightSkillOpen;
	#region Combo相关
	/// <summary>
	/// Capped at 99 in showCombo, so the two digit sprites are always enough.
	/// </summary>
	private int comboNumber;
	private DateTime lastComboTime;
	/// <summary>
	/// Seconds allowed between hits before ListenerCombo resets the combo.
	/// </summary>
	private float distanceForCombo = 1;
	#endregion

	#region boss战暂停
	private bool isSprineBossNoHP = false;
	private bool isSprineBossInQTE = false;
	#endregion

	/// <summary>
	/// True from the first angry fly-in until the help button finishes flying in. While set, skill
	/// clicks, the pause button and the resume-from-background pause are refused.
	/// </summary>
	private bool isInHelpGuide = false;

	/// <summary>
	/// Stops PlayOcaserHelpBtnInToScreen from replaying the fly-in while the button is already on
	/// screen.
	/// </summary>
	private bool bIsOcaserHelpBtnInScreen = false;

	public bool isFirecrackTeach = false;

	#region 防卫模式
	public DefenseModel defenseModel;
	#endregion


	#region 引导截图部分
	/// <summary>
	/// isYJBSTeach is set by a type 4 pickup. While true, UseProp skips the owned-count check so
	/// the prop can be used even with none owned. resetData clears it.
	/// </summary>
	[HideInInspector]
	public bool isYJBSTeach;//1,选中了，0没选中
	#endregion

	#region 活动专用
	/// <summary>
	/// Index of the prop whose animator ShowBreath last enabled.
	/// </summary>
	private int breathingPropIndex = -1;
	private IEnumerator breathEnum;
	#endregion

	//记录上次的任务进度
	private int preTaskProgress = -1;

	/// <summary>
	/// Sets instance first so the static helpers work, then hooks events, builds the position map
	/// and pairs the prop buttons with shop items. OnDestroy undoes each registration.
	/// </summary>
	private void Awake()
	{
		instance = this;

		if (null != DataController.instance)
			DataController.instance.addValue("game_time", 1);
		
		GameEventDispatcher.addListener("G_GameStatusEvent", OnEvent_GameStatusChange);
		GameEventDispatcher.addListener("G_CollectionCoinEvent", OnEvent_CollectCoin);
		GameEventDispatcher.addListener("G_KillNpcEvent", OnEvent_KillNpc);
		GameEventDispatcher.addListener("G_ConsumeEvent", OnEvent_Consume);
		GameEventDispatcher.addListener("G_HealthEvent", OnEvent_Life);
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnEvent_Upgrade);
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnEvent_Consume);
		GameEventDispatcher.addListener("WeaponUpgradeEvent", OnEvent_Upgrade);
		GameEventDispatcher.addListener("G_TaskProgressChangeEvent", OnEvent_TaskProgressChange);
		GameEventDispatcher.addListener("TimeRemainChangeEvent", OnEvent_TimeRemainChange);
		GameEventDispatcher.addListener("MissionEvent", OnEvent_Task);
		GameEventDispatcher.addListener("PetEquipeStatusChangeEvent", OnEvent_EquipeChange);
		GameEventDispatcher.addListener("PickUpEvent", OnEvent_PickUp);

		// Each region stores its root and its LTAnimation, which may be null; ShowPosition then
		// toggles the root's active state instead of animating.
		LTAnimation a = leftSkill.rlContent.GetComponent<LTAnimation>();
		objMaps.Add(GameRunPanelPosition.LeftSkill,new ItemInfos(leftSkill.rlContent,a));

		a = rightSkill.rlContent.GetComponent<LTAnimation>();
		objMaps.Add(GameRunPanelPosition.RightSkill,new ItemInfos(rightSkill.rlContent,a));

		a = rlProps.rlContent.GetComponent<LTAnimation>();
		objMaps.Add(GameRunPanelPosition.Prop,new ItemInfos(rlProps.rlContent,a));

		a = mTaskItemInfo.rlContent.GetComponent<LTAnimation>();
		objMaps.Add(GameRunPanelPosition.Task,new ItemInfos(mTaskItemInfo.rlContent,a));

		a = mTopInfo.rlContent.GetComponent<LTAnimation>();
		objMaps.Add(GameRunPanelPosition.Top,new ItemInfos(mTopInfo.rlContent,a));

		PaymentManager.instance.onPayResult += OnPayResult;

		// Pairs by index: button 0 gets items[0], and so on. A shorter item list would fail on the
		// first missing index.
		List<PropShopItem> items = PropManager.getInstance().getItems();
		int nums = rlProps.props.Count;
		mPropIDToButtons.Clear();
		for(int i = 0; i < nums; ++i)
		{
			mPropIDToButtons.Add(items[i].id,rlProps.props[i]);
			rlProps.props[i].init(items[i]);
		}
		// Hooks the task-shown and pickup animations so a finished intro triggers the icon pulse
		// coroutines.
		if(mTaskNoteUI.spShownAnima != null)
		{
			mTaskNoteUI.spShownAnima.callback += onAnimaEvent;
		}

		if(mTaskNoteUI.spPickAnima != null)
		{
			mTaskNoteUI.spPickAnima.callback += OnPickupAnimaEvent;
		}

		// True while this panel exists; OnDestroy sets it back to false.
		ConstClass.isGameRun = true;

		trueRefresh = false;
	}

	/// <summary>
	/// Removes every registration made in Awake, including the payment callback and both animation
	/// callbacks.
	/// </summary>
	private void OnDestroy()
	{
		ConstClass.isGameRun = false;
		GameEventDispatcher.removeListener("G_GameStatusEvent", OnEvent_GameStatusChange);
		GameEventDispatcher.removeListener("G_CollectionCoinEvent", OnEvent_CollectCoin);
		GameEventDispatcher.removeListener("G_KillNpcEvent", OnEvent_KillNpc);
		GameEventDispatcher.removeListener("G_ConsumeEvent", OnEvent_Consume);
		GameEventDispatcher.removeListener("G_HealthEvent", OnEvent_Life);
		GameEventDispatcher.removeListener("TimeRemainChangeEvent", OnEvent_TimeRemainChange);
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnEvent_Upgrade);
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnEvent_Consume);
		GameEventDispatcher.removeListener("WeaponUpgradeEvent", OnEvent_Upgrade);
		GameEventDispatcher.removeListener("G_TaskProgressChangeEvent", OnEvent_TaskProgressChange);
		GameEventDispatcher.removeListener("MissionEvent", OnEvent_Task);
		GameEventDispatcher.removeListener("PetEquipeStatusChangeEvent", OnEvent_EquipeChange);
		GameEventDispatcher.removeListener("PickUpEvent" ,OnEvent_PickUp);

		PaymentManager.instance.onPayResult -= OnPayResult;

		if(mTaskNoteUI.spShownAnima != null)
			mTaskNoteUI.spShownAnima.callback -= onAnimaEvent;

		if(mTaskNoteUI.spPickAnima != null)
			mTaskNoteUI.spPickAnima.callback -= OnPickupAnimaEvent;
	}

	//每次启动GameRunUI时清空chaselabel的narent激活状态
	private void OnEnable()
	{
		// Runs on every activation. It hides the hurt overlay and the chase label, then picks the
		// help role image and text from the level interface.
		hurtSp.gameObject.SetActive(false);
		isFirecrackTeach = false;
		chaseLabel.transform.parent.gameObject.SetActive(false);
		spRoleImg.atlas = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetOcaserHelpRoleSpriteAtlas();
		spRoleImg.spriteName = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetOcaserHelpRoleSpriteName();
		// Only one specific sprite name selects the first text; any other sprite gets the second.
		LabBtnHelpText.text = "enter_hero6_icon" == spRoleImg.spriteName ? "特鲁的帮助" : "拿瓦的帮助";
	}
	
	/// <summary>
	/// isInit must be read before ShowPanel, because showing the panel for the first time runs
	/// Awake and sets instance. Unity's implicit bool also treats a destroyed instance as absent.
	/// </summary>
	public static void Show()
	{
		bool isInit = !instance;
		UIManager.instance.ShowPanel(Name);
		instance.isSprineBossNoHP = false;
		instance.isSprineBossInQTE = false;
		instance.isInHelpGuide = false;

		// On first creation or a requested refresh, resets the saved gift flag to 0 and rebuilds
		// the whole page.
		if(isInit||instance.trueRefresh)
		{
			Debug.Log("礼包获得变量初始为0");
			PlayerUtils.Save("BigGifts.GetBigGiftInGameLevel", 0);
			instance.RefreshPage();
			instance.trueRefresh = false;
		}
		instance.bIsOcaserHelpBtnInScreen = false;
		instance.labBossBlood.gameObject.SetActive(false);
		instance.breathPropFire(false);
		instance.m_isGuidMech = false;
	}
	/// <summary>
	/// Deactivating the tip, rewinding both tweens and reactivating it restarts the animation even
	/// if one is playing. For example, showRewardTips(5) shows the default type text followed by
	/// "+5".
	/// </summary>
	public static void showRewardTips(int value, string type = "金币")
	{
		TweenPosition tp = instance.rewardTip.GetComponent<TweenPosition>();
		TweenAlpha ta = instance.rewardTip.GetComponent<TweenAlpha>();
		instance.rewardTip.SetActive(false);
		tp.ResetToBeginning();
		ta.ResetToBeginning();
		instance.rewardTip.SetActive(true);
		instance.rewardTip.GetComponent<UILabel>().text = type + "+" + value;
		tp.PlayForward();
		ta.PlayForward();
	}

	/// <summary>
	/// Only stores the targets; Update eases the visible bar toward targetBloodRation each frame
	/// during a boss battle.
	/// </summary>
	public static void setBossBlood(float blood, float power)
	{
		instance.targetBloodRation = blood;
		instance.targetPower = power;

	}

	//因为Boss2and3两个视频都有血条，所以关闭
	public static void SetBloodVisible(bool blood, bool power)
	{
		// Sets isBossBattle to true whatever the arguments are, so Update starts easing the bar.
		// Showing the power bar resets its fill to 0.
		instance.bossAttack.bossBlood.SetActive(blood);
        if(blood){
			instance.bossAttack.foreground.SetActive(true);
		}else{
			Debug.LogError("来自王明的消息，隐藏了BOSS的血条");
        }
		instance.bossAttack.bossPower.SetActive(power);
		if (power)
		{
			instance.bossAttack.bossPowerSprite.fillAmount = 0;
		}
		instance.isBossBattle = true;
	}

	public static void ShowHelpMe(bool show)
	{
		Debug.Log("处理HELP ME ： " + show);
		instance.helpMe.SetActive(show);
	}

	public static void Hide(bool destroy = false)
	{
		UIManager.instance.HidePanel(Name, destroy);
	}

	/// <summary>
	/// Uses the third prop button, so there must be at least three. Turning the animator off also
	/// restores the scale, because the animator may have left the logo scaled.
	/// </summary>
	public void breathPropFire(bool remind)
	{
		rlProps.props[2].spLogo.GetComponent<Animator>().enabled = remind;
		if(!remind)
			rlProps.props[2].spLogo.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Acts only when visible is true and an instance exists; it resets the HUD data and unpauses
	/// the run.
	/// </summary>
	public static void Initialize(bool visiable)
	{
		Debug.Log("GameRunUI Initialize ++"+visiable);
		if(visiable)
		{
			if(instance != null)
			{
				instance.resetData();
				LTUIInterface.instance.setGameRunPause(false);
			}
		}
	}

	/// <summary>
	/// A count of 0 resets the combo. Any other count adds one, whatever its value, up to 99, and
	/// stamps the hit time. Hits 1, 2 and 3 show nothing, then the combo sprite followed by "2",
	/// then "3".
	/// </summary>
	public static void showCombo(int count)
	{
		if(count == 0){
			instance.comboNumber = 0;
			instance.comboReset();
		}
		else{
			if(instance.comboNumber < 99)
			{
				instance.comboNumber++;
			}
			instance.lastComboTime = System.DateTime.Now;
			if(instance.comboNumber < 2)
			{
				return;
			}
			if(instance.comboNumber == 2)
				instance.PlayComboTween();
			else
				instance.PlayNumberTween();
		}

	}

	/// <summary>
	/// Called every frame from Update, even while paused, because it uses wall-clock DateTime. With
	/// distanceForCombo 1, a combo whose last hit was 1.2 seconds ago is reset.
	/// </summary>
	public void ListenerCombo()
	{
		if(comboNumber > 0){
			DateTime now = System.DateTime.Now;
			if((now - lastComboTime).TotalSeconds > distanceForCombo)
			{
				comboReset();
			}
		}
	}

	/// <summary>
	/// Toggling the sprite off and back on around ResetToBeginning restarts the tween. The digits
	/// are scheduled 0.2 seconds before the tween ends, so a 0.5-second tween shows them at 0.3
	/// seconds.
	/// </summary>
	public void PlayComboTween()
	{
		mCombo.ComboSprite.gameObject.SetActive(false);

		TweenScale tween = mCombo.ComboSprite.GetComponent<TweenScale>();
		tween.ResetToBeginning();
		mCombo.ComboSprite.gameObject.SetActive(true);
		tween.PlayForward();

		float duration = tween.duration - 0.2f;
		Invoke("PlayNumberTween", duration);
	}

	/// <summary>
	/// Builds the digits from the combo count's string. A count of 7 shows only firstNum "7"; a
	/// count of 12 shows "1" and "2". The 99 cap keeps the string at two characters at most.
	/// </summary>
	public void PlayNumberTween()
	{
		mCombo.firstNum.gameObject.SetActive(false);
		mCombo.secondNum.gameObject.SetActive(false);

		TweenScale tween1 = mCombo.firstNum.GetComponent<TweenScale>();
		TweenScale tween2 = mCombo.secondNum.GetComponent<TweenScale>();
		tween1.ResetToBeginning();
		tween2.ResetToBeginning();

		string str = instance.comboNumber.ToString();
		if(str.Length == 1)
		{
			mCombo.firstNum.spriteName = str;
			mCombo.firstNum.gameObject.SetActive(true);
			tween1.PlayForward();
		}else{
			mCombo.firstNum.spriteName = str[0].ToString();
			mCombo.secondNum.spriteName = str[1].ToString();
			mCombo.firstNum.gameObject.SetActive(true);
			mCombo.secondNum.gameObject.SetActive(true);
			tween1.PlayForward();
			tween2.PlayForward();
		}

	}

	/// <summary>
	/// Keeps the container active and hides only its parts, so the next combo can reuse it.
	/// </summary>
	public void comboReset()
	{
		mCombo.comboContent.SetActive(true);
		mCombo.ComboSprite.gameObject.SetActive(false);
		mCombo.firstNum.gameObject.SetActive(false);
		mCombo.secondNum.gameObject.SetActive(false);
		comboNumber = 0;
	}

	/// <summary>
	/// If either tween object is inactive, activates both and dispatches BeginQTE(0, 2). While the
	/// help guide has not been played, it also marks isInHelpGuide and pauses the game, the boss
	/// battle and the SDK.
	/// </summary>
	public void PlayOcaserAngryFly()
	{
		if (!tweenOcaserAngry.gameObject.active || !tweenOcaserHelp.gameObject.active)
		{
			tweenOcaserAngry.gameObject.SetActive(true);
			tweenOcaserHelp.gameObject.SetActive(true);
			GameEventDispatcher.dispatcherEvent(null, new BeginQTE(0, 2));
		}

		if(0 == PlayerUtils.GetInt("has_played_ocaser_help_guide", 0))
		{
			isInHelpGuide = true;
			if(LTUIInterface.instance.getInterface().PauseGame())
			{
				SDKManager.instance.sdkInstance.OnGamePause();
				BossBattleManager.instance.GamePause(true);
				LTUIInterface.instance.setGameRunPause(true);
				GameDataManager.setVal(G_DataType.G_FIGHT_STATE, 2);
			}
			else
				PlayerUtils.GetInt("has_played_ocaser_help_guide", 1);
		}

		//防止boss动画播放时闪屏功能被打断
		StartCoroutine(doHurtWithNoFlick());

		tweenOcaserAngry.ResetToBeginning();
		tweenOcaserAngry.PlayForward();
	}

	/// <summary>
	/// Flies the button in only if it is not already on screen and the help type is not Max. While
	/// the guide is unplayed, the guide background is shown first.
	/// </summary>
	public void PlayOcaserHelpBtnInToScreen()
	{
		if(!bIsOcaserHelpBtnInScreen && EOcaserHelpType.Max != NewYearActivityManager.instance.GetOcaserHelpType())
		{
			if(0 == PlayerUtils.GetInt("has_played_ocaser_help_guide", 0))
			{
				OcaserHelpGuideBkg.gameObject.SetActive(true);
			}
			bIsOcaserHelpBtnInScreen = true;
			tweenOcaserHelp.PlayForward();
		}
	}

	/// <summary>
	/// Ends the help guide block, so skills work again, and shows the finger pointing at the
	/// button, but only while the guide is still unplayed.
	/// </summary>
	public void PlayOcaserHelpBtnInToScreenEnd()
	{
		if(0 == PlayerUtils.GetInt("has_played_ocaser_help_guide", 0))
		{
			isInHelpGuide = false;
			OcaserHelpFinger.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Clears the on-screen flag so a later call to PlayOcaserHelpBtnInToScreen can fly the button
	/// in again.
	/// </summary>
	public void PlayOcaserHelpBtnOutFromScreen()
	{
		tweenOcaserHelp.PlayReverse();
		bIsOcaserHelpBtnInScreen = false;
	}
	//每次回到游戏时，主界面即将消失时
	public void ResetOcaserHelpBtnTweenPos()
	{
		tweenOcaserHelp.ResetToBeginning();
	}

	/// <summary>
	/// Same pause sequence as the help and angry paths: it only pauses when PauseGame succeeds and
	/// then writes 2 to G_FIGHT_STATE. ContinueGame writes 1.
	/// </summary>
	private void PauseBossGame()
	{
		if(LTUIInterface.instance.getInterface().PauseGame())
		{
			SDKManager.instance.sdkInstance.OnGamePause();
			BossBattleManager.instance.GamePause(true);
			LTUIInterface.instance.setGameRunPause(true);
			GameDataManager.setVal(G_DataType.G_FIGHT_STATE, 2);
		}
	}

	//设置Boss头顶追踪的位置
	public void SetChasePosition(Vector3 position, int num)
	{
		// The label's parent is toggled. A num of -1 hides it; any other value moves it to the
		// world position and shows the number with a unit suffix, such as 35 followed by the
		// suffix.
		GameObject label = chaseLabel.transform.parent.gameObject;
		if(num == -1)
		{
			label.SetActive(false);
		}else{
			if(!label.activeSelf)
			{
				label.SetActive(true);
			}
			label.transform.position = position;
			chaseLabel.text = num + "米";
		}
	}

	#region Boss血条
	/// <summary>
	/// Boss health as a 0 to 1 ratio that the bar eases toward.
	/// </summary>
	private float targetBloodRation;
	private float targetPower;
	#endregion

	private float tmpTime;

	/// <summary>
	/// Boss bar: healing snaps the bar up at once. Damage lerps the fast bar by Fast_Speed and the
	/// trailing bar by Slow_Speed each frame. From 1.0 toward 0.5 with Fast_Speed 0.2, the bar
	/// reads 0.9, then 0.82, and so on.
	/// </summary>
	private void Update()
	{
		if (isBossBattle)
		{
			if (targetBloodRation > bossAttack.bossBloodSlider.value){
				bossAttack.bossBloodSlider.value = targetBloodRation;
			}else{
				float lastValue = bossAttack.slow_foreground.value;
				bossAttack.bossBloodSlider.value = Mathf.Lerp(bossAttack.bossBloodSlider.value, targetBloodRation, bossAttack.Fast_Speed);
				bossAttack.slow_foreground.value = Mathf.Lerp(bossAttack.slow_foreground.value, targetBloodRation, bossAttack.Slow_Speed);

				// The threshold rate*Slow_Speed*2 decides the hurt effect. Within it the effect
				// stops, outside it the effect starts; isHurt makes each call happen only on a
				// change of state.
				if(Mathf.Abs(targetBloodRation - bossAttack.bossBloodSlider.value) <= bossAttack.rate*bossAttack.Slow_Speed*2)
				{
					if(bossAttack.isHurt)
						bossAttack.Stop();
				}else{
					if(!bossAttack.isHurt)
						bossAttack.GetHurt();
				}

				// Only an exact target of 0 empties the bar. The foreground hides first, and the
				// trailing bar hides only after that, so it visibly drains last.
				if(bossAttack.bossBloodSlider.value < bossAttack.rate*bossAttack.Slow_Speed*2 && targetBloodRation == 0){
					bossAttack.foreground.SetActive(false);
				}
				if(bossAttack.slow_foreground.value < bossAttack.rate*bossAttack.Slow_Speed*2 && targetBloodRation == 0 && !bossAttack.foreground.activeSelf)
				{
					bossAttack.slow_foreground.gameObject.SetActive(false);
				}
			}
		}

		// Cooldowns, prop timers and the pet skill freeze while the game is paused, because this
		// block is skipped.
		if (!LTUIInterface.instance.getGamePauseState())
		{
			if (isLeftInCD)
			{
				leftCDLeft -= Time.deltaTime;
				// The fill is the remaining time over the full cooldown: with cdTimes 10 and 2.5
				// seconds left, the fill is 0.25.
				leftSkill.spTime.fillAmount = leftCDLeft / w1Level.cdTimes;
				if (leftCDLeft <= 0)
				{
					isLeftInCD = false;
					leftSkill.anima.StopPlayback();
				}
			}

			if(mechCDLeft > 0)
			{
				mechCDLeft -= Time.deltaTime;
				// Clamps the fill to 0 on the frame the cooldown runs out, so a negative remainder
				// never shows.
				m_spriteMechCD.fillAmount = mechCDLeft > 0 ? mechCDLeft / m_FTimeMech : 0;
			}

			if (isRightInCD)
			{
				rightCDLeft -= Time.deltaTime;
				rightSkill.spTime.fillAmount = rightCDLeft / w2Level.cdTimes;
				if (rightCDLeft <= 0)
				{
					isRightInCD = false;
					rightSkill.anima.StopPlayback();
				}
			}

			tmpTime = Time.deltaTime;
			for (int i = 0; i < rlProps.props.Count; i++)
			{
				rlProps.props[i].updateTime(tmpTime);
			}
			mUISKillManager.Refresh(tmpTime);
		}

		// The combo check and the score update run every frame, paused or not.
		ListenerCombo();
		GameDataManager.setVal(G_DataType.BaseScore, calcScore());
	
	}

	/// <summary>
	/// Score = coins*0.2 + kills*max combo + distance*0.6. With 100 coins, 10 kills, a max combo of
	/// 5 and a distance of 500, that is 20 + 50 + 300 = 370.
	/// </summary>
	private float calcScore(){
		float curCoin = GameDataManager.getVali(G_DataType.G_COIN, false);
		float curKiller = GameDataManager.getVali(G_DataType.G_KILLER_COUNT, false);
		float combo = GameDataManager.getVali(G_DataType.G_Combo_Max, false);
		float distance = GameDataManager.getValf(G_DataType.G_DISTANCE, false);
		return (curCoin * 0.2f + (curKiller * combo) + distance * 0.6f);
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound and starts at 1, so with four props the
	/// index is 1, 2 or 3, never 0. Cancelling the pending CancelBreath first means each new hit
	/// restarts the 10-second window.
	/// </summary>
	public void ShowBreath()
	{
		int length = rlProps.props.Count;
		breathingPropIndex = UnityEngine.Random.Range(1, length);
		for(int i=0; i<length; i++)
		{
			Animator ac = rlProps.props[i].spLogo.GetComponent<Animator>();
			if(ac != null){
				if(i == breathingPropIndex)
				{
					ac.enabled = true;
				}else{
					ac.enabled = false;
				}
			}
		}
		CancelInvoke("CancelBreath");
		Invoke("CancelBreath", 10);
	}

	/// <summary>
	/// Switches off every prop animator that exists, ending the breath that ShowBreath started.
	/// </summary>
	private void CancelBreath()
	{
		int length = rlProps.props.Count;
		for(int i=0; i<length; i++)
		{
			Animator ac = rlProps.props[i].spLogo.GetComponent<Animator>();
			if(ac != null){
				ac.enabled = false;
			}
		}
	}

	/// <summary>
	/// Yielding a plain value waits one frame, so each phase lasts 50 frames. Alpha drops from 255
	/// to 55 in steps of 4, then rises from 0 to 200, then drops from 255 to 55 again, for 150
	/// frames in total.
	/// </summary>
	private IEnumerator doHurt()
	{
		hurtSp.gameObject.SetActive(true);
		hurtSp.enabled = true;
		//hiding
		Color32 c = hurtSp.color;
		c.a = 255;
		hurtSp.color = c;
		for(int i=0; i<50; i++)
		{
			c.a -= 4;
			hurtSp.color = c;
			yield return 0.5f;
		}

		//showing
		c.a = 0;
		for(int i=0; i<50; i++)
		{
			c.a += 4;
			hurtSp.color = c;
			yield return 0.5f;
		}

		//hiding
		c.a = 255;
		for(int i=0; i<50; i++)
		{
			c.a -= 4;
			hurtSp.color = c;
			yield return 0.5f;
		}

		hurtSp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the overlay for the same 150 frames as doHurt but never changes its alpha.
	/// </summary>
	private IEnumerator doHurtWithNoFlick()
	{
		hurtSp.gameObject.SetActive(true);
		hurtSp.enabled = true;
		for(int i=0; i<150; i++)
		{
			yield return 0.5f;
		}
		hurtSp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Without an animation, or with force set, it toggles the root directly and returns if the
	/// root is already in that state. Otherwise it starts the intro or outro unless that animation
	/// is already running or finished in that direction.
	/// </summary>
	public void ShowPosition(GameRunPanelPosition positoin,bool visiable,bool force = false)
	{
		if(objMaps.ContainsKey(positoin))
		{
			ItemInfos itemInfo = objMaps[positoin];

			if(visiable)
			{
				if(itemInfo.anima == null || force)
				{
					if(itemInfo.rlContent.activeSelf)
					{
						return;
					}

					itemInfo.rlContent.SetActive(true);
				}else{
					if(itemInfo.anima.mStatus == LTAnimation.AnimaStatus.RUN || itemInfo.anima.mStatus == LTAnimation.AnimaStatus.SHOWN)
					{
						return;
					}

					itemInfo.anima.startIntro();
				}

			}else{

				if(itemInfo.anima == null || force)
				{
					if(!itemInfo.rlContent.activeSelf)
					{
						return;
					}
					itemInfo.rlContent.SetActive(false);

				}else{
					if(itemInfo.anima.mStatus == LTAnimation.AnimaStatus.RETURN || itemInfo.anima.mStatus == LTAnimation.AnimaStatus.HIDDEN)
					{
						return;
					}
					
					itemInfo.anima.startOutro();
				}
			}
		}
	}

	/// <summary>
	/// Only a drop in lives starts the breath and the hurt flash, and only while active, since
	/// StartCoroutine needs an active object. With 2 lives and 3 icons, icons 0 and 1 get the
	/// filled sprite and icon 2 gets the background.
	/// </summary>
	private void setBloods(int blood){
		if(blood < preBlood)
		{
			if(gameObject.activeSelf)
            {
				ShowBreath();
                StartCoroutine(doHurt());
            }
		}
		preBlood = blood;
		int length = mTopInfo.lifes.Count;
		for(int i =0; i<length; i++)
		{
			if(i < blood)
			{
				mTopInfo.lifes[i].spriteName = "geme_level";
			}else{
				mTopInfo.lifes[i].spriteName = "geme_levelbg";
			}
		}
	}
	
	#region 按键responder
	#region 帮助按钮响应

	/// <summary>
	/// On the first click this branch does not pause, because PlayOcaserAngryFly already paused
	/// while the guide was unplayed. It marks the guide as played and opens the help panel with
	/// ContinueGame as the resume callback. Later clicks are refused during the boss flags and open
	/// the panel only if PauseGame succeeds.
	/// </summary>
	public void OnClickOcaserHelp()
	{
		AldeniaManager.instance.logSender.SendPageLog(false, "GameRun界面", "特鲁帮助");
		//第一次则进入新手指引
		EOcaserHelpType tp;
		if(0 == PlayerUtils.GetInt("has_played_ocaser_help_guide", 0))
		{
			OcaserHelpGuideBkg.gameObject.SetActive(false);
			OcaserHelpFinger.gameObject.SetActive(false);
			PlayerUtils.Save("has_played_ocaser_help_guide", 1);
			tp = NewYearActivityManager.instance.GetOcaserHelpType();
			NewYearActivityHelpPanel.Show(tp, ContinueGame);	
		}
		else
		{
			if(isSprineBossNoHP || isSprineBossInQTE)
			{
				UIManager.instance.showAlertTip("暂时无法提供帮助");
			}else{
				tp = NewYearActivityManager.instance.GetOcaserHelpType();
				if(LTUIInterface.instance.getInterface().PauseGame())
				{
					OcaserHelpGuideBkg.gameObject.SetActive(false);
					OcaserHelpFinger.gameObject.SetActive(false);
					NewYearActivityHelpPanel.Show(tp, ContinueGame);	
					SDKManager.instance.sdkInstance.OnGamePause();
					BossBattleManager.instance.GamePause(true);
					LTUIInterface.instance.setGameRunPause(true);
					GameDataManager.setVal(G_DataType.G_FIGHT_STATE, 2);
				}
			}
		}
	}
	
	/// <summary>
	/// Resume callback for the help panel; writes 1 to G_FIGHT_STATE.
	/// </summary>
	private void ContinueGame()
	{
		LTUIInterface.instance.setGameRunPause(false);
		BossBattleManager.instance.GamePause(false);
		GameDataManager.setVal(G_DataType.G_FIGHT_STATE, 1);
	}
	
	#endregion

	private Item _item;
	/// <summary>
	/// Looks up item 110 once and caches it; OnClickMechSkill reads its Count to decide whether a
	/// purchase is needed.
	/// </summary>
	public Item m_item{
		get{
			if(_item == null)
			{
				_item = ItemManager.instance.GetItem(110);
			}
			return _item;
		}
	}
	
	/// <summary>
	/// One-shot callback for the guided mech step; it is cleared after its first call.
	/// </summary>
	private CallBack_Void m_callbackMech;
	private bool m_isGuidMech = false;
	
	/// <summary>
	/// Enters guided mode, clears any mech cooldown so the first press works, and shows guide step
	/// 4.
	/// </summary>
	public void SetGuidMech(CallBack_Void callback)
	{
		m_isGuidMech = true;
		m_callbackMech = callback;
		mechCDLeft = 0;
		showGuide(4);
	}
	
	/// <summary>
	/// The story attack-enemy guide blocks the button before anything else. In guided mode the
	/// owned count is not checked, the callback runs once before UseSkillMech, and guided mode ends
	/// only after a successful use. With none owned, it pauses and opens the purchase panel; a
	/// successful purchase calls this method again, which then reaches UseMech.
	/// </summary>
	public void OnClickMechSkill(){
		if(StoryCheck.instance.isGuidAttackEnemy())
		{
			UIManager.instance.showAlertTip("道具暂时不可用");
		}else if(m_isGuidMech)
		{
			if(isSprineBossNoHP || isSprineBossInQTE || isInHelpGuide || mechCDLeft > 0)
			{
				UIManager.instance.showAlertTip("道具暂时不可用");
			}else{
				HideGuide();
				if(m_callbackMech != null)
				{
					m_callbackMech();
					m_callbackMech = null;
				}
				if(LTUIInterface.instance.getInterface().UseSkillMech())
				{
					mechCDLeft = m_FTimeMech;
					m_isGuidMech = false;
				}else{
					UIManager.instance.showAlertTip("道具暂时不可用");
				}
			}
			
		}else if(m_item.Count <= 0){
			if(LTUIInterface.instance.getInterface().PauseGame())
			{
				LTUIInterface.instance.setGameRunPause(true);
				SDKManager.instance.sdkInstance.OnGamePause();
				BossBattleManager.instance.GamePause(true);
				CallBack_Void_B callback = null;
				callback = (isOK)=>{
					if(isOK)
					{
						OnClickMechSkill();
					}
				};
				UIBuyInGame.Show(callback);
			}
		}else{
			UseMech();
		}
	}
	
	/// <summary>
	/// Same blocking rules as guided mode; the cooldown starts only when UseSkillMech reports
	/// success.
	/// </summary>
	private void UseMech(){
		if(isSprineBossNoHP || isSprineBossInQTE || isInHelpGuide || mechCDLeft > 0)
		{
			UIManager.instance.showAlertTip("道具暂时不可用");
		}else{
			HideGuide();
			if(LTUIInterface.instance.getInterface().UseSkillMech())
			{
				mechCDLeft = m_FTimeMech;
			}else{
				UIManager.instance.showAlertTip("道具暂时不可用");
			}
		}
	}

	/// <summary>
	/// A skill placed by a pickup sets isLeftSkill while the game is paused. The first click here
	/// only unpauses and switches to the open state. From then on, each click outside cooldown uses
	/// the test values with no item cost. Otherwise an unowned weapon opens the unlock note, a
	/// cooldown shows an alert, and a normal use consumes one item.
	/// </summary>
	public void OnClickLeftSkill()
	{

		if(isSprineBossNoHP || isSprineBossInQTE || isInHelpGuide)
		{
			UIManager.instance.showAlertTip("道具暂时不可用");
		}else{
			HideGuide();
			int roleId = GameDataManager.getCurrentRoleId();
			RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(roleId);
			WeaponProperty leftWeapon = WeaponConfig.getWeaponVO(roleShownConfig.startWeaponId);
			Item itemLeft = ItemManager.instance.GetItem(leftWeapon.weaponId);

			//左技能上场了，点击bu 能透过campanelUI 显示的上来
			if(isLeftSkill){
				LTUIInterface.instance.setGameRunPause(false);
				isLeftSkill = false;
				isLeftSkillOpen= true;
			}else{
				//如果疑心技能已经离开屏幕，点击技能再回到屏幕上
				if(isLeftSkillOpen){
					if(!isLeftInCD)
					{
						int id = leftWeapon.skillId;
						// This branch always passes cout, testCd and testDuration, whatever the
						// test flag is, charges nothing and shows no alert on failure.
						if (LTUIInterface.instance.getInterface().UseSkill(id, cout, testCd, testDuration))
						{
							isLeftInCD = true;
							leftSkill.anima.StartPlayback();
							leftSkill.rlContent.transform.localScale = Vector3.one;
							leftCDLeft = w1Level.cdTimes;
							Debug.LogError("leftCDLeft is : " + leftCDLeft);
						}
					}
				}else if(itemLeft.Count <= 0){
					NoteUnlockSkillUI.Show(leftWeapon.weaponId);
				}else{
					if(isLeftInCD)
					{
						UIManager.instance.showAlertTip("技能恢复中");
					}else if (itemLeft.Count > 0)
					{
						int id = leftWeapon.skillId;
						if(test)
						{
							if (LTUIInterface.instance.getInterface().UseSkill(id, cout, testCd, testDuration))
							{
								isLeftInCD = true;
								leftSkill.anima.StartPlayback();
								leftSkill.rlContent.transform.localScale = Vector3.one;
								leftCDLeft = w1Level.cdTimes;
								Debug.LogError("leftCDLeft is : " + leftCDLeft);
							}
							else
							{
								UIManager.instance.showAlertTip("技能暂时不可用");
							}
						}else{
							if (LTUIInterface.instance.getInterface().UseSkill(id, w1Level.playTimes, w1Level.timeBetween, w1Level.duration))
							{
								// Records one unit of the weapon item as consumed.
								GameDataManager.addCostItem((ItemID)leftWeapon.weaponId , 1);
								isLeftInCD = true;
								leftSkill.anima.StartPlayback();
								leftSkill.rlContent.transform.localScale = Vector3.one;
								leftCDLeft = w1Level.cdTimes;
								Debug.LogError("leftCDLeft is : " + leftCDLeft);
							}
							else
							{
								UIManager.instance.showAlertTip("技能暂时不可用");
							}
						}
					}
				}

			}
		}
	}

	/// <summary>
	/// Mirrors the left button. The right weapon is the left weapon's nextLevelWeaponId, and
	/// itemLeft here holds the right weapon's item. The non-test path unpauses the run before
	/// calling UseSkill.
	/// </summary>
	public void OnClickRightSkill()
	{

		if(isSprineBossNoHP || isSprineBossInQTE || isInHelpGuide)
		{
			UIManager.instance.showAlertTip("道具暂时不可用");
		}else{
			HideGuide();
			int roleId = GameDataManager.getCurrentRoleId();
			RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(roleId);
			WeaponProperty leftWeapon = WeaponConfig.getWeaponVO(roleShownConfig.startWeaponId);
			WeaponProperty rightWeapon = WeaponConfig.getWeaponVO(leftWeapon.nextLevelWeaponId);
			Item itemLeft = ItemManager.instance.GetItem(rightWeapon.weaponId);

			//右技能上场了，点击bu 能透过campanelUI 显示的上来
			if(isRightSkill){
				
				LTUIInterface.instance.setGameRunPause(false);
				isRightSkill = false;
				isRightSkillOpen= true;
			}else{
				//如果右技能已经离开屏幕，点击技能再回到屏幕上
				if(isRightSkillOpen){
					if(!isRightInCD)
					{
						int id = rightWeapon.skillId;
						if (LTUIInterface.instance.getInterface().UseSkill(id, cout, testCd, testDuration))
						{

							isRightInCD = true;
							rightSkill.anima.StartPlayback();
							rightSkill.rlContent.transform.localScale = Vector3.one;
							rightCDLeft = w2Level.cdTimes;
						}
					}
				}else if(itemLeft.Count <= 0){
					NoteUnlockSkillUI.Show(rightWeapon.weaponId);
				}else{
					if(isRightInCD)
					{
						UIManager.instance.showAlertTip("技能恢复中");
					}else if (itemLeft.Count > 0)
					{

						int id = rightWeapon.skillId;
						if(test)
						{
							if (LTUIInterface.instance.getInterface().UseSkill(id, cout, testCd, testDuration))
							{

								isRightInCD = true;
								rightSkill.anima.StartPlayback();
								rightSkill.rlContent.transform.localScale = Vector3.one;
								rightCDLeft = w2Level.cdTimes;
							}
							else
							{
								UIManager.instance.showAlertTip("技能暂时不可用");
							}
						}else{

							LTUIInterface.instance.setGameRunPause(false);
							if (LTUIInterface.instance.getInterface().UseSkill(id, w2Level.playTimes, w2Level.timeBetween, w2Level.duration))
							{
								GameDataManager.addCostItem((ItemID)rightWeapon.weaponId , 1);
								isRightInCD = true;
								rightSkill.anima.StartPlayback();
								rightSkill.rlContent.transform.localScale = Vector3.one;
								rightCDLeft = w2Level.cdTimes;
							}
							else
							{
								UIManager.instance.showAlertTip("技能暂时不可用");
							}
						}
					}
				}
				
			}

		}

	}

	/// <summary>
	/// Passes the press to the skill manager unless a boss flag or the help guide blocks it.
	/// </summary>
	public void OnClickPetSkill()
	{
		if(isSprineBossNoHP || isSprineBossInQTE || isInHelpGuide)
		{
			UIManager.instance.showAlertTip("道具暂时不可用");
		}else
			mUISKillManager.UseSkill();
	}

	/// <summary>
	/// Refused during the help guide. The pause panel opens at depth 200 only when PauseGame
	/// succeeds, but the platform video call below runs either way: always on iOS, and on Android
	/// or in the editor only when ads are open.
	/// </summary>
	public void OnClickPaueGame()
	{
		if(isInHelpGuide)
			return;
		if(LTUIInterface.instance.getInterface().PauseGame())
		{

			UIManager.instance.ShowPanel("GamePauseUI", 200);
			SDKManager.instance.sdkInstance.OnGamePause();
			BossBattleManager.instance.GamePause(true);

		}

		if(DataController.IsIos)
		{
			IosFreeVideoManager.PlayVideo(2, 0, 0, null);
		}
		else if(Application.platform == RuntimePlatform.Android || Application.isEditor)
		{
			if(GMGSDKAssist.isAdsOpen())
			{
				GMGSDKAssist.AndroidPlayVideo(2, 0, 0, null);
			}
		}
	}

	/// <summary>
	/// Acts only on resume, when _isPause is false, and only while this panel is the top panel and
	/// no help guide runs; it then pauses the game behind the pause panel.
	/// </summary>
	void OnApplicationPause(bool _isPause){
		if(!_isPause){
			if(isInHelpGuide){
				return;
			}
			
			GameObject topPanel = UIManager.instance.GetTopPanel();
			if(topPanel != gameObject){
				return;
			}
			
			if(LTUIInterface.instance.getInterface().PauseGame())
			{

				UIManager.instance.ShowPanel("GamePauseUI", 200);
				SDKManager.instance.sdkInstance.OnGamePause();
				BossBattleManager.instance.GamePause(true);

			}
		}
	}
	
	/// <summary>
	/// Shop prop ids 1, 2 and 3 back these buttons. The second argument only reaches
	/// NoticeBuyPropUI when none are owned.
	/// </summary>
	public void OnClickDoubleCoin()
	{
		PropShopItem tmpItem = PropManager.getInstance().getPropItem(1);
		UseProp(tmpItem, 3);
	}
	
	public void OnClickDoubleAttack()
	{
		PropShopItem tmpItem = PropManager.getInstance().getPropItem(2);
		UseProp(tmpItem, 5);
	}

	public void OnClickShield()
	{
		PropShopItem tmpItem = PropManager.getInstance().getPropItem(3);
		UseProp(tmpItem, 5);
	}

	/// <summary>
	/// Uses prop 4, or prop 5 when the current level is -15.
	/// </summary>
	public void OnClickYJBS()
	{
		if(isSprineBossNoHP || isSprineBossInQTE || isInHelpGuide)
		{
			UIManager.instance.showAlertTip("道具暂时不可用");
		}else{
			PropShopItem tmpItem = PropManager.getInstance().getPropItem(4);
			if(GameDataManager.getVali(G_DataType.G_CURRENT_LEVELS, false) == -15)
			{
				tmpItem = PropManager.getInstance().getPropItem(5);
			}
			UseProp(tmpItem, 5);
		}
	}
	
	/// <summary>
	/// Remembered so OnPayResult can grant and use the same prop after a purchase.
	/// </summary>
	PropShopItem intentToUseProp;
	/// <summary>
	/// Does nothing unless PauseGame succeeds. With none owned and no teach pickup pending, it
	/// opens a purchase prompt; level -15 with item 1003 gets the New Year panel instead. Otherwise
	/// it triggers the button, which also saves the teach key for item 1003.
	/// </summary>
	private void UseProp(PropShopItem prop, int nums, bool force = false){
		if(LTUIInterface.instance.getInterface().PauseGame())
		{
			intentToUseProp = prop;
			if(!isYJBSTeach && ItemManager.instance.GetItem(prop.itemId).Count <= 0){
				if(GameDataManager.getVali(G_DataType.G_CURRENT_LEVELS, false) == -15 && prop.itemId == 1003)
				{
					UIManager.instance.ShowPanel(NewYearActivityBuyPanel.Name);
				}else	
					NoticeBuyPropUI.Show(prop.id, nums);
			}else{
				if(prop.itemId == 1003)
				{
					PlayerUtils.Save(NEW_YEAR_ACTIVITY_TEACH, 1);
				}
				mPropIDToButtons[prop.id].UseProp();
			}
		}
	}
	
	/// <summary>
	/// Resets the button mapped to shop prop 3.
	/// </summary>
	public void ResetShield()
	{
		PropShopItem prop = PropManager.getInstance().getPropItem(3);
		mPropIDToButtons[prop.id].Reset();
	}
	
	#region 暂停界面按键响应
	/// <summary>
	/// Opens the pause flow only when neither the guide overlay nor the help guide background is
	/// showing.
	/// </summary>
	public void OnClose()
	{
		if(!mGuid.rlContent.gameObject.activeSelf && !OcaserHelpGuideBkg.active) OnClickPaueGame();
	}
	#endregion
	
	
	#endregion


	/// <summary>
	/// Rebuilds the HUD for the current role. Role ids below 105 use the old hero atlas, matching
	/// the &gt;104 split in RefreshSkill. In Adventure mode it finds the current mission, then runs
	/// every refresher; resetData runs first because it clears the bars and the skill flags that
	/// the later refreshers redraw.
	/// </summary>
	private void RefreshPage()
	{
		int roleId = GameDataManager.getCurrentRoleId();
		RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(roleId);
		
		if (roleId < 105)
		{
			mTopInfo.spLogo.atlas = SelectModePanel.instance.OldHeroAtlas;
		}
		else
		{
			mTopInfo.spLogo.atlas = SelectModePanel.instance.NewHeroAtlas;
		}
		mTopInfo.spLogo.spriteName = roleShownConfig.middleLogoName;
		
		leftWeaponId = roleShownConfig.startWeaponId;
		WeaponProperty leftWeapon = WeaponConfig.getWeaponVO(leftWeaponId);
		rightWeaponId = leftWeapon.nextLevelWeaponId;
		WeaponProperty rightWeapon = WeaponConfig.getWeaponVO(rightWeaponId);
		
		w1Level = WeaponConfig.getWeaponLevelInfo(leftWeaponId, -1);
		w2Level = WeaponConfig.getWeaponLevelInfo(rightWeaponId, -1);
		
		skillLeft = SkillConfig.getInstance().getSkill(leftWeapon.skillId);
		skillRight =  SkillConfig.getInstance().getSkill(rightWeapon.skillId);

        hurtSp.gameObject.SetActive(false);

		isEndless = DataController.instance.CurSelectGameMode == GameMode.Adventure;
		if (DataController.instance.CurSelectGameMode == GameMode.Adventure)
		{
			// The level read here is one above the stored value. Channel 0 looks it up in the
			// level table; any other channel indexes exclusiveLevelData at level-1, which is the
			// stored value itself.
			int level = GameDataManager.getVali(G_DataType.G_CURRENT_LEVELS,false) + 1;
			LittleLevelData lvData;
			if(GameDataManager.getVali(G_DataType.G_CHANNLE_ID, false) == 0){
				lvData = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(level);       //获取小关卡表的数据
			}else{
				lvData = Callarix_ReadDatas.self.exclusiveLevelData[level-1];
			}
			// Excludes levels 0 and -1, which means stored values -1 and -2. A stored value of -15
			// gives level -14 and passes.
			if(level > 0 || level < -1)
			{
				if(lvData!=null)
				{
					int index = lvData.unDoneMissionIds[0];
					if(index >= 0)
					{
						mTask = ModelLevel_ReadDatas.Alldata.MissionList[index];
					}
				}
			}
			
			// The story is set up only when level data was found and StoryInterface exists; the
			// mission index is passed only if a mission was found.
			if(lvData!=null && StoryInterface.self != null)
			{
				if(mTask != null)
					StoryInterface.self.setCurMission(mTask.Mission_Index);
				StoryCheck.instance.CheckGameStory();
			}
		}
		
		resetData();
		RefreshBlood();
		RefreshCoin();
		RefreshKiller();
		RefreshProps();
		RefreshSkill();
		RefreshTaskInfo();
		RefreshNewYearActivity();
		RefreshDefenseModel();
	}
	
	/// <summary>
	/// Shows an alert only while the wing skill is active.
	/// </summary>
	public void ShowWingTip(){
		if(LTUIInterface.instance.getInterface().CheckWingSkill()){
			UIManager.instance.showAlertTip("翅膀技能使用中");
		}
	}
	
	/// <summary>
	/// Waits one second of scaled time before running the story check.
	/// </summary>
	IEnumerator CheckStroy()
	{
		yield return new WaitForSeconds(1.0f);
		StoryCheck.instance.CheckGameStory();
	}
	
	
	#region 按键事件操作
	#region 新年活动
	/// <summary>
	/// Level -15 starts with the boss bar shown, and both bars are set to the ratio directly, so
	/// there is no easing on entry. The casts avoid integer division: 30 of 120 gives 0.25 rather
	/// than 0.
	/// </summary>
	private void RefreshNewYearActivity()
	{
		int level = GameDataManager.getVali(G_DataType.G_CURRENT_LEVELS,false);
		
		if(level == -15)
		{
			bossAttack.bossBlood.SetActive(true);
			isBossBattle = true;
			bossAttack.foreground.SetActive(true);
			
			int curOcaserBlood = NewYearActivityManager.instance.CurOcaserBlood;
			int curOcaserBloodMax = NewYearActivityManager.instance.CurOcaserBloodMax;
			targetBloodRation = (float)curOcaserBlood / (float)curOcaserBloodMax;
			bossAttack.bossBloodSlider.value = targetBloodRation;
			bossAttack.slow_foreground.value = targetBloodRation;
			
		}
	}
	#endregion
	
	
	/// <summary>
	/// Shown only for mission type 15 in Adventure mode; any other case deactivates it.
	/// </summary>
	private void RefreshDefenseModel()
	{
		if (DataController.instance.CurSelectGameMode == GameMode.Adventure && mTask != null && mTask.Mission_type ==15)
		{
			Debug.LogError("显示！");
			defenseModel.gameObject.SetActive(true);
			defenseModel.Show();
		}
		else
			defenseModel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Updates only the target; Update eases the bar toward it.
	/// </summary>
	public void ChangeNewYearUI()
	{
		int curOcaserBlood = NewYearActivityManager.instance.CurOcaserBlood;
		int curOcaserBloodMax = NewYearActivityManager.instance.CurOcaserBloodMax;
		targetBloodRation = (float)curOcaserBlood / (float)curOcaserBloodMax;

	}
	
	/// <summary>
	/// Hidden when there is no mission or the mode is Classic. Mission types 11, 12, 13 and 17 show
	/// the remaining time as mm:ss: 125 seconds gives 02:05, and the %3600 drops whole hours, so
	/// 3725 also gives 02:05. All other types show progress/goal.
	/// </summary>
	private void RefreshTaskInfo()
	{
		if(mTask == null || DataController.instance.CurSelectGameMode == GameMode.Classic)
		{
			mTaskItemInfo.rlContent.SetActive(false);
		}else{
			mTaskItemInfo.rlContent.SetActive(true);
			mTaskItemInfo.spLogo.spriteName = mTask.Mission_Icon;
			
			int TaskGoal = GameDataManager.getVali(G_DataType.G_TASK_GOAL, false);
			int TaskProgress;
			if (mTask.Mission_type == 11 || mTask.Mission_type == 12 || mTask.Mission_type == 13 || mTask.Mission_type == 17)
			{
				TaskProgress = GameDataManager.getVali(G_DataType.G_TASK_TIME_REMAIN, false);
				int time = Mathf.FloorToInt(TaskProgress);
				int mm = (time % 3600) / 60;
				int ss = time % 60;
				string str = string.Format("{0:d2}:{1:d2}", mm, ss);
				mTaskItemInfo.labMsg.text = str;
			}else{
				TaskProgress = GameDataManager.getVali(G_DataType.G_TASK_COMPLISHED, false);
				// A negative progress is shown as 0.
				if(TaskProgress < 0)
				{
					TaskProgress = 0;
				}
				
				// preTaskProgress starts at -1, so the first positive progress also plays the
				// intro; an unchanged value does not replay it. Mission type 10 also shows a
				// reward tip.
				if(TaskProgress > 0 && preTaskProgress != TaskProgress){
					if(null != mTask)
					{
						mTaskNoteUI.spShown.spriteName = mTask.Mission_Icon;
						if(mTaskNoteUI.spShownAnima != null)
						{
							mTaskNoteUI.spShownAnima.startIntro();
							if(mTask.Mission_type == 10 ||
								mTask.Mission_type == 12)
							{
								showRewardTips(1, "卷轴");
							}
						}
					}

				}
				
				preTaskProgress = TaskProgress;

				mTaskItemInfo.labMsg.text = TaskProgress + "/" + TaskGoal;
			}
		}
	}
	
	
	#region 技能升级后数据的刷新
	/// <summary>
	/// The local skillLeft and skillRight hide the fields of the same name, which only RefreshPage
	/// sets. A button looks normal when the role owns the weapon or a pickup placed it; otherwise
	/// it is greyed and its animator playback starts.
	/// </summary>
	private void RefreshSkill()
	{
		Debug.Log("调用了刷新技能的代码");
		int roleId = GameDataManager.getCurrentRoleId();
		RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(roleId);
		WeaponProperty leftWeapon = WeaponConfig.getWeaponVO(roleShownConfig.startWeaponId);
		WeaponProperty rightWeapon = WeaponConfig.getWeaponVO(leftWeapon.nextLevelWeaponId);
		
		SkillProperty skillLeft = SkillConfig.getInstance().getSkill(leftWeapon.skillId);
		SkillProperty skillRight = SkillConfig.getInstance().getSkill(rightWeapon.skillId);
		
		leftSkill.btn.gameObject.SetActive(true);
		leftSkill.spLogo.atlas = roleId > 104 ? m_newRoleAtlas : m_oldRoleAtlas;
		
		leftSkill.spLogo.spriteName = skillLeft.spriteName;
		if (WeaponConfig.IsRoleHasWeapon(leftWeapon.weaponId) || isLeftSkill/**箭头点出左武器*/)
		{
			if (leftSkill.anima != null)
			{
				leftSkill.anima.StopPlayback();
			}
			leftSkill.spBackground.color = Color.white;
		}
		else
		{
			if (leftSkill.anima != null)
			{
				leftSkill.anima.StartPlayback();
			}
			leftSkill.spBackground.color = skillBtnColorInDisable;
		}
		
		rightSkill.btn.gameObject.SetActive(true);
		rightSkill.spLogo.atlas = roleId > 104 ? m_newRoleAtlas : m_oldRoleAtlas;
		
		rightSkill.spLogo.spriteName = skillRight.spriteName;
		if (WeaponConfig.IsRoleHasWeapon(rightWeapon.weaponId) || isRightSkill/**箭头点出右武器*/)
		{
			if (rightSkill.anima != null)
			{
				rightSkill.anima.StopPlayback();
			}
			rightSkill.spBackground.color = Color.white;
		}
		else
		{
			if (rightSkill.anima != null)
			{
				rightSkill.anima.StartPlayback();
			}
			rightSkill.spBackground.color = skillBtnColorInDisable;
		}
	}
	#endregion
	
	
	#region 道具的刷新
	/// <summary>
	/// Each prop button redraws itself; this runs on both consume and item-count events.
	/// </summary>
	private void RefreshProps()
	{
		int nums = rlProps.props.Count;
		for(int i = 0; i < nums; ++i)
		{
			rlProps.props[i].Refresh();
		}
	}
	#endregion
	
	
	/// <summary>
	/// Returns the HUD to its start-of-run state: boss bars hidden, combo cleared, props reset, pet
	/// skill back to its default, and pickup and teach flags cleared, before the skill buttons are
	/// redrawn.
	/// </summary>
	public void resetData()
	{
		Debug.LogError("游戏初始化：隐藏了BOSS的血条");
		bossAttack.bossBlood.SetActive(false);
		bossAttack.bossPower.SetActive(false);
		bossAttack.bossPowerSprite.fillAmount = 0;
		isBossBattle = false;
		rewardTip.SetActive(false);
		
		comboReset();
		lastComboTime = System.DateTime.Now;
		
		int nums = rlProps.props.Count;
		for(int i = 0; i < nums; ++i)
		{
			rlProps.props[i].Reset();
		}
		
		// The in-cooldown flags stay set; the next unpaused Update drives the remaining time below
		// 0 and clears them.
		leftCDLeft = 0;
		rightCDLeft = 0;

        hurtSp.gameObject.SetActive(false);

		// -1 makes getAtlas fall back to the current pet, then to the role's default pet.
		UIAtlas atlas = getAtlas(-1);
		mUISKillManager.init(-1, atlas);
		isLeftSkill = false;
		isRightSkill = false;
		isLeftSkillOpen = false;
		isRightSkillOpen = false;
		
		isLeftSkill = false;
		isRightSkill = false;
		isLeftSkillOpen = false;
		isRightSkillOpen = false;
		
		isYJBSTeach = false;
		
		RefreshSkill();
	}
	
	/// <summary>
	/// Reinitialises only the pet skill icon with the default pet's atlas, leaving the rest of the
	/// HUD untouched.
	/// </summary>
	public void resetPetSKillIconOnly()
	{
		UIAtlas atlas = getAtlas(-1);
		mUISKillManager.init(-1, atlas);
	}
	
	/// <summary>
	/// Forwards to PlayOcaserAngryFly on the shared instance.
	/// </summary>
	public void PlayOcaserBossAngry()
	{
		instance.PlayOcaserAngryFly();
	}
	#endregion
	
	#region 角色升级后数据的刷新
	
	private void RefreshKiller()
	{
		mTopInfo.labKiller.text = GameDataManager.getVali(G_DataType.G_KILLER_COUNT, false).ToString();
	}
	
	private void RefreshCoin()
	{
		mTopInfo.labCoin.text = GameDataManager.getVali(G_DataType.G_COIN,false).ToString();
	}
	
	private void RefreshBlood()
	{
		setBloods(GameDataManager.getVali(G_DataType.G_CURRENT_LIVES,false));
	}
	
	private void OnEvent_Consume(object sender,GameEvent evt)
	{
		RefreshProps();
	}
	
	private void OnEvent_TaskProgressChange(object sender,GameEvent evt)
	{
		RefreshTaskInfo();
	}
	
	private void OnEvent_TimeRemainChange(object sender, GameEvent evt)
	{
		RefreshTaskInfo();
	}
	
	public void OnEvent_KillNpc(object sender, GameEvent evt)
	{
		RefreshKiller();
	}

	public void OnEvent_CollectCoin(object sender,GameEvent evt)
	{
		RefreshCoin();
	}

	/// <summary>
	/// Lives are not redrawn while the fight state is LevelSuccess.
	/// </summary>
	public void OnEvent_Life(object sender,GameEvent evt)
	{
		//过关期间不刷新
		if (GameDataManager.getVali(G_DataType.G_FIGHT_STATE, false) == (int)G_GameStatus.LevelSuccess)
		{
		}
		else
			RefreshBlood();
	}

	public void OnEvent_GameStatusChange(object sender,GameEvent evt)
	{
		int value = GameDataManager.getVali(G_DataType.G_FIGHT_STATE,false);
		switch((G_GameStatus)value)
		{
		case G_GameStatus.Readying:
			break;
		case G_GameStatus.FighterDead:
			break;
		case G_GameStatus.LevelSuccess:
			break;
		case G_GameStatus.LevelFailed:
			break;
		}
	}
	
	/// <summary>
	/// Branches on the event's runtime type. A role upgrade for the current role rewrites max and
	/// current lives, attack and defense from the new level. An upgrade of a pet-tagged item
	/// refreshes the pet cooldown. A weapon upgrade rewrites the attack and power levels, reloads
	/// both level records and zeroes the cooldown of the upgraded weapon.
	/// </summary>
	public void OnEvent_Upgrade(object sender,GameEvent evt)
	{
		Type t = evt.GetType();
		if(t == typeof(ItemUpgradeEvent))
		{
			ItemUpgradeEvent e = evt as ItemUpgradeEvent;
			Item item = ItemManager.instance.GetItem(e.itemId);
			if((int)e.itemId == GameDataManager.getCurrentRoleId())
			{
				RoleLevelProperty level = RoleConfig.getRoleLevelInfo(e.itemId, -1);
				
				if(level != null)
				{
					GameDataManager.setVal(G_DataType.G_MAX_LIFE,level.lifeLevel);
					GameDataManager.setVal(G_DataType.G_CURRENT_LIVES,level.lifeLevel);
					GameDataManager.setVal(G_DataType.G_ATTACK_LEVEL_EXTRA,level.attack);
					GameDataManager.setVal(G_DataType.G_DEFENSE_LEVEL,level.defense);
				}
			}
			else if(item.tag == "pet"){
				mUISKillManager.RefresCDTime();
			}
			
		}else if(t == typeof(WeaponUpgradeEvent))
		{
			Debug.Log("武器升级，进化事件触发");
			int roleId = GameDataManager.getCurrentRoleId();
			WeaponID weaponId = RoleConfig.getRoleWeaponId(roleId);
			Debug.Log(ItemManager.instance.GetItem((ItemID)weaponId).name);
			WeaponLevelProperty level = WeaponConfig.getWeaponLevelInfo(weaponId, -1);
			
			GameDataManager.setVal(G_DataType.G_ATTACK_LEVEL,level.attackAdd);
			GameDataManager.setVal(G_DataType.G_POWER_LEVEL,level.powerAdd);
			w1Level = WeaponConfig.getWeaponLevelInfo(leftWeaponId, -1);
			w2Level = WeaponConfig.getWeaponLevelInfo(rightWeaponId, -1);
			
			var roleIndex = RoleConfig.getRoleWeaponIndex(roleId);
			GameDataManager.setVal(G_DataType.G_CHOOZED_NUM,roleIndex);
			var pId = (int)((WeaponUpgradeEvent)evt).weaponId;
			if(pId == leftWeaponId)
			{
				leftCDLeft = 0;
			}else if(pId == rightWeaponId)
			{
				rightCDLeft = 0;
			}
			
			// A role weapon index above 0 stores the weapon id as the weapon level; index 0 stores
			// -1.
			if(roleIndex > 0){
				GameDataManager.setVal(G_DataType.G_WEAPON_LEVEL, (int)weaponId);
			}else{
				GameDataManager.setVal(G_DataType.G_WEAPON_LEVEL, -1);
			}
			LTUIInterface.instance.getInterface().OnUpgrade(2);
			RefreshSkill();
		}
	}
	
	/// <summary>
	/// Ignored when no mission was set. Success marks the mission as ended and plays every intro in
	/// animas; failure marks it as failed. Both run the mission check.
	/// </summary>
	public void OnEvent_Task(object sender,GameEvent evt)
	{
		if(null == mTask)
		{
			return;
		}

		var e = evt as MissionEvent;
		if (e.isSuccess)
		{
			StoryInterface.self.setIsMissionEnd(true);
			MissionCheck.self.CheckMissionSystem();
			
			int length = animas.Count;
			for(int i=0; i<length; i++)
			{
				animas[i].startIntro();
			}
		}else{
			StoryInterface.self.setIsMissionFailed(true);
			MissionCheck.self.CheckMissionSystem();
		}
    }
	
	/// <summary>
	/// The pet skill is rebuilt only when the equipped id differs from the current pet id.
	/// </summary>
	public void OnEvent_EquipeChange(object sender, GameEvent evt)
	{
		var e = evt as PetEquipeStatusChangeEvent;
		Item item = ItemManager.instance.GetItem(e.curEquipId);
		Debug.Log(item.itemId);
		Debug.Log("更换了宠物：" + item.name);
		
		if(e.curEquipId != GameDataManager.getCurrentPetId())
		{
			GameDataManager.setVal(G_DataType.G_PET, e.curEquipId);
			mUISKillManager.init(e.curEquipId, getAtlas(e.curEquipId));
		}
	}
	
	/// <summary>
	/// Pickup types: 1 places a skill and pauses for guide step 0 or 1; 2 flies an icon to a skill
	/// button; 3 equips a pet and pauses for guide step 2; 4 adds a potion and pauses for guide
	/// step 3. Any other type is ignored.
	/// </summary>
	public void OnEvent_PickUp(object sender, GameEvent evt)
	{
		PickUpEvent e = evt as PickUpEvent;
		string iconSpName = "";
		switch(e.type)
		{
			case 1:
			{//技能
				LTUIInterface.instance.setGameRunPause(true);
				int id = RoleConfig.getRoleWeaponIdByIndex(GameDataManager.getCurrentRoleId(), e.id);
				WeaponProperty weaPro = WeaponConfig.getWeaponVO(id);

				if(e.id == 0){
					isLeftSkill = true;
					// isLeftSkill makes RefreshSkill draw the button as usable, and the next click
					// unpauses.
					RefreshSkill();
					showGuide(0);
				}
				else if(e.id == 1){
					isRightSkill = true;
					RefreshSkill();
					showGuide(1);
				}
			}break;
			case 2:
			{
				mTaskNoteUI.spPickUp.atlas = leftSkill.spLogo.atlas;
				if(e.id == 0){
					// Sets the fly target to the skill logo and stores breathObj, which
					// OnPickupAnimaEvent pulses once the flight ends. An id other than 0 or 1
					// leaves breathObj as it was.
					mTaskNoteUI.spPickAnima.endPos = leftSkill.spLogo.transform.worldToLocalMatrix * leftSkill.spLogo.transform.position;
					breathObj = leftSkill.btn.gameObject;
					iconSpName = leftSkill.spLogo.spriteName;
				}
				else if(e.id == 1){
					mTaskNoteUI.spPickAnima.endPos = rightSkill.spLogo.transform.worldToLocalMatrix * rightSkill.spLogo.transform.position;
					breathObj = rightSkill.btn.gameObject;
					iconSpName = rightSkill.spLogo.spriteName;
				}
				if(breathObj != null)
				{
					if(mTaskNoteUI.spPickAnima != null)
					{
						mTaskNoteUI.spPickUp.spriteName = iconSpName;
						mTaskNoteUI.spPickUp.MakePixelPerfect();
						mTaskNoteUI.spPickAnima.reset();
						mTaskNoteUI.spPickAnima.startIntro();
					}
				}
			}
			break;
			case 3:
			{	//宠物
				LTUIInterface.instance.setGameRunPause(true);
				int id = e.id;
				// Ids below 31 are shifted by 31, so pickup id 5 equips pet 36, which getAtlas
				// maps to the new role atlas.
				if(e.id < 31)
				{
					id = e.id + 31;
				}
				
				GameDataManager.setVal(G_DataType.G_PET, id);
				
				mUISKillManager.init(id, true, getAtlas(id));
				mUISKillManager.isCDing = false;
				mUISKillManager.spProgress.fillAmount = 0;
				
				showGuide(2);
			}
			break;
			case 4:
			{
				//药剂
				LTUIInterface.instance.setGameRunPause(true);
				//修改玩家携带药剂数量
				isYJBSTeach = true;
				// The label must be "x" followed by an integer: "x2" becomes "x3". Only the label
				// changes; isYJBSTeach is what lets UseProp work with none owned.
				rlProps.props[2].labName.text = "x"+ (int.Parse(rlProps.props[2].labName.text.Substring(1)) + 1);
				showGuide(3);
			}
			break;
		}
	}
	#endregion
	
	/// <summary>
	/// A negative id falls back to the current pet, then to the role's default pet. Ids below 36
	/// use the normal atlas, so 35 gives normal and 36 gives the new role atlas.
	/// </summary>
	public UIAtlas getAtlas(int petId){
		if(petId < 0) petId = GameDataManager.getCurrentPetId();
		if(petId < 0) petId = RoleConfig.getRoleShownConfig(GameDataManager.getCurrentRoleId()).petId;
		
		if(petId < 36)
            return m_normalAtlas;
		else
            return m_newRoleAtlas;
	}
	
	#region 引导遮罩相关
	
	/// <summary>
	/// number indexes mSkillGuids.steps directly: 0 and 1 for skill pickups, 2 for pets, 3 for
	/// potions, 4 for the mech. finderPos x and y place the finger, and its z becomes the finger's
	/// x scale, so -1 mirrors it. Null target entries are skipped.
	/// </summary>
	public void showGuide(int number)
	{
		GuidUIStep guid = mSkillGuids.steps[number];
		mGuid.rlContent.SetActive(true);
		mGuid.rlFinger.gameObject.SetActive(true);
		mGuid.rlShader.gameObject.SetActive(true);
		//控制层级
		
		mGuid.rlShader.depth = guid.depthOfSahder;
		
		mGuid.rlFinger.localPosition = new Vector3(guid.finderPos.x,guid.finderPos.y, 0);
		mGuid.rlFinger.localScale = new Vector3(guid.finderPos.z,1, 1);
		
		int nums = guid.infos.Count;
		for(int i = 0 ; i < nums; ++i)
		{
			GuidUIStepItem item = guid.infos[i];
			if(item != null)
			{
				item.target.depth = item.depath;
			}
		}
	}
	
	/// <summary>
	/// Hides only the root; the finger and shader are switched back on by the next showGuide.
	/// </summary>
	public void HideGuide()
	{
		mGuid.rlContent.SetActive(false);
	}
	
	#endregion
	
	/// <summary>
	/// Acts only on result code 1 for request 420. It grants one unit of the remembered prop and
	/// runs UseProp again, so intentToUseProp must have been set by an earlier UseProp.
	/// </summary>
	public void OnPayResult (int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData) {
		if (resultCode == 1)
		{
			if (requestCode == 420)
			{
				ItemManager.instance.AddItem(intentToUseProp.itemId, 1);
				UseProp(intentToUseProp, -1, true);
			}
		}
	}
	
	
	
	/// <summary>
	/// Reacts only to a finished intro. The coroutine is started by name, because StopCoroutine
	/// with a string only stops coroutines started that way; this restarts the pulse instead of
	/// stacking it.
	/// </summary>
	public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
	{
		if(finish && intro)
		{
			StopCoroutine("PlayTaskAnima");
			StartCoroutine("PlayTaskAnima");
		}
	}
	
	#region 任务进度变化时任务部分得动画
	/// <summary>
	/// Scales the task logo to 1.3 over 0.2 seconds, then back to 1 over 0.2 seconds.
	/// </summary>
	private IEnumerator PlayTaskAnima()
	{
		TweenScale.Begin(mTaskItemInfo.spLogo.gameObject, 0.2f, Vector3.one * 1.3f).style = UITweener.Style.Once;
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(mTaskItemInfo.spLogo.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
		yield return new WaitForSeconds(0.2f);
	}
	#endregion
	
	/// <summary>
	/// Skill button set by a type 2 pickup; it is the object the pickup pulse scales.
	/// </summary>
	private GameObject breathObj;
	
	/// <summary>
	/// Same restart-by-name pattern as onAnimaEvent, passing breathObj as the coroutine argument.
	/// </summary>
	public void OnPickupAnimaEvent(LTAnimation target, bool intro, bool finish)
	{
		if(finish && intro)
		{
			StopCoroutine("PlayPickUpBreathAnima");
			StartCoroutine("PlayPickUpBreathAnima", breathObj);
		}
	}
	
	private IEnumerator PlayPickUpBreathAnima(GameObject obj)
	{
		TweenScale.Begin(obj, 0.2f, Vector3.one * 1.3f).style = UITweener.Style.Once;
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(obj, 0.2f, Vector3.one).style = UITweener.Style.Once;
		yield return new WaitForSeconds(0.2f);
	}
	
	/// <summary>
	/// Editor context-menu action that wires the prop and skill button references from child paths;
	/// the top and task fitters do nothing.
	/// </summary>
	[ContextMenu("AutoFit")]
	public void AutoFit()
	{
		
		AutoFitProp();
		AutoFitSkillButton(leftSkill,"BottomLeft");
		AutoFitSkillButton(rightSkill,"BottomRight");
		AutoFitTask();
		AutoFitTop();
	}
	
	private void AutoFitTop()
	{

	}
	
	private void AutoFitTask()
	{

	}
	
	/// <summary>
	/// Rebuilds the prop list from four children named btnProp1 to btnProp4 under Right/rlProps,
	/// replacing any existing entries.
	/// </summary>
	private void AutoFitProp()
	{
		UnityEngine.Transform trans_ = transform.Find("Right/rlProps");
		rlProps.rlContent = trans_.gameObject;
		rlProps.props.Clear();
		for(int i = 1; i <= 4; ++i)
		{
			PropButtInfo item = new PropButtInfo();
			AutoFitProp(item,trans_,"btnProp"+(i));
			rlProps.props.Add(item);
		}
	}

	private void AutoFitProp(PropButtInfo info,UnityEngine.Transform parent,string name)
	{
		UnityEngine.Transform trans_ = parent.Find(name);
		info.btn = trans_.GetComponent<UIButton>();
		info.labName = trans_.Find("Label").GetComponent<UILabel>();
		info.spLogo = trans_.Find("rlBgs/spLogo").GetComponent<UISprite>();
		info.spPrgress = trans_.Find("spProgress").GetComponent<UISprite>();

	}

	/// <summary>
	/// Fills a skill button's references from children of parent/Button; the cooldown fill is the
	/// child named Sprite.
	/// </summary>
	private void AutoFitSkillButton(GameRunSkillButtonInfo info,string parent)
	{
		UnityEngine.Transform trans_ = transform.Find(parent + "/Button");
		info.btn = trans_.GetComponent<UIButton>();
		info.rlContent = info.btn.gameObject;
		info.spBackground = trans_.Find("Background").GetComponent<UISprite>();
		info.spLogo = trans_.Find("spLogo").GetComponent<UISprite>();
		info.spTime = trans_.Find("Sprite").GetComponent<UISprite>();
		info.anima = info.btn.GetComponent<Animator>();
	}
}
