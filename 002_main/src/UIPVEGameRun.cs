/*
 * Runs the heads-up display for a PVE boss fight: health bars for the boss and up to two roles,
 * six skill buttons with cooldowns, floating damage numbers, crit and warning banners, QTE prompts
 * and a first-time tutorial. Awake stores the singleton and subscribes to GameEventDispatcher
 * events, and OnDestroy removes the same subscriptions. The static Show must be called to open the
 * panel. It reads role and pet ids from GameDataManager and PlayerPrefs and configures the
 * buttons. ShowPage then clears leftovers and starts either the dialogue tutorial or the
 * three-second warning, which ends by dispatching "gamestart". Each frame Update advances cooldown
 * overlays, drains health bars and moves damage labels, while button clicks queue attacks through
 * LTUIInterface and ArenaDataManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIPVEGameRun : MonoBehaviour
{
    /// <summary>
    /// Panel key passed to UIManager.ShowPanel and HidePanel.
    /// </summary>
    public const string Name = "UIPVEGameRun";

    public static bool isBackSelectRole = false;

    /// <summary>
    /// Passed to the integer overload of Random.Range in createQTE, whose upper bound is exclusive,
    /// so a QTE lifeTime is 1, 2 or 3.
    /// </summary>
    public static int qteLifeStartTime = 1;
    public static int qteLifeEndTime = 4;
    public static int qteClickCountMax = 5;

    /// <summary>
    /// Set in Awake; the static Show and the skill-unlock handler go through it, so the panel
    /// object must have been awoken before Show is called.
    /// </summary>
    public static UIPVEGameRun instance;

	/// <summary>
	/// 怪物血量
	/// </summary>
	public PVEUIBlood Blood_Boss;

	/// <summary>
	/// 角色1血量
	/// </summary>
	public PVEUIBlood Blood_Role1;

	/// <summary>
	/// 角色2血量
	/// </summary>
	public PVEUIBlood Blood_Role2;

    public GameObject Crit;
    public GameObject Warning;
    public Transform DemageContains;
    public Transform DemagePool;
    public GameObject DemagePrefab;

    public TweenAlpha BloodView;

    /// <summary>
    /// 使用角色技能1
    /// </summary>
    public ArenaSkillVO Role1Skill1;
    /// <summary>
    /// 使用角色技能2
    /// </summary>
    public ArenaSkillVO Role1Skill2;
    /// <summary>
    /// 使用角色技能1
    /// </summary>
    public ArenaSkillVO Role2Skill1;
    /// <summary>
    /// 使用角色技能2
    /// </summary>
    public ArenaSkillVO Role2Skill2;
    /// <summary>
    /// 使用宠物 
    /// </summary>
    public ArenaSkillVO Pet1Skill;
    public ArenaSkillVO Pet2Skill;

    #region 记录缩写id
    /// <summary>
    /// Role ids below 100 are treated as no role, both when building buttons and when showing bars.
    /// Pet ids below 31 make SetBtnPetMethod fall back to the master role's configured pet.
    /// </summary>
    private int role1 , role2 , pet1 , pet2;
    #endregion

    public GameObject Role1BtPanel;
    public GameObject Role2BtPanel;

    /// <summary>
    /// Written when a locked skill button opens the unlock screen. OnEvent_Upgrade later reads
    /// these to decide which button becomes usable: 0 selects role 1 or the first skill, 1 selects
    /// role 2 or the second skill.
    /// </summary>
    public int save_RoleArrayIndex;
    public int save_WeaponIndex;


    #region 教学
    public GameObject teachGroup;
    public GameObject manGroup;
    public GameObject womanGroup;
    public UILabel manLabel;
    public UILabel womanLabel;

    /// <summary>
    /// Each row is a speaker tag ("man" or "woman") and a line of text. TeachLogicStart plays them
    /// in order and uses the row index to pick pveTeachAudio[i], so that array needs at least four
    /// clips.
    /// </summary>
    private string[,] words = {    { "woman", "端木燕，我回不了头了，你快走吧！" },
                                { "man", "不，我不会放弃的，相信我，灵灵！" },
                                { "woman", "我控制不了自己了，你快走！啊！" },
                                { "man", "灵灵，我一定会救你的，等我！" } };

    public GameObject TeachSkillMask;
    public GameObject TeachSkillFinger;
    public GameObject TeachSkillHitFinger;

    /// <summary>
    /// Persisted in PlayerPrefs with both key and value passed through MD5Code. A missing key reads
    /// as encoded "false". The value is written as "True"/"False" and read back with bool.Parse,
    /// which throws if the decoded text is not a boolean.
    /// </summary>
    private bool isPassedTeach
    {
        get
        {
            return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("is_teach_pveboss_finish"), MD5Code.Encode("false"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("is_teach_pveboss_finish"), MD5Code.Encode("" + value));
        }
    }

    /// <summary>
    /// Reread from PlayerPrefs in every OnEnable. While false, pause and most skill buttons ignore
    /// clicks, QTE creation pauses the game, and a 999 hit on role 1 starts the skill tutorial.
    /// </summary>
    private bool isTeachFristEnterPVEUI;
    /// <summary>
    /// Set by TeachUseSkill and cleared by the first tutorial click on role 2's first skill, so the
    /// tutorial cast fires only once.
    /// </summary>
    private bool isOnTeachSkill = false;
    #endregion

    public GameObject QTEPrefab;
    public Transform QTEContainer;

    /// <summary>
    /// Local positions inside QTEContainer: an nTag of 0 uses the left one, and any other value
    /// uses the right one.
    /// </summary>
    private Vector3 LeftClickPos = new Vector3(-100, 0, 0);
    private Vector3 RightClickPos = new Vector3(100, 0, 0);

    void Awake()
    {
        instance = this;
		// Every listener added here has a matching removeListener in OnDestroy; a new event must
		// be added to both places.
		GameEventDispatcher.addListener("ArenaBloodEvent" , OnArenaBloodListener);  
        GameEventDispatcher.addListener("WeaponUpgradeEvent", OnEvent_Upgrade);
        GameEventDispatcher.addListener("PetEquipeStatusChangeEvent", OnPetChangeEvent);

        GameEventDispatcher.addListener("UIAndGameEvent", OnGetPVEResult);

        GameEventDispatcher.addListener("BeginQTE", OnShowQTE);
        GameEventDispatcher.addListener("QTEResultEvent", OnGetQTEResult);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ArenaBloodEvent", OnArenaBloodListener);
        GameEventDispatcher.removeListener("WeaponUpgradeEvent", OnEvent_Upgrade);
        GameEventDispatcher.removeListener("PetEquipeStatusChangeEvent", OnPetChangeEvent);

        GameEventDispatcher.removeListener("UIAndGameEvent", OnGetPVEResult);

        GameEventDispatcher.removeListener("BeginQTE", OnShowQTE);
        GameEventDispatcher.removeListener("QTEResultEvent", OnGetQTEResult);
    }

    void OnEnable()
    {
        isTeachFristEnterPVEUI = bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("is_Frist_Enter_PVEUI"), MD5Code.Encode("false"))));
    }

    void Disable()
    {
        StopAllCoroutines();
    }

    #region 响应事件
    void OnArenaBloodListener(object sender, GameEvent evt)
    {
        ArenaBloodEvent be = (ArenaBloodEvent)evt;
		// An initial-health event resets a bar to full. bloodMax, bloodNum and bloodShow all take
		// nBlood, for example 5000 shows "5000/5000" with fill 1. Zeroing bloodAddToReduce stops
		// BloodReduce from draining an amount left over from a previous fight.
		if (be.eCamp == EArenaData.ARENA_类型_初始血量)
        {
            if (be.chooseSide == 0) //chooseSide   0--- boss  1---role1  2---role2
            {
                Blood_Boss.bloodAddToReduce = 0;
				Blood_Boss.bloodMax = be.nBlood;
				Blood_Boss.bloodNum = Blood_Boss.bloodMax;
				Blood_Boss.bloodShow = Blood_Boss.bloodMax;
                Blood_Boss.progress.fillAmount = 1;
                Blood_Boss.blood.text = "" + Blood_Boss.bloodNum + "/" + Blood_Boss.bloodMax;
			}
			else if (be.chooseSide == 1)
			{
                // Same 100 threshold as SetBtnRoleMethod. The atlas is looked up by the logo name
                // and assigned before spriteName so the sprite resolves in the right atlas.
                if (role1 >= 100)
                {
                    string iconName = RoleConfig.getRoleShownConfig(role1).largeLogoName;
                    UIAtlas ia = DataController.GetAtlasByName(iconName);
                    Blood_Role1.icon.atlas = ia;
                    Blood_Role1.bloodAddToReduce = 0;
                    Blood_Role1.icon.spriteName = RoleConfig.getRoleShownConfig(role1).largeLogoName;
                    Blood_Role1.bloodMax = be.nBlood;
                    Blood_Role1.bloodNum = Blood_Role1.bloodMax;
                    Blood_Role1.bloodShow = Blood_Role1.bloodMax;
                    Blood_Role1.progress.fillAmount = 1;
                    Blood_Role1.blood.text = "" + Blood_Role1.bloodNum + "/" + Blood_Role1.bloodMax;
                }
			}
			else if (be.chooseSide == 2 )
			{
                if (role2 >= 100)
                {
                    string iconName = RoleConfig.getRoleShownConfig(role2).largeLogoName;
                    Blood_Role2.icon.atlas = DataController.GetAtlasByName(iconName);
                    Blood_Role2.bloodAddToReduce = 0;
                    Blood_Role2.icon.spriteName = RoleConfig.getRoleShownConfig(role2).largeLogoName;
                    Blood_Role2.bloodMax = be.nBlood;
                    Blood_Role2.bloodNum = Blood_Role2.bloodMax;
                    Blood_Role2.bloodShow = Blood_Role2.bloodMax;
                    Blood_Role2.progress.fillAmount = 1;
                    Blood_Role2.blood.text = "" + Blood_Role2.bloodNum + "/" + Blood_Role2.bloodMax;
                }
			}
		}else{
			// For damage events nBlood is the amount dealt. It is shown as a floating number
			// through GetDamage and then passed to the bar's SetDate.
			if(be.eCamp == EArenaData.ARENA_阵营_敌方){
                GetDamage(be.nBlood);
                Blood_Boss.SetDate(be.nBlood);
			}
			else if (be.eCamp == EArenaData.ARENA_阵营_我方)
			{
				if (be.chooseSide == 1)
				{
                    // Only role 1, only while the first-entry flag is false, and only for a value
                    // of exactly 999 does this start the finger tutorial.
                    if (be.nBlood == 999 && !isTeachFristEnterPVEUI)
                    {
                        //第一次进入战斗，大招受到伤害并且执行到此
                        StartCoroutine(TeachUseSkill(true));
                    }
                    // ResetToBeginning followed by PlayForward replays the tween from its start on
                    // every hit, even if an earlier play is still running.
                    if (BloodView.gameObject.activeSelf == false)
                    {
                        BloodView.gameObject.SetActive(true);
                    }
                    BloodView.ResetToBeginning();
                    BloodView.PlayForward();
                    Blood_Role1.SetDate(be.nBlood);
                }
				else if (be.chooseSide == 2)
				{
                    if (BloodView.gameObject.activeSelf == false)
                    {
                        BloodView.gameObject.SetActive(true);
                    }
                    BloodView.ResetToBeginning();
                    BloodView.PlayForward();
                    Blood_Role2.SetDate(be.nBlood);
				}
                    
			}
			//处理暴击
			if (be.bIsByCrit)
            {
                OnClickCrit();
			}

		}
	}

	/// <summary>
	/// Branches on the runtime event type. The weapon branch unlocks the button recorded in
	/// save_RoleArrayIndex/save_WeaponIndex, copies that role's weapon bonuses into
	/// GameDataManager, and tells the battle system through OnUpgrade(2).
	/// </summary>
	void OnEvent_Upgrade(object sender, GameEvent evt)
	{
		System.Type type = evt.GetType();
		if (type == typeof(ItemUpgradeEvent))
		{
			Debug.LogError("宠物不可能在PVE的时候升级，检查逻辑");
			ItemUpgradeEvent itemEvt = (ItemUpgradeEvent)evt;
			Item item = ItemManager.instance.GetItem(itemEvt.itemId);
			// Only an upgrade of the current role changes stats. Its lifeLevel is written to both
			// current and maximum life, so the role is also healed to full.
			if ((int)itemEvt.itemId == GameDataManager.getCurrentRoleId())
			{
				RoleLevelProperty temp = RoleConfig.getRoleLevelInfo(itemEvt.itemId);
              	if (temp != null)
				{
					GameDataManager.setVal(G_DataType.角色生命, temp.lifeLevel);
                    GameDataManager.setVal(G_DataType.角色生命最大值, temp.lifeLevel);
					GameDataManager.setVal(G_DataType.角色攻击力, temp.attack);
					GameDataManager.setVal(G_DataType.角色防御, temp.defense);
				}
			}
			else if (item.tag == "pet")
			{
			}
		}
		else if (type == typeof(WeaponUpgradeEvent))
		{
            //加成技能升级逻辑
            int roleId = (save_RoleArrayIndex == 0 ? instance.role1 : instance.role2);
            if (save_RoleArrayIndex == 0)
            {
                if (save_WeaponIndex == 0)
                {
                    instance.Role1Skill1.isHasWeapon = true;
                }
                else
                {
                    instance.Role1Skill2.isHasWeapon = true;
                }
            }
            else if (save_RoleArrayIndex == 1)
            {
                if (save_WeaponIndex == 0)
                {
                    instance.Role2Skill1.isHasWeapon = true;
                }
                else
                {
                    instance.Role2Skill2.isHasWeapon = true;
                }
            }

            WeaponID wdID = RoleConfig.getRoleWeaponId(roleId);
            Debug.Log(ItemManager.instance.GetItem((ItemID)wdID).name);
            WeaponLevelProperty currentWLP = WeaponConfig.getWeaponLevelInfo(wdID);
            GameDataManager.setVal(G_DataType.技能加总攻击, currentWLP.attackAdd);
            GameDataManager.setVal(G_DataType.技能加总威力, currentWLP.powerAdd);
            int curWeaponIndex = RoleConfig.getRoleWeaponIndex(roleId);
            GameDataManager.setVal(G_DataType.记录身上装备角色技能位, curWeaponIndex);

            // A weapon index above 0 records the weapon id for battle; 0 or less stores -1.
            if (curWeaponIndex > 0)
            {
                GameDataManager.setVal(G_DataType.战斗中主角身上武器ID, (int)wdID);
            }
            else
            {
                GameDataManager.setVal(G_DataType.战斗中主角身上武器ID, -1);
            }
            LTUIInterface.instance.getInterface().OnUpgrade(2);//通知战斗系统洞穿有变化
		}
	}

	/// <summary>
	/// Ignored while the panel is inactive. The new pet id is compared first with role 1's
	/// configured pet and then with role 2's. Only the first match has its button rebuilt, with the
	/// cooldown from the pet's skill-level config and the unlock state from IsPetUnlock. A pet
	/// matching neither role changes nothing.
	/// </summary>
	void OnPetChangeEvent(object sender,GameEvent evt)
	{
		if (!this.gameObject.activeInHierarchy)
		{
			return;
		}
		PetEquipeStatusChangeEvent petChange = (PetEquipeStatusChangeEvent)evt;
		int curPetId = petChange.curEquipId;
        PetSkill ps=PetManager.SharedPetManager().getPetSkill((ItemID) curPetId);
        Pet curPet=PetManager.SharedPetManager().getPet((ItemID)curPetId);

        PetSkillLevelConfig psLVC=PetManager.SharedPetManager().getSkillLevelConfig(curPet.m_PetId, curPet.m_Level);

        string petIcon = ItemManager.instance.GetItem(ps.itemId).spriteName;

        if (curPetId == RoleConfig.getRoleShownConfig(role1).petId)
        {
            pet1 = curPetId;

            instance.Pet1Skill.SetData(petIcon, psLVC.cdTime, false, curPet.m_SkillId, PetManager.SharedPetManager().IsPetUnlock((ItemID)curPetId), 1, 0);
        }
        else if (curPetId == RoleConfig.getRoleShownConfig(role2).petId)
        {
            pet2 = curPetId;

            instance.Pet2Skill.SetData(petIcon, psLVC.cdTime, false, curPet.m_SkillId, PetManager.SharedPetManager().IsPetUnlock((ItemID)curPetId), 1, 0);
        }
	}

    void OnGetPVEResult(object sender,GameEvent arg2)
    {
		PVEUIEvent pEvent = (PVEUIEvent)arg2;
        // "gamestart", which this class dispatches on the same event name, also arrives here and
        // is ignored; only "gameover" hides the panel.
        if (pEvent.message == "gameover")
        {
            UIManager.instance.HidePanel(Name);

        }
    }
    #endregion

	/// <summary>
	/// Order matters: the panel is shown and its tutorial, button and blood-view objects are hidden
	/// before ids are read and buttons are built. ShowPage runs last to start the intro.
	/// </summary>
	public static void Show()
    {
        LTUIInterface.instance.setGameRunPause(false);
		UIManager.instance.ShowPanel(Name);

        instance.Role1BtPanel.SetActive(false);
        instance.Role2BtPanel.SetActive(false);
        instance.TeachSkillMask.SetActive(false);
        instance.TeachSkillFinger.SetActive(false);
        instance.TeachSkillHitFinger.SetActive(false);
        instance.BloodView.gameObject.SetActive(false);
        //主角色
		instance.role1 = GameDataManager.getCurrentRoleId();     //改动
        SetBtnRoleMethod(instance.role1, instance.Role1Skill1, instance.Role1Skill2);

        //副角色
        instance.role2 = GameDataManager.getVali(G_DataType.PVE_PVE支援选择的ID);
        SetBtnRoleMethod(instance.role2, instance.Role2Skill1, instance.Role2Skill2);
        //宠物
        instance.pet1 = GameDataManager.getCurrentPetId();    //改动
        SetBtnPetMethod(instance.pet1, instance.role1, instance.Pet1Skill);
        // int.Parse expects the stored PlayerPrefs value to be numeric.
        instance.pet2 = int.Parse(PlayerPrefs.GetString(MD5Code.Encode("pveHelpHeroPetId")));
        // The second pet button is only built when a support role exists, matching BloodAndBtShow.
        if (instance.role2 >= 100)
            SetBtnPetMethod(instance.pet2, instance.role2, instance.Pet2Skill);

        instance.ShowPage();
    }

    /// <summary>
    /// For an id below 31 the button shows the master role's configured pet with a 1000 cooldown,
    /// skill id -1 and false for the unlock argument. Otherwise the cooldown comes from the pet's
    /// current-level skill config, and the unlock argument is true when the inventory holds at
    /// least one of that pet.
    /// </summary>
    static void SetBtnPetMethod(int petId, int masterId , ArenaSkillVO petSkill)
    {
        if (petId < 31 )
        {
            petId = RoleConfig.getRoleShownConfig(masterId).petId;
            PetSkill ps = PetManager.SharedPetManager().getPetSkill((ItemID)petId);

            string petIcon = ItemManager.instance.GetItem(ps.itemId).spriteName;
            petSkill.spSkillIcon.atlas = DataController.GetAtlasByName(petIcon);

            petSkill.SetData(petIcon, 1000, false, -1, false, 1, 0);
        }
        else
        {
            PetSkill ps = PetManager.SharedPetManager().getPetSkill((ItemID)petId);
            Pet curPet = PetManager.SharedPetManager().getPet((ItemID)petId);
            float cdTime = PetManager.SharedPetManager().getSkillLevelConfig(petId, curPet.m_Level).cdTime;
            string petIcon = ItemManager.instance.GetItem(ps.itemId).spriteName;
            petSkill.spSkillIcon.atlas = DataController.GetAtlasByName(petIcon);

            petSkill.SetData(petIcon, cdTime, false, ps.itemId, (ItemManager.instance.GetItem(petId).Count > 0), 1, 0);
        }
    }

    /// <summary>
    /// Button 1 is built from the role's start weapon and button 2 from that weapon's
    /// nextLevelWeaponId. Each button gets its weapon's skill icon, cooldown, play count and
    /// interval. A button counts as owned when the inventory holds at least one of that weapon.
    /// </summary>
    static void SetBtnRoleMethod(int roleId, ArenaSkillVO ArenaSkill1 , ArenaSkillVO ArenaSkill2)
    {
        if (roleId < 100 )
            return;
        //初始化技能处理代码
        RoleShownConfig curRoleConfig = RoleConfig.getRoleShownConfig(roleId);
        WeaponProperty wp1 = WeaponConfig.getWeaponVO(curRoleConfig.startWeaponId);
        WeaponProperty wp2 = WeaponConfig.getWeaponVO(wp1.nextLevelWeaponId);

        WeaponLevelProperty wlp1 = WeaponConfig.getWeaponLevelInfo(curRoleConfig.startWeaponId);
        WeaponLevelProperty wlp2 = WeaponConfig.getWeaponLevelInfo(wp1.nextLevelWeaponId);
        SkillProperty sp1 = SkillConfig.getInstance().getSkill(wp1.skillId);
        SkillProperty sp2 = SkillConfig.getInstance().getSkill(wp2.skillId);

        ArenaSkill1.spSkillIcon.atlas = DataController.GetAtlasByName(sp1.spriteName);
        ArenaSkill2.spSkillIcon.atlas = DataController.GetAtlasByName(sp2.spriteName);

        ArenaSkill1.SetData(sp1.spriteName, wlp1.cdTimes, false, wp1.skillId, 
            (ItemManager.instance.GetItem(wp1.weaponId).Count > 0), wlp1.playTimes , wlp1.timeBetween);
        ArenaSkill2.SetData(sp2.spriteName, wlp2.cdTimes, false, wp2.skillId,
    (ItemManager.instance.GetItem(wp2.weaponId).Count > 0), wlp2.playTimes, wlp2.timeBetween);
    }


//--------------------显示时，初始化逻辑------------------
    public void ShowPage()
    {
		Blood_Boss.totalPanel.SetActive(false);
		Blood_Role1.totalPanel.SetActive(false);
		Blood_Role2.totalPanel.SetActive(false);
        // Children are copied into lists first so the destroy loops walk a fixed snapshot rather
        // than the live child lists.
        List<GameObject> gos = new List<GameObject>();
        List<GameObject> demma = new List<GameObject>();
        for (int i = 0; i < QTEContainer.childCount; i++)
            gos.Add(QTEContainer.GetChild(i).gameObject);
        for (int i = 0; i < DemageContains.childCount; i++)
            demma.Add(DemageContains.GetChild(i).gameObject);

        // Leftover damage labels are destroyed here rather than returned to DemagePool.
        for (int i = 0; i < gos.Count; i++)
            DestroyObject(gos[i]);
        for (int i = 0; i < demma.Count; i++)
            DestroyObject(demma[i]);
        
        //技能按钮CD时间显示清空
        playSkillCDReSet();

        //处理一些其他显示
        WarningHide();
        CritHide();
        // Keeps the label container visible while hiding the template prefab and the pool of
        // recycled labels.
        DemageHide();


        //教学逻辑
        TeachLogic();
    }

    #region 教程函数集合

    /// <summary>
    /// Both branches end in TeachFinishGameStart; the dialogue runs only until isPassedTeach is
    /// saved as true.
    /// </summary>
    void TeachLogic()
    {
        if (!isPassedTeach)
        {
            teachGroup.SetActive(true);
            StartCoroutine(TeachLogicStart());
        }
        else
        {
            teachGroup.SetActive(false);
            StartCoroutine(TeachFinishGameStart());
        }
    }

    IEnumerator TeachLogicStart()
    {
        for (int i = 0; i < words.GetLength(0); i++)
        {
            TeachShow(words[i, 0], words[i, 1]);

            //教程音效播放
            PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveTeachAudio[i]);

            // Each line stays up for its clip length plus 0.1 s, for example 2.5 s of audio holds
            // the line for 2.6 s.
            yield return new WaitForSeconds(
                PVEMusicManager.instance.pveTeachAudio[i].length + 0.1f);
        }
        teachGroup.SetActive(false);
        // Saved before the game starts, so later calls to Show skip straight to the warning.
        isPassedTeach = true;

        StartCoroutine(TeachFinishGameStart());
    }

    /// <summary>
    /// The warning stays up for three seconds, and every skill click returns early while it is
    /// active. Bars and buttons appear only after that, and then "gamestart" is dispatched.
    /// </summary>
    IEnumerator TeachFinishGameStart()
    {
        Warning.SetActive(true);

        //起始音效播放
        PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveStartWarning);

        yield return new WaitForSeconds(3f);
        WarningHide();
        BloodAndBtShow();

        GameEventDispatcher.dispatcherEvent("UIAndGameEvent", new PVEUIEvent("gamestart"));
    }

    /// <summary>
    /// A tag other than "man" or "woman" leaves both groups as they were.
    /// </summary>
    void TeachShow(string which , string info)
    {
        if (which == "man")
        {
            manGroup.SetActive(true);
            womanGroup.SetActive(false);
            manLabel.text = info;
        }
        else if (which == "woman")
        {
            manGroup.SetActive(false);
            womanGroup.SetActive(true);
            womanLabel.text = info;
        }
    }

    IEnumerator TeachUseSkill(bool b)
    {
        //受击者xxx 受伤音效播放完之后，开始手指教程
        PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveTeachPlayerHurt);

        // Waits the hurt clip's length before showing the mask and finger.
        yield return new WaitForSeconds(PVEMusicManager.instance.pveTeachPlayerHurt.length);
        //教学学习002：点击启示sk技能
        TeachSkillMask.SetActive(b);
        TeachSkillFinger.SetActive(b);
        TeachSkillHitFinger.SetActive(!b);
        //这句代码有重要作用，不要删掉~  防止用户操作宠物技能
        isOnTeachSkill = b;
        TweenPosition fingerTP = TeachSkillFinger.GetComponent<TweenPosition>();
        fingerTP.ResetToBeginning();
        fingerTP.PlayForward();
    }

    /// <summary>
    /// Swaps the drag finger and mask for the hit finger; called after the tutorial cast on role
    /// 2's first skill.
    /// </summary>
    public void TeachSkillFingerToDead()
    {
        TeachSkillMask.SetActive(false);
        TeachSkillFinger.SetActive(false);
        TeachSkillHitFinger.SetActive(true);
    }

    #endregion

    #region 公用函数集合

    void test(PVEUIBlood item)
    {
    }

    /// <summary>
    /// Drains the pending amount at up to 10000 units per second. At 60 fps (deltaTime about
    /// 0.0167) that is about 166.7 per frame: a pending 100 is removed at once, and a pending 500
    /// takes three frames. The fill follows bloodShow, while the label shows bloodNum, so the text
    /// jumps to the new value as the bar slides down.
    /// </summary>
    void BloodReduce(PVEUIBlood Blood)
    {
        if (Blood.bloodAddToReduce > 0)
        {
            float removeMuch;
            if (Blood.bloodAddToReduce <= Time.deltaTime * 10000)
            {
                removeMuch = Blood.bloodAddToReduce;
            }
            else
            {
                removeMuch = Time.deltaTime * 10000;
            }
            Blood.bloodAddToReduce -= removeMuch;
            Blood.bloodShow -= removeMuch;
            Blood.progress.fillAmount = Blood.bloodShow / Blood.bloodMax;
            Blood.blood.text = "" + Blood.bloodNum + "/" + Blood.bloodMax;
        }
    }

    void playSkillCDReSet()
    {
        Role1Skill1.spCDIcon.fillAmount = 0;
        Role1Skill2.spCDIcon.fillAmount = 0;
        Role2Skill1.spCDIcon.fillAmount = 0;
        Role2Skill2.spCDIcon.fillAmount = 0;
        Pet1Skill.spCDIcon.fillAmount = 0;
        Pet2Skill.spCDIcon.fillAmount = 0;
    }
    #endregion

    #region 按钮点击集合
    /// <summary>
    /// Ignored until the first-entry flag is true; otherwise hides this panel and opens the pause
    /// screen with the current pause state.
    /// </summary>
    public void OnPause()
    {
        //点击暂停
        if (!isTeachFristEnterPVEUI)
        {
            return;
        }
        UIManager.instance.HidePanel(Name);
        UIPVEPause.Show(LTUIInterface.instance.getGamePauseState());
    }

    /// <summary>
    /// Checks run in order: warning showing, first-entry flag, cooldown, then ownership. An owned
    /// skill also needs role 1 alive and a non-negative BackInsertIndex. A negative index only
    /// shows the tip. A skill that is not owned opens the unlock screen for the current role's
    /// start weapon.
    /// </summary>
    public void OnClickUseRole1Skill1()
	{
        if (Warning.gameObject.activeInHierarchy)
        {
            return;
        }
        if (!isTeachFristEnterPVEUI)
        {
            return;
        }
        if (Role1Skill1.bIsCDing)
		{
			return;
		}
		if (Role1Skill1.isHasWeapon)
		{
            if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(0))
            {
                return;
            }
            // The UI event is inserted at the returned position before the skill and attack
            // messages are sent, and only then does the button enter cooldown.
            int index = LTUIInterface.instance.getInterface().BackInsertIndex();
            if (index >= 0)
            {
                LTUIInterface.instance.getInterface().InsertEventList("UIUseRoleSkill1", index);
                //玩家触发攻击
                OnClickUseSkill(role1, EAttackType.技能_角色1技能1);
                SetBtnIntoCDState(Role1Skill1);
           
            }
            else
            {
               
                UIManager.instance.showAlertTip("怪物正在攻击你，注意抵挡");
            }
        }
        else
		{
			RoleShownConfig roleConfig = RoleConfig.getRoleShownConfig(GameDataManager.getCurrentRoleId());
			NoteUnlockSkillUI.Show(roleConfig.startWeaponId );
            save_RoleArrayIndex = 0;
            save_WeaponIndex = 0;
        }
    }

	/// <summary>
	/// Same flow as the first skill but with skillIndex 1. When the skill is not owned, the unlock
	/// screen gets the weapon after the start weapon, the same one SetBtnRoleMethod used for button
	/// 2.
	/// </summary>
	public void OnClickUseRole1Skill2()
	{
        if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(0))
        {
           return;
        }
        if (Warning.gameObject.activeInHierarchy)
        {
            return;
        }
        if (!isTeachFristEnterPVEUI)
        {
            return;
        }
        if (Role1Skill2.bIsCDing)
		{
			return;
		}
		if (Role1Skill2.isHasWeapon)
		{
            if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(0))
            {
                return;
            }
            int index = LTUIInterface.instance.getInterface().BackInsertIndex();
            if (index >= 0)
            {
                LTUIInterface.instance.getInterface().InsertEventList("UIUseRoleSkill2" ,index);
                //玩家触发攻击
                OnClickUseSkill(role1, EAttackType.技能_角色1技能2, 1);
                SetBtnIntoCDState(Role1Skill2);
            }
            else
            {
                
                UIManager.instance.showAlertTip("怪物正在攻击你，注意抵挡");
            }
        }
        else
        {
            RoleShownConfig roleConfig = RoleConfig.getRoleShownConfig(GameDataManager.getCurrentRoleId());
            WeaponProperty curW = WeaponConfig.getWeaponVO(roleConfig.startWeaponId);     //获得当前的武器等级属性
            WeaponProperty nextW = WeaponConfig.getWeaponVO(curW.nextLevelWeaponId);      //获得下一个等级的武器属性
			NoteUnlockSkillUI.Show(nextW.weaponId );
			save_RoleArrayIndex = 0;
			save_WeaponIndex = 1;
		}
	}

	/// <summary>
	/// Uses player index 1 for the alive checks. While the first-entry flag is false, a click hides
	/// the mask and finger and returns. Only when isOnTeachSkill is set does the skill fire first,
	/// skipping the ownership check and the BackInsertIndex queue.
	/// </summary>
	public void OnClickUseRole2Skill1()
	{
        if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(1))
        {
            return;
        }
        if (Warning.gameObject.activeInHierarchy)
        {
            return;
        }
        if (Role2Skill1.bIsCDing)
		{
			return;
		}
        if (!isTeachFristEnterPVEUI)
        {
            TeachSkillMask.SetActive(false);
            TeachSkillFinger.SetActive(false);
            if (isOnTeachSkill)
            {
                isOnTeachSkill = false;
                OnClickUseSkill(role2, EAttackType.技能_角色2技能1, 0);
                SetBtnIntoCDState(Role2Skill1);
                TeachSkillFingerToDead();
            }
            return;
        }

        if (Role2Skill1.isHasWeapon)
		{
            if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(1))
            {
                return;
            }
            int index = LTUIInterface.instance.getInterface().BackInsertIndex();
            if (index >= 0)
            {
                // Uses the same event-list name as role 1's first skill; only the id and attack
                // type passed to OnClickUseSkill differ.
                LTUIInterface.instance.getInterface().InsertEventList("UIUseRoleSkill1" , index);
                //玩家触发攻击
                OnClickUseSkill(role2, EAttackType.技能_角色2技能1, 0);
                SetBtnIntoCDState(Role2Skill1);
            }
            else
            {
                
                UIManager.instance.showAlertTip("怪物正在攻击你，注意抵挡");
            }
        }
        else
		{
            // Reads the support role id again from GameDataManager rather than from role2.
            RoleShownConfig roleConfig = RoleConfig.getRoleShownConfig(GameDataManager.getData(G_DataType.PVE_PVE支援选择的ID).getVali());
			NoteUnlockSkillUI.Show(roleConfig.startWeaponId);
            save_RoleArrayIndex = 1;
            save_WeaponIndex = 0;
        }
    }

	public void OnClickUseRole2Skill2()
	{
        if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(1))
        {
            return;
        }
        if (Warning.gameObject.activeInHierarchy)
        {
            return;
        }
        if (!isTeachFristEnterPVEUI)
        {
            return;
        }
        if (Role2Skill2.bIsCDing)
		{
			return;
		}
		if (Role2Skill2.isHasWeapon)
		{
            if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(1))
            {
                return;
            }
            int index = LTUIInterface.instance.getInterface().BackInsertIndex();
            if (index >= 0)
            { 
                LTUIInterface.instance.getInterface().InsertEventList("UIUseRoleSkill2" , index);
                //玩家触发攻击
                OnClickUseSkill(role2, EAttackType.技能_角色2技能2, 1);
                SetBtnIntoCDState(Role2Skill2);
            }
            else
            {
               
                UIManager.instance.showAlertTip("怪物正在攻击你，注意抵挡");
            }
        }
        else
		{
			RoleShownConfig roleConfig = RoleConfig.getRoleShownConfig(GameDataManager.getData(G_DataType.PVE_PVE支援选择的ID).getVali());
			WeaponProperty curW = WeaponConfig.getWeaponVO(roleConfig.startWeaponId);     //获得当前的武器等级属性
            WeaponProperty nextW = WeaponConfig.getWeaponVO(curW.nextLevelWeaponId);      //获得下一个等级的武器属性
			NoteUnlockSkillUI.Show(nextW.weaponId);
			save_RoleArrayIndex = 1;
			save_WeaponIndex = 1;
		}
	}

	/// <summary>
	/// The alive check uses player index 0, the owner of pet 1. When the pet is not owned, the buy
	/// screen shows role 1's configured pet.
	/// </summary>
	public void OnClickUsePet1Skill()
	{
        if (Warning.gameObject.activeInHierarchy)
        {
            return;
        }
        if (!isTeachFristEnterPVEUI)
        {
            return;
        }
        if (Pet1Skill.bIsCDing)
		{
			return;
		}
		if (Pet1Skill.isHasWeapon)
		{
            if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(0))
            {
                return;
            }
            int index = LTUIInterface.instance.getInterface().BackInsertIndex();
            if (index >= 0)
            { 
                LTUIInterface.instance.getInterface().InsertEventList("UIUsePetSkill", index);
                //玩家触发攻击
                OnClickUseSkill(pet1, EAttackType.技能_宠物1技能);
                SetBtnIntoCDState(Pet1Skill);
            
            }
            else
            {
                
                UIManager.instance.showAlertTip("怪物正在攻击你，注意抵挡");
            }
        }
        else
        {
            NoticeBuyPetUI.Show(RoleConfig.getRoleShownConfig(role1).petId);
        }

    }

	/// <summary>
	/// Mirrors OnClickUsePet1Skill with player index 1 and role 2's configured pet.
	/// </summary>
	public void OnClickUsePet2Skill()
	{
        if (Warning.gameObject.activeInHierarchy)
        {
            return;
        }
        if (!isTeachFristEnterPVEUI)
        {
            return;
        }
        if (Pet2Skill.bIsCDing)
		{
			return;
		}
		if (Pet2Skill.isHasWeapon)
		{
            if (LTUIInterface.instance.getInterface().isPVEPlayerDeadByIndex(1))
            {
                return;
            }
            int index = LTUIInterface.instance.getInterface().BackInsertIndex();
            if (index >= 0)
            { 
                LTUIInterface.instance.getInterface().InsertEventList("UIUsePetSkill" , index);
                //玩家触发攻击
                OnClickUseSkill(pet2, EAttackType.技能_宠物2技能);
                SetBtnIntoCDState(Pet2Skill);
            }
            else 
            {
                
                UIManager.instance.showAlertTip("怪物正在攻击你，注意抵挡");
            }
        }
        else
        {
			NoticeBuyPetUI.Show(RoleConfig.getRoleShownConfig(role2).petId);
        }
    }

	/// <summary>
	/// Sends the skill-effect message with the id, skill index and 10f, then the attack message.
	/// Pets use the default skillIndex 0.
	/// </summary>
	void OnClickUseSkill(int id, EAttackType type, int skillIndex = 0)
	{
		//使用技能没有扣除人物本身的魂魄
		ArenaDataManager.instance.SendSkillEffectMsg(new BTSkillEvent(id, skillIndex, 10f));
		ArenaDataManager.instance.SendArenaAttackMsg(type);
	}

	/// <summary>
	/// fTimeBetween is reused as the countdown. For example an 8 s cooldown draws a full overlay,
	/// half at 4 s, and clears bIsCDing once it reaches 0 or less.
	/// </summary>
	void SetBtnIntoCDState(ArenaSkillVO bt)
    {
		bt.fTimeBetween = bt.fCDTime;
        bt.bIsCDing = true;
    }


    void SkillCDLogic(ArenaSkillVO bt)
    {
        if (bt.bIsCDing)
        {
            bt.fTimeBetween -= Time.deltaTime;
            bt.spCDIcon.fillAmount = bt.fTimeBetween / bt.fCDTime;
            if (bt.fTimeBetween <= 0)
            {
                bt.bIsCDing = false;
            }
        }
    }
    #region 伤害数字调用逻辑及达到统一逻辑
    /// <summary>
    /// Counts every label ever shown. labCount % 2 * -30 alternates the x offset: odd counts sit at
    /// -30 and even counts at 0, so consecutive hits do not stack exactly.
    /// </summary>
    public int labCount = 0;
    /// <summary>
    /// Upward speed in local units per second.
    /// </summary>
    float labMoveSpeed = 50;
    /// <summary>
    /// Distance existing labels are pushed up when a new one appears.
    /// </summary>
    float labReserve = 30;
    /// <summary>
    /// Alpha lost per second once a label passes y 50.
    /// </summary>
    float alphaSpeed = 0.5f;
    /// <summary>
    /// Older labels are pushed up by labReserve before the new one is placed at the origin. The
    /// first pooled label is reused if any exist, else the prefab is instantiated. Alpha is reset
    /// to 1 because recycled labels come back faded.
    /// </summary>
    public void GetDamage(int demage)
    {
        LabReserveSomeSize();
        labCount++;
        GameObject go = null;
        if (DemagePool.transform.childCount > 0)
        {
            go = DemagePool.transform.GetChild(0).gameObject;
        }else
        {
            go = Instantiate(DemagePrefab) as GameObject;
        }
        go.transform.parent = DemageContains;
        go.transform.localPosition = Vector3.zero + new Vector3(labCount % 2 * -30, 0, 0);
        go.transform.localScale = Vector3.one;
        go.gameObject.SetActive(true);
        go.GetComponent<UILabel>().color = new Color(1, 1, 1, 1);
        go.GetComponent<UILabel>().text = "" + demage;
    }

    void LabDemageMove()
    {
        // Walks backwards because RecyclingLabDemage reparents a label into the pool, removing it
        // from this container mid-loop. At 50 units/s a label starts fading after 1 s (y 50),
        // reaches alpha 0 after two more seconds (y 150), and is recycled at y 300 after 6 s,
        // sooner if pushed by newer hits.
        for (int i = DemageContains.childCount - 1; i >= 0; i--)
        {
            GameObject go = DemageContains.GetChild(i).gameObject;
            go.transform.localPosition += new Vector3(0, Time.deltaTime * labMoveSpeed, 0);
            if (go.transform.localPosition.y > 50)
            {
                labAlphaChange(go);
            }
            if (go.transform.localPosition.y > 300)
            {
                RecyclingLabDemage(go);
            }
        }
    }

    void LabReserveSomeSize()
    {
        for (int i = 0; i < DemageContains.childCount; i++)
        {
            GameObject go = DemageContains.GetChild(i).gameObject;
            go.transform.localPosition += new Vector3(0, labReserve, 0);
        }
    }

    void labAlphaChange(GameObject which)
    {
        Color color = which.GetComponent<UILabel>().color;
        color = new Color(color.r, color.g, color.b, color.a - Time.deltaTime * alphaSpeed);
        which.GetComponent<UILabel>().color = color;
    }

    void RecyclingLabDemage(GameObject which)
    {
        which.SetActive(false);
        which.transform.parent = DemagePool;
    }
    #endregion

    /// <summary>
    /// CancelInvoke before Invoke means rapid crits keep the banner up until one second after the
    /// last crit, instead of an earlier scheduled hide cutting it short.
    /// </summary>
    public void OnClickCrit()
    {
        Crit.SetActive(true);
        TweenScale ts = Crit.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();
        CancelInvoke("CritHide");
        Invoke("CritHide", 1);
    }

    void CritHide()
    {
        Crit.SetActive(false);
    }

    void WarningHide()
    {
        Warning.SetActive(false);
    }

    void DemageHide()
    {
        DemageContains.gameObject.SetActive(true);
        DemagePrefab.gameObject.SetActive(false);
        DemagePool.gameObject.SetActive(false);
    }

    void BloodAndBtShow()
    {
        Blood_Boss.totalPanel.SetActive(true);
        Blood_Role1.totalPanel.SetActive(true);

        Role1BtPanel.SetActive(true);
        // Role 2's buttons and bar are only shown when a support role with id 100 or more was
        // chosen.
        if (instance.role2 >= 100)
        {
            Role2BtPanel.SetActive(true);
            Blood_Role2.totalPanel.SetActive(true);
        }
        else
        {
            Role2BtPanel.SetActive(false);
            Blood_Role2.totalPanel.SetActive(false);
        }
    }
    #endregion

    #region 添加了QTE的触发显示过程，响应过程
    /// <summary>
    /// Creates begin.index prompts, all at the same side's position. During the tutorial each
    /// creation calls CreateFinish, which pauses the game until OnGetQTEResult unpauses it.
    /// </summary>
    void OnShowQTE(object sender, GameEvent evt)
    {
        BeginQTE begin = (BeginQTE)evt;
        for (int i = 0; i < begin.index; i++)
        {
            if (isTeachFristEnterPVEUI)
            {
                createQTE(begin.nTag == 0 ? LeftClickPos : RightClickPos, null);
            }
            else
            {
                createQTE(begin.nTag == 0 ? LeftClickPos : RightClickPos, CreateFinish);
            }
        }
    }

    void OnGetQTEResult(object sender,GameEvent arg2)
    {
        QTEResultEvent evt = (QTEResultEvent)arg2;
        // The unpause happens for any result state; only Perfect and Failed send a result to the
        // boss, and other states send nothing.
        if (!isTeachFristEnterPVEUI)
        {
            LTUIInterface.instance.setGameRunPause(false);
        }
        if (evt.state == BossQTEState.Perfect)
        {
			SendAgainstBoss(true);
        }
        else if (evt.state == BossQTEState.Failed)
        {
			SendAgainstBoss(false);
        }
    }

    void CreateFinish()
    {
        LTUIInterface.instance.setGameRunPause(true);
    }

    /// <summary>
    /// lifeTime is 1, 2 or 3 from the integer Random.Range, and the hint finger shows only during
    /// the tutorial. The object is parented, positioned and activated before the optional callback
    /// runs.
    /// </summary>
    void createQTE(Vector3 position , CallBack_Void callBack)
    {
        GameObject go = (GameObject)Instantiate(QTEPrefab, Vector3.zero, Quaternion.identity);
        //初始化QTE预制件上的数值直线表现
        BossHitPve pveHit = go.GetComponent<BossHitPve>();
        pveHit.lifeTime = Random.Range(qteLifeStartTime, qteLifeEndTime);
        pveHit.clickCountMax = qteClickCountMax;
        pveHit.Finger.SetActive(!isTeachFristEnterPVEUI);

        go.transform.parent = QTEContainer;
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        if (callBack != null)
        {
            callBack();
        }
    }

    void SendAgainstBoss(bool result)
    {
        GameEventDispatcher.dispatcherEvent("BossQTEResultEvent", new BossQTEResultEvent(result));
    }

    #endregion

    /// <summary>
    /// Runs every frame in this order: cooldown overlays for all six buttons, the three health-bar
    /// drains, then the damage labels.
    /// </summary>
    void Update () 
    {
        SkillCDLogic(Role1Skill1);
        SkillCDLogic(Role1Skill2);
        SkillCDLogic(Role2Skill1);
        SkillCDLogic(Role2Skill2);
        SkillCDLogic(Pet1Skill);
        SkillCDLogic(Pet2Skill);

        BloodReduce(Blood_Boss);
        BloodReduce(Blood_Role1);
		BloodReduce(Blood_Role2);

        LabDemageMove();
  }
}
