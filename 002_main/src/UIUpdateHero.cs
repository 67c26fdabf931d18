/*
 * Runs the hero selection and upgrade panel around one selected role index, curRoleId, which
 * OnEnable reads from DataController and updateItemClick writes back there. Head clicks, the left
 * and right arrows and Start all go through updateItemClick, which sets the lock, price and
 * start-button state and then calls FlushAll to redraw stats, HP bar, stars, mission icons, skill
 * icons and upgrade effects. Button handlers open other panels through UIManager, set the
 * LTUIInterface state, zero the panels' RotateObj and MoveUV upTime values and play their
 * TweenPosition. IsAnotherPanelShow blocks most clicks while any of those panels is active.
 * onPlayGame passes the role to the run panel and loads the game scene, and onBackToMenu goes back
 * to the main menu.
 */
using UnityEngine;
using System.Collections;
using Asset.Config;
using LitJson;

public class UIUpdateHero : MonoBehaviour
{

    public static int MaxHeroNum = UIconfig.RoleMax;
    /// <summary>
    /// SwitchToNextGroup clamps curGroupId to the range 0..MaxGroup. With MaxGroup at 0, every
    /// nonzero step is clamped, so the grid only tweens when the step is 0.
    /// </summary>
    public static int MaxGroup = 0;
    public static int MaxList = 4;
    public static UIUpdateHero instance;

    /// <summary>
    /// Holds the last upgrade level that CheckSkill_effect has already played an effect for. It is
    /// compared with roleShengji, which is public and can be written from outside this class.
    /// </summary>
    private int roleShengjiPre = 0;
    public int roleShengji = 0;

    #region  need design_UI data
    /// <summary>
    /// CheckSkill_effect plays manjiTeXiao when roleShengji reaches 5 or more, and shengjiTeXiao
    /// for any lower rise.
    /// </summary>
    public ParticleSystem shengjiTeXiao, manjiTeXiao;

    public UILabel bottom_RoleName;

    /// <summary>
    /// Indexed by role id. Only the selected role's entry is shown, and only while that role is
    /// locked.
    /// </summary>
    public GameObject[] heroPrice;

    public GameObject levelMore;
    /// <summary>
    /// Indexed directly by the hero level from getHeroLevel. UpdateRoleProP_dataLeftBottom reads it
    /// for levels 0 to 4, and updateItemClick reads it for a locked hero's level.
    /// </summary>
    public Texture[] levelMoreTextrue;

    public UISprite roleLock;
    public UISprite roleAdd;

    /// <summary>
    /// Two skill buttons, slot 0 and slot 1. skillIconSet and ConditionDecide look up a
    /// "Background" UISprite child and a "zhuanshu" child on each.
    /// </summary>
    public GameObject[] skillbtn;

    public UILabel attackCur;
    public UILabel attackAdd;

    public UILabel skillTimeCur;
    public UILabel skillTimeAdd;
    #endregion

    [HideInInspector]
    public int curGroupId = 0;
    private Animation animation;
    /// <summary>
    /// onClickPlayLeft and onClickPlayRight skip the voice coroutine while lockitemClickplay is
    /// true. onItemNClick sets lockitemClick so the same hero's voice is not restarted.
    /// waitForMusic clears both flags.
    /// </summary>
    [HideInInspector]
    public bool lockitemClick = false, lockitemClickplay = false;
    public Transform roles;
    public UISprite roleIcon;
    /// <summary>
    /// Holds the 1-based number of the hero whose voice an onItemNClick handler last started.
    /// Clicking a different head clears lockitemClick so that hero's voice can play at once.
    /// </summary>
    private int heromusicid = 0;

    private bool islock = false;

    /// <summary>
    /// One sprite per role. UpdateRoleSelectedShow shows only the one at curRoleId.
    /// </summary>
    public UISprite[] HeadAll;
    /// <summary>
    /// The six mission slots, indexed 0 to 5. Each needs "Background" and "tips" children.
    /// </summary>
    public GameObject[] ItemAll;
    public UISprite leftchoice, rightchoice, start_buyhero;


    public UIGrid ItemGrid;
    public TweenPosition tp;
    public GameObject leftplane;
    public UISprite LeftWheel1, LeftWheel2;
    public GameObject rightplane;
    public UISprite RightWheel1, RightWheel2;

    [HideInInspector]
    private GameObject[] RolesAni = new GameObject[UIconfig.RoleMax];

    /// <summary>
    /// ItemGrid's local position as captured in Start. SwitchToSetGroup computes its target x as
    /// this x minus group times cellWidth.
    /// </summary>
    private Vector3 gridReginalPosition;

    #region  ganTanhao
    public GameObject[] heroHeadsbtn;
    public GameObject gananhaoObj;

    /// <summary>
    /// gantanhao has six mission markers, skillgantanhao has two skill markers, and rolegantanhao
    /// is the single role-level marker. setGantanhao switches them.
    /// </summary>
    public GameObject[] gantanhao;
    public GameObject[] skillgantanhao;
    public GameObject rolegantanhao;
    /// <summary>
    /// Records the type last passed to setGantanhao. The callers in this file pass -1, 1 or 2.
    /// </summary>
    private int gantanhaoIndex = -1;
    public Animation Roleguangxiao;
    #endregion

    #region  roleLife
    /// <summary>
    /// Five star sprites. The first UIconfig.heroStars[curRoleId] of them are shown.
    /// </summary>
    public UISprite[] roleLife;
    #endregion

    #region  hp
    [HideInInspector]
    public int Hero_HP;
    /// <summary>
    /// role_MaxHp[0] shows the base max HP and role_MaxHp[1] shows the equipment bonus as "+N".
    /// role_hp[0] is the bar whose x scale shows the base share.
    /// </summary>
    public UILabel[] role_MaxHp;
    public UISprite[] role_hp;
    #endregion

    #region  技能数据对应

    /// <summary>
    /// Eleven sprite names from UIconfig.skillIcon. Entries 0 to 4 take row 0 in the column order
    /// 4, 2, 3, 0, 1, then two entries each come from rows 1, 2 and 3. skillIconSet indexes this
    /// array either directly by the match position in LTUIInterface.skilltype or by a per-role
    /// offset.
    /// </summary>
    private string[] skilltype = new string[11]{UIconfig.skillIcon[0,4],UIconfig.skillIcon[0,2],UIconfig.skillIcon[0,3],
                                                UIconfig.skillIcon[0,0],UIconfig.skillIcon[0,1],
                                                UIconfig.skillIcon[1,0],UIconfig.skillIcon[1,1],
                                                UIconfig.skillIcon[2,0],UIconfig.skillIcon[2,1],
                                                UIconfig.skillIcon[3,0],UIconfig.skillIcon[3,1]                                                    
                                                };
    #endregion

    #region  当前英雄ID
    /// <summary>
    /// Zero-based role index. Data lookups through UIReadData use curRoleId + 1, and voice ids use
    /// a 1-based number.
    /// </summary>
    [HideInInspector] private int curRoleId = 0;           //当前ID
    #endregion

    public int modleVersion = 0;

    /// <summary>
    /// Runs on every enable, and before Start on the first enable, so the panel reopens on the role
    /// last stored in DataController.
    /// </summary>
    void OnEnable()
    {
        curRoleId = DataController.instance.CurSelectRoleIdInUI;
    }

    void Start()
    {
        // The static instance is only assigned here, so code reading UIUpdateHero.instance before
        // this Start runs gets null or an earlier object.
        instance = this;

        rightchoice.gameObject.SetActive(false);

        // The role index is passed as the group step. For role 0 the step is 0 and the grid tweens
        // to group 0; any other role is clamped while MaxGroup is 0.
        StartCoroutine("SwitchToNextGroup", curRoleId);

        GameObject go = heroHeadsbtn[curRoleId];
        // updateItemClick writes the role back to DataController and ends with FlushAll, so the
        // whole panel is drawn once here.
        updateItemClick(go, curRoleId);

        for (int i = 0; i < UIconfig.RoleMax; i++)
        {
            if (LTUIInterface.instance.isCurHeroUnlock(i))
            {
                // The head named "Item0" is left out of lock toggling. For the others, the "lock"
                // child is hidden once the hero is unlocked.
                if (heroHeadsbtn[i].name != "Item0")
                {
                    heroHeadsbtn[i].transform.FindChild("lock").gameObject.SetActive(false);
                }
            }
        }

        // Captured after SwitchToNextGroup has started. SwitchToSetGroup then offsets from this
        // position on later calls.
        gridReginalPosition = ItemGrid.transform.localPosition;

        leftchoice.gameObject.SetActive(false);
        rightchoice.gameObject.SetActive(false);

        // Chooses which exclamation marker to show for the starting role.
        ConditionToGantanhao();
    }

    void Update()
    {
        if (null == LTUIInterface.instance)
        {
            Debug.Log("LTUIInterface.instance is null");
        }
        else
        {
            //监听状态
            if (null != animation)
            {
                // The animation runs only while the UI state is OnHeroShow. Update checks this
                // every frame and skips it while the field is null.
                if (LTUIInterface.instance.getState() != (int)State.OnHeroShow)
                {
                    animation.enabled = false;
                }
                else
                {
                    animation.enabled = true;
                }
            }
        }
		// Escape returns to the main menu only in OnHeroShow, so sub-panels that set another state
		// do not react to it here.
		if (Input.GetKeyDown (KeyCode.Escape)) {
				if (LTUIInterface.instance.getState () == (int)State.OnHeroShow) {
						onBackToMenu ();
				}
		}
    }

    #region  刷新页面
    /// <summary>
    /// Order matters. UpdateSkillData_Icon can store default skill types before skillIconSet reads
    /// them. CheckSkill_effect runs last and hides the effects again on a refresh with no level
    /// rise.
    /// </summary>
    public void FlushAll()
    {
        UpdateRoleSelectedShow();
        UpdateMiddleItemData();
        UpdateRoleProP_dataLeftBottom();
        UpdateSkillData_Icon();

        CheckSkill_effect();
    }

    #region 小人物选中显示
    private void UpdateRoleSelectedShow()
    {
        //小人物
        for (int i = 0; i < UIconfig.RoleMax; i++)
        {
            if (curRoleId == i)
            {
                HeadAll[i].gameObject.SetActive(true);
            }
            else
            {
                HeadAll[i].gameObject.SetActive(false);
            }
        }
        roleIcon.spriteName = UIconfig.IconName[curRoleId];

        // An unlocked hero gets the "game_start" sprite and has all prices hidden. A locked hero
        // gets "open_hero" and only its own price.
        if (LTUIInterface.instance.isCurHeroUnlock(curRoleId))
        {
            start_buyhero.spriteName = "game_start";

            for (int i = 0; i < UIconfig.RoleMax; i++)
            {
                heroPrice[i].SetActive(false);
            }
            if (heroHeadsbtn[curRoleId].name != "Item0")
            {
                heroHeadsbtn[curRoleId].transform.FindChild("lock").gameObject.SetActive(false);
            }
            // levelMore is shown here, but UpdateRoleProP_dataLeftBottom, which FlushAll calls
            // next, hides it again for locked heroes or level 5 and above.
            if (levelMore.gameObject.activeSelf == false)
                levelMore.gameObject.SetActive(true);

            roleLock.gameObject.SetActive(false);
        }
        else
        {
            start_buyhero.spriteName = "open_hero";

            for (int i = 0; i < UIconfig.RoleMax; i++)
            {
                if (i == curRoleId)
                {
                    heroPrice[i].SetActive(true);
                }
                else
                {
                    heroPrice[i].SetActive(false);
                }
            }
        }
    }
    #endregion

    #region  任务图标显示
    private void UpdateMiddleItemData()
    {
        // Six missions per role, indexed 0 to 5. Sprite names use the 1-based number: for role 2,
        // mission 0 is "2item1" when Complete and "2item1_close" otherwise.
        for (int i = 0; i < 6; i++)
        {
            UIStateSet status = LTUIInterface.instance.getMissionState(curRoleId, i);

            //状态检测
            string ckck = null;
            if(status == UIStateSet.Complete)
            {
                // A completed mission opens the next one if it is Close. The next mission gets
                // setcurMission with index 0 and 1 and value 0, then the state Open. Mission 5 has
                // no successor. On the next loop pass the opened mission reads as Open, not
                // Complete, so it still gets the "_close" sprite.
                if (i != 5)
                {

                    if (LTUIInterface.instance.getMissionState(curRoleId, i + 1) == UIStateSet.Close)
                    {
                        LTUIInterface.instance.setcurMission(curRoleId, i + 1, 0, 0);
                        LTUIInterface.instance.setcurMission(curRoleId, i + 1, 1, 0);
                        LTUIInterface.instance.setMissionState(curRoleId, i + 1, UIStateSet.Open);
                    }
                }
                ckck = curRoleId + "item" + (i + 1);
            }
            else
            {
                ckck = curRoleId + "item" + (i + 1) + "_close";
            }

            UISprite iconsprite = ItemAll[i].transform.FindChild("Background").GetComponent<UISprite>();
            // The sprite is assigned only when the name differs, so repeated refreshes leave an
            // unchanged sprite alone.
            if (!iconsprite.spriteName.Equals(ckck))
                iconsprite.spriteName = ckck;

            GameObject tips = ItemAll[i].transform.FindChild("tips").gameObject;
            // The tips badge shows only for a Complete mission whose reward RewardManager reports
            // as not yet taken.
            if (status == UIStateSet.Complete)
            {
                if (RewardManager.getInstance().HasGetReward(curRoleId, i))
                {
                    tips.SetActive(false);
                }
                else
                {
                    tips.SetActive(true);
                }
            }
            else
            {
                tips.SetActive(false);
            }

        }

    }
    #endregion

    #region 刷新技能数据(目前只预留了技能名字)
    //刷新技能
    private void UpdateSkillData_Icon()
    {

        //第一个技能和第二个技能spirtename更新                           //role是根据解锁来开放技能图标的
        int roleLv = LTUIInterface.instance.getHeroLevel(curRoleId);		
        // Both lookup keys are 1-based. Role index 0 at hero level 0 reads the role data for role
        // 1, row 1.
        UIRoleDataConstruct data = UIReadData.instance.getCurrentRoleData(curRoleId + 1, roleLv + 1);
        UISkillType stype = getCurrentSkillType(data.OpenSkill_type[0]);

        // When slot 0's stored type has numeric value 0, the slot is seeded with level 0 and the
        // first OpenSkill_type. Slot 1 is seeded only when the data lists a second type and the
        // stored slot-1 type equals Skill_null.
        int firstSkillType = (int)LTUIInterface.instance.getHeroSkillType(curRoleId, 0);

        if (firstSkillType == 0)
        {
            LTUIInterface.instance.SetHeroSkillLevel(curRoleId, 0, 0);
            LTUIInterface.instance.SetHeroSkillType(curRoleId, stype, 0);
        }
        if (data.OpenSkill_type.Length > 1)
        {
            stype = getCurrentSkillType(data.OpenSkill_type[1]);

            if (LTUIInterface.instance.getHeroSkillType(curRoleId, 1) == UISkillType.Skill_null)
            {
                LTUIInterface.instance.SetHeroSkillLevel(curRoleId, 0, 1);
                LTUIInterface.instance.SetHeroSkillType(curRoleId, stype, 1);
            }
        }

        //刷新技能有多个技能                         
        skillIconSet(curRoleId, 0);
        skillIconSet(curRoleId, 1);
    }

    /// <summary>
    /// Maps config codes 1 to 4 onto skill types. Any other code, including 0, gives Skill_null.
    /// </summary>
    private UISkillType getCurrentSkillType(int data)
    {
        UISkillType stype = UISkillType.Skill_null;
        switch (data)
        {
            case 1:
                stype = UISkillType.Lightning_Storm;
                break;
            case 2:
                stype = UISkillType.Fire_Storm;
                break;
            case 3:
                stype = UISkillType.Specific_1;
                break;
            case 4:
                stype = UISkillType.Specific_2;
                break;
        }
        return stype;
    }


    #endregion

    #region 刷新人物的名字及一些属性

    private void UpdateRoleProP_dataLeftBottom()
    {
        // The name comes from UIconfig by role index. The stats come from the 1-based role and
        // level row, as in UpdateSkillData_Icon.
        bottom_RoleName.text = UIconfig.HeroUpdate_name[curRoleId];

        int roleLevel = LTUIInterface.instance.getHeroLevel(curRoleId);
        UIRoleDataConstruct data = UIReadData.instance.getCurrentRoleData(curRoleId + 1, roleLevel + 1);
        // The equip bonus label is blanked, not deactivated, when UIconfig.EquipAttackAdd has no
        // positive bonus. Otherwise it is activated and shows "+N".
        if (UIconfig.EquipAttackAdd[curRoleId] <= 0)
        {
            attackCur.text = data.RoleAttack+"";
            attackAdd.text = "";
        }
        else
        {
            attackCur.text = data.RoleAttack+"";
            if(attackAdd.gameObject.activeSelf == false)
            {
                attackAdd.gameObject.SetActive(true);
            }
            attackAdd.text = "+" + UIconfig.EquipAttackAdd[curRoleId];
        }

        // RoleLucky is shown as a percentage in the skill time label. The add label is always
        // blanked.
        skillTimeCur.text = data.RoleLucky + "%";
        skillTimeAdd.text = "";

        #region hp
        int hp = LTUIInterface.instance.GetEquipOnMaxHp(curRoleId);
        // Without an equipment HP bonus the bar is full, with x scale 1. With a bonus, x becomes
        // base / (base + bonus): base 300 with bonus 100 gives 0.75, and the labels read "300" and
        // "+100".
        if (hp <= 0)
        {
            role_MaxHp[0].text = data.RoleMaxHp + "";
            role_MaxHp[1].text = "";

            Vector3 v3 = role_hp[0].transform.localScale;
            v3.x = 1;
            role_hp[0].transform.localScale = v3;
        }
        else
        {
            int HP = data.RoleMaxHp;
            role_MaxHp[0].text = HP + "";
            role_MaxHp[1].text = "+" + hp;

            Vector3 v3 = role_hp[0].transform.localScale;
            v3.x = HP * 1.0f / (HP + hp);
            role_hp[0].transform.localScale = v3;
        }
        #endregion

        #region roleStar
        // Shows the first heroStars[curRoleId] of the five stars. A value of 5 or more shows all
        // five.
        for (int i = 0; i < 5; i++)
        {
            if (i < UIconfig.heroStars[curRoleId])
            {
                roleLife[i].gameObject.SetActive(true);
            }
            else
            {
                roleLife[i].gameObject.SetActive(false);
            }
        }
        #endregion

        // A locked hero shows the lock, hides the add button, the role marker and levelMore. An
        // unlocked hero at level 5 or more hides the marker and levelMore. An unlocked hero below
        // 5 shows both and sets the levelMore texture from levelMoreTextrue[roleLevel], so that
        // array needs entries 0 to 4.
        if (LTUIInterface.instance.isCurHeroUnlock(curRoleId) == false)
        {
            roleLock.gameObject.SetActive(true);
            roleAdd.gameObject.SetActive(false);
            rolegantanhao.SetActive(false);
            if (levelMore.gameObject.activeSelf == true)
                levelMore.gameObject.SetActive(false);
        }
        else if (LTUIInterface.instance.isCurHeroUnlock(curRoleId) == true)
        {
            roleLock.gameObject.SetActive(false);
            roleAdd.gameObject.SetActive(true);

            if (roleLevel >= 5)
            {
                rolegantanhao.SetActive(false);
                if (levelMore.gameObject.activeSelf == true)
                    levelMore.gameObject.SetActive(false);
            }
            else
            {
                rolegantanhao.SetActive(true);

                if (levelMore.gameObject.activeSelf == false)
                    levelMore.gameObject.SetActive(true);
                levelMore.renderer.material.mainTexture = levelMoreTextrue[roleLevel];
            }
        }
    }
    #endregion

    #region  技能数据展示
    private void CheckSkill_effect()
    {
        // The effect plays once per rise. With roleShengjiPre at 3 and roleShengji raised to 4,
        // shengjiTeXiao plays and roleShengjiPre becomes 4. The next FlushAll sees no rise and
        // hides both effects. A rise to 5 or more plays manjiTeXiao instead.
        if(roleShengjiPre < roleShengji)
        {
            roleShengjiPre = roleShengji;
            if (roleShengji >= 5)
            {
                if(manjiTeXiao.gameObject.activeSelf == false)
                {
                    manjiTeXiao.gameObject.SetActive(true);
                }
                manjiTeXiao.Play();
            }
            else
            {
                if (shengjiTeXiao.gameObject.activeSelf == false)
                {
                    shengjiTeXiao.gameObject.SetActive(true);
                }
                shengjiTeXiao.Play();
            }
        }
        else
        {
            manjiTeXiao.gameObject.SetActive(false);
            shengjiTeXiao.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Setting both fields to the same level means the following CheckSkill_effect sees no rise and
    /// plays nothing.
    /// </summary>
    private void setShengjiLevel(int levelID)
    {
        roleShengjiPre = roleShengji = levelID;
    }


    /// <summary>
    /// Finds the first position i in LTUIInterface.skilltype that equals the slot's stored type.
    /// Positions below (RoleMax+1)*2+1 use skilltype[i] and hide "zhuanshu". Later positions
    /// subtract (RoleMax+1)*2 and add (role+1)*2 and show "zhuanshu". A match at the threshold
    /// itself gives 1 + 2 = skilltype[3] for role 0, or skilltype[5] for role 1. Without a match
    /// the background is left unchanged. Skill_null gets the sprite "0".
    /// </summary>
    private void skillIconSet(int role, int IconIndex)
    {
        UISkillType type = LTUIInterface.instance.getHeroSkillType(role, IconIndex);

        //技能spirtename获取
        if (!type.Equals(UISkillType.Skill_null))
        {
            if (skillbtn[IconIndex].activeSelf == false)
                skillbtn[IconIndex].SetActive(true);

            string iconName = null;
            int length = LTUIInterface.instance.skilltype.Length;
            for (int i = 0; i < length; i++)
            {
                if (type.Equals(LTUIInterface.instance.skilltype[i]))
                {
                    GameObject gg = skillbtn[IconIndex].transform.FindChild("zhuanshu").gameObject;
                    if (i >= ((UIconfig.RoleMax + 1) * 2 + 1))
                    {
                        iconName = skilltype[(role + 1) * 2 + (i - (((UIconfig.RoleMax + 1) * 2)))];
                        gg.SetActive(true);
                    }
                    else
                    {
                        iconName = skilltype[i];
                        gg.SetActive(false);
                    }
                    break;
                }
            }

            UISprite bg = skillbtn[IconIndex].transform.FindChild("Background").gameObject.GetComponent<UISprite>();

            if (iconName == null)
            {
                if (skillbtn[IconIndex].activeSelf == false)
                    skillbtn[IconIndex].SetActive(true);
            }
            else
            {
                bg.spriteName = iconName;
                Debug.Log("SkillBg:" + iconName);
            }
        }
        else
        {
            UISprite bg = skillbtn[IconIndex].transform.FindChild("Background").gameObject.GetComponent<UISprite>();
            bg.spriteName = "0";

            GameObject gg = skillbtn[IconIndex].transform.FindChild("zhuanshu").gameObject;
            gg.SetActive(false);
        }
    }

    #endregion
    #endregion

    #region  功能点
    /// <summary>
    /// Returns the array itself, so callers see and can change the same elements this component
    /// holds.
    /// </summary>
    public GameObject[] GetAnim()
    {
        return RolesAni;
    }

    #region  返回
    //返回
    public void onBackToMenu()
    {
        // Hides this panel, shows the main menu, sets OnMainMenu and clears the menu's
        // lockselectHero. It then plays actionName[1] followed by queued actionName[0] on the
        // menu's model for curRoleId. The menu's GetAnim array must therefore hold at least as
        // many entries as role ids used here. Last, it sends "Invisible" to the object named
        // "Game".
        MusicManager.self.playButtonClick();
        //关闭窗口
        if (UIManager.instance == null)
        {
            Debug.LogError("UIManager instance is null");
            return;
        }

        UIManager.instance.HidePanel("UpdatePropertyPanel", false);
        UIManager.instance.ShowPanel("MainMenuPanel", 300);
        LTUIInterface.instance.setState((int)State.OnMainMenu);

        UIMainMenu sc = UIManager.instance.GetPanel("MainMenuPanel").GetComponent<UIMainMenu>();

        sc.lockselectHero = false;
        GameObject mainMenuroles = sc.roles.gameObject;

        Animation anima = sc.animation;
        GameObject[] anim = sc.GetAnim();
        if (mainMenuroles != null)
        {
            mainMenuroles.SetActive(true);
            anima = anim[curRoleId].animation;
            if (anima != null)
            {
                anima.Play(UIconfig.actionName[1]);
                anima.PlayQueued(UIconfig.actionName[0]);
            }
            sc.onSelectHero(null, 0);
        }

        GameObject.Find("Game").SendMessage("Invisible");
    }
    #endregion

    #region  背景灯光动画结束时得回调
    [HideInInspector]
    public static bool dialogOver = false;
    public void onFinishTweenPosition()           //临时解决方案
    {
        dialogOver = true;
    }
    #endregion

    #region  开始游戏
    /// <summary>
    /// A locked hero goes to OnUnlockHero and no game starts. Otherwise it resets the continue
    /// count and shows GameRunPanel, which is hidden again further down before LoadGameScene. It
    /// passes curRoleId to UIGameRun and DataController and sends negative adjustments to the
    /// enemy-death value, MP and chest count. Then it refreshes the run panel's components, hides
    /// both panels, loads the scene, switches music and stores the local start time as "yyyy-MM-dd
    /// HH:mm:ss".
    /// </summary>
    public void onPlayGame(GameObject obj)
    {
        MusicManager.self.playButtonClick();
        //判断选择的英雄角色是否解锁:

        if (LTUIInterface.instance.isCurHeroUnlock(curRoleId) == false)
        {
            Debug.Log("the hero selected is unlock!!!");
            LTUIInterface.instance.OnUnlockHero(curRoleId);
            return;
        }

        UIGameDieOver.DieContinueTime = 0;

        //刷新panel
        UIManager.instance.ShowPanel("GameRunPanel", 0);
        LTUIInterface.instance.setState((int)State.OnPlaying);

        LTUIInterface.instance.setGameRunPause(false);//游戏停止(默认是不停止的)


		GameObject gameRunPanel = UIManager.instance.GetPanel("GameRunPanel");


		UIGameRun modle = gameRunPanel.GetComponent<UIGameRun>();

        DataController.instance.CurSelectRoleIdInUI = curRoleId;
        //刷新人物头像
        modle.heroId = curRoleId;



        // The MP and enemy-death adjustments are applied only once a UIGameRun instance exists.
        // The slider reset also needs its MP field.
        if (UIGameRun.instance != null)
        {
            LTUIInterface.instance.setEnemyDiedAddValue(-100);
            UIGameRun.instance.addMp(-100);
        }

        if (UIGameRun.instance != null && UIGameRun.instance.MP != null)
        {
            UIGameRun.instance.MP.value = 0;
        }

        gameRunPanel.GetComponent<UIGameRun>().SendMessage("FlushAll");

        LTUIInterface.instance.setBaoxiangNum(-100);
        gameRunPanel.GetComponent<UIgameEffect>().SendMessage("_FlushAll");

        //添加开始游戏时玩家身上的拓威        这里的拓威将跟随游戏关卡直到游戏通过
        gameRunPanel.GetComponent<UIGameTools>().resetPlayerTuowei(modle.heroId);
        if(UIGameTools.self != null)
        {
            //命谱技能可选冷却时间刷新
            UIGameTools.self.setSkillRefreshTime(true);
        }

        UIManager.instance.HidePanel("UpdatePropertyPanel", false);
        shengjiTeXiao.gameObject.SetActive(false);
        manjiTeXiao.gameObject.SetActive(false);

        UIManager.instance.HidePanel("GameRunPanel", false);
        LTUIInterface.instance.LoadGameScene();  //通知TAPIMANAGER加载游戏游戏
        LTUIInterface.instance.getInterface().StartAnimation();

        MusicManager.self.PlayGame();
        UILoopMusicManager.self.PauseUIBackMusic();
        
        AldeniaManager.instance.aldeniaSDK.startTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }
    #endregion

    #region   打开人物更新数据
    /// <summary>
    /// Blocked while another panel is open. A locked hero opens the tips panel with index 0. An
    /// unlocked hero hides the role marker and syncs the upgrade level through setShengjiLevel, so
    /// the effect plays only after a later rise. It then opens RoleupdatePanel, zeroes the six
    /// animators' upTime, refreshes the panel and plays its tween forward.
    /// </summary>
    public void onClickToRoleUpdate(GameObject obj)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }

        if (LTUIInterface.instance.isCurHeroUnlock(curRoleId) == false)
        {
            Debug.Log("当前主角未解锁，点击无效***");
            MusicManager.self.playButtonClick();
            UIManager.instance.ShowPanel("TipsShowPanel", 1010);
            LTUIInterface.instance.setState((int)State.OnShowTips);
            UITipShow tipShow = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            tipShow.showIndex = 0;
            tipShow.FlushAll(tipShow.showIndex);
        }
        else
        {
            MusicManager.self.PlayDialogOut_In();
            rolegantanhao.SetActive(false);
            setShengjiLevel(LTUIInterface.instance.getHeroLevel(curRoleId));
            UIManager.instance.ShowPanel("RoleupdatePanel", 1000);
            LTUIInterface.instance.setState((int)State.OnRoleUpdate);
            UIUpdateRoleProperty tippp = UIManager.instance.GetPanel("RoleupdatePanel").GetComponent<UIUpdateRoleProperty>();

            if (tippp != null)
            {
                TweenPosition tp = tippp.tp;

                tippp.LeftWheel1.GetComponent<RotateObj>().upTime = 0;
                tippp.LeftWheel2.GetComponent<RotateObj>().upTime = 0;
                tippp.RightWheel1.GetComponent<RotateObj>().upTime = 0;
                tippp.RightWheel2.GetComponent<RotateObj>().upTime = 0;
                tippp.leftplane.GetComponent<MoveUV>().upTime = 0;
                tippp.rightplane.GetComponent<MoveUV>().upTime = 0;
                tippp.FlushAll();
                if (tp != null)
                {
                    tp.PlayForward();
                }
            }
        }
    }
    #endregion

    #region   打开buff
    /// <summary>
    /// A locked hero gets the same tips panel as onClickToRoleUpdate. Otherwise it opens
    /// ItemClickToPanel, zeroes the animators, plays the tween and then sets ItemId before
    /// FlushAll.
    /// </summary>
    public void onClickToItemPanel(GameObject obj)
    {
        if (LTUIInterface.instance.isCurHeroUnlock(curRoleId) == false)
        {
            Debug.Log("当前主角未解锁，点击无效***");
            MusicManager.self.playButtonClick();
            UIManager.instance.ShowPanel("TipsShowPanel", 1010);
            LTUIInterface.instance.setState((int)State.OnShowTips);
            UITipShow tipShow = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            tipShow.showIndex = 0;
            tipShow.FlushAll(tipShow.showIndex);
        }
        else
        {
            MusicManager.self.PlayDialogOut_In();

            UIManager.instance.ShowPanel("ItemClickToPanel", 1000);
            LTUIInterface.instance.setState((int)State.OnClickItemChoice);
            GameObject ItempanelIndex = UIManager.instance.GetPanel("ItemClickToPanel");
            UIItemDescription modle = ItempanelIndex.GetComponent<UIItemDescription>();

            if (modle != null)
            {
                modle.LeftWheel1.GetComponent<RotateObj>().upTime = 0;
                modle.LeftWheel2.GetComponent<RotateObj>().upTime = 0;
                modle.RightWheel1.GetComponent<RotateObj>().upTime = 0;
                modle.RightWheel2.GetComponent<RotateObj>().upTime = 0;
                modle.leftplane.GetComponent<MoveUV>().upTime = 0;
                modle.rightplane.GetComponent<MoveUV>().upTime = 0;

                TweenPosition tp = modle.tp;
                if (tp != null)
                {
                    tp.PlayForward();
                    Debug.Log("ToItemPanelClick:::\ttp.Reset");
                }
                // ItemId is the first i whose digit i+1 appears anywhere in the clicked object's
                // name: "Item3" gives 2, and "Item12" gives 0 because "1" is tested first. With no
                // digit from 1 to 6 the previous ItemId stays.
                for (int i = 0; i < 6; i++)
                {
                    if (obj.gameObject.name.Contains(i + 1 + ""))
                    {
                        modle.ItemId = i;

                        break;
                    }

                }

                modle.FlushAll();
            }
        }
    }
    #endregion

    #region 人物切换
    private void PreRole()
    {
        onClickPlayLeft();
    }

    private void NextRole()
    {
        onClickPlayRight();
    }


    /// <summary>
    /// Works only in OnHeroShow. Moving left from role k selects k-1 and plays voice k, the
    /// target's 1-based number. From role 0, curRoleId is first set to RoleMax, so the last role
    /// RoleMax-1 is selected and voice RoleMax plays.
    /// </summary>
    public void onClickPlayLeft()
    {
        MusicManager.self.playButtonClick();

        if (LTUIInterface.instance.getState() != (int)State.OnHeroShow)
        {
            return;
        }
        
        if (curRoleId > 0)
        {
            if (!lockitemClickplay)
                StartCoroutine(waitForMusic(curRoleId));
            StartCoroutine("SwitchToNextGroup", -1);          //操作
            updateItemClick(heroHeadsbtn[curRoleId - 1], curRoleId - 1);  
            
        }
        else
        {
            curRoleId = UIconfig.RoleMax;
            if (!lockitemClickplay)
                StartCoroutine(waitForMusic(curRoleId));
            StartCoroutine("SwitchToNextGroup", -1);          //操作
            updateItemClick(heroHeadsbtn[curRoleId - 1], curRoleId - 1);     
            
        }
    }

    /// <summary>
    /// Moving right from role k selects k+1 and plays voice k+2. From the last role, curRoleId is
    /// set to -1, so voice 1 plays and role 0 is selected.
    /// </summary>
    public void onClickPlayRight()
    {
        MusicManager.self.playButtonClick();
        if (LTUIInterface.instance.getState() != (int)State.OnHeroShow)
        {
            return;
        }

        if (curRoleId < UIconfig.RoleMax - 1)
        {
            if (!lockitemClickplay)
                StartCoroutine(waitForMusic(curRoleId + 2));
            StartCoroutine("SwitchToNextGroup", 1);          //操作
            updateItemClick(heroHeadsbtn[curRoleId + 1], curRoleId + 1);        
            
        }
        else
        {
            curRoleId = -1;
            if (!lockitemClickplay)
                StartCoroutine(waitForMusic(curRoleId + 2));
            StartCoroutine("SwitchToNextGroup", 1);          //操作
            updateItemClick(heroHeadsbtn[curRoleId + 1], curRoleId + 1);
          
        }
    }

    #endregion

        #region 选择动画播放
    public IEnumerator SwitchToNextGroup(int addnum)
    {
        // A step that would go past MaxGroup, or below 0, only clamps curGroupId and waits. Every
        // other step hands the new group to SwitchToSetGroup and waits for it. islock is cleared
        // in both cases after the wait.
        if ((curGroupId >= MaxGroup && addnum > 0) || (curGroupId <= 0 && addnum < 0))
        {
            if (curGroupId >= MaxGroup)
            {
                curGroupId = MaxGroup;
            }
            else
            {
                curGroupId = 0;
            }
            // Even this tiny WaitForSeconds suspends the coroutine until a later frame.
            yield return new WaitForSeconds(0.001f);
        }
        else
        {
            yield return StartCoroutine("SwitchToSetGroup", addnum + curGroupId);
        }
        islock = false;
    }

    public IEnumerator SwitchToSetGroup(int setnum)
    {
        curGroupId = setnum;      

        // Each group shifts the grid left by one cell. With a cellWidth of 200, group 2 puts x at
        // 400 below the captured x, while y and z stay put.
        float x = gridReginalPosition.x - setnum * ItemGrid.cellWidth;
        float y = gridReginalPosition.y;
        float z = gridReginalPosition.z;

        TweenPosition.Begin(ItemGrid.gameObject, 0.03f, new Vector3(x, y, z));

        // The 0.05 s wait is longer than the 0.03 s tween, so a caller waiting on this coroutine
        // resumes after the grid has arrived.
        yield return new WaitForSeconds(0.05f);

    }

    /// <summary>
    /// The null check only logs. Later lines still read obj.name for both locked and unlocked
    /// heroes. The role id is stored both here and in DataController before ChangePlayer is called.
    /// </summary>
    public void updateItemClick(GameObject obj, int roleId)
    {
        if (obj == null)
        {
            Debug.Log("CurrentOBJ is null!!");
        }


        curRoleId = roleId;
        DataController.instance.CurSelectRoleIdInUI = curRoleId;
        UpdateItemProperty();

        roleIcon.spriteName = UIconfig.IconName[roleId];


        LTUIInterface.instance.getInterface().ChangePlayer();

        // For a locked hero it shows the head's lock, the "open_hero" sprite and this role's
        // price, hides levelMore but still sets its texture for the hero's level, and clears all
        // markers through setGantanhao(-1, -1). An unlocked hero leaves the markers alone;
        // FlushAll later sets rolegantanhao.
        if (LTUIInterface.instance.isCurHeroUnlock(roleId) == false)
        {
            if (obj.name != "Item0")
            {
                obj.transform.FindChild("lock").gameObject.SetActive(true);
            }


            start_buyhero.spriteName = "open_hero";
            for (int i = 0; i < UIconfig.RoleMax; i++)
            {
                if (i == roleId)
                {
                    heroPrice[i].SetActive(true);
                }
                else
                {
                    heroPrice[i].SetActive(false);
                }
            }


            levelMore.gameObject.SetActive(false);

            int roleLevel = LTUIInterface.instance.getHeroLevel(roleId);
            levelMore.renderer.material.mainTexture = levelMoreTextrue[roleLevel];
            roleLock.gameObject.SetActive(true);
            roleAdd.gameObject.SetActive(false);//设置为false

            setGantanhao(-1, -1);
        }
        else
        {
            start_buyhero.spriteName = "game_start";
            if (obj.name != "Item0")
            {
                obj.transform.FindChild("lock").gameObject.SetActive(false);
            }
            for (int i = 0; i < UIconfig.RoleMax; i++)
            {
                heroPrice[i].SetActive(false);
            }
            if (levelMore.gameObject.activeSelf == false)
                levelMore.gameObject.SetActive(true);

            roleLock.gameObject.SetActive(false);
            roleAdd.gameObject.SetActive(true);
        }

        // Redraws the whole panel for the new role after the lock-dependent widgets are set.
        FlushAll();
    }

    #endregion

    /// <summary>
    /// Plays the hero voice by 1-based id, then clears both click locks after 2.3 s. Several of
    /// these can run at once, and the first to finish clears the locks.
    /// </summary>
    private IEnumerator waitForMusic(int musicID)
    {
        MusicManager.self.PlayPlayerChoose(musicID);
        yield return new WaitForSeconds(2.3f);
        lockitemClickplay = false;
        lockitemClick = false;
    }

    #region  choosePanel
    /// <summary>
    /// Clicking head 1 twice within 2.3 s plays its voice only once, because lockitemClick stays
    /// set. Clicking another head changes heromusicid, clears the lock and plays that hero's voice.
    /// In every case role index 0 is selected.
    /// </summary>
    public void onItem1Click(GameObject obj)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }
        if (heromusicid != 1)
        {
            heromusicid = 1;
            lockitemClick = false;
        }
        if (!lockitemClick)
        {
            lockitemClick = true;
            {
                StartCoroutine(waitForMusic(1));
            }
        }
        updateItemClick(obj, 0);
    }

    /// <summary>
    /// Same pattern as onItem1Click, with voice 2 and role index 1.
    /// </summary>
    public void onItem2Click(GameObject obj)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }
        if (heromusicid != 2)
        {
            heromusicid = 2;
            lockitemClick = false;
        }
        if (!lockitemClick)
        {
            lockitemClick = true;
            {
                StartCoroutine(waitForMusic(2));
            }
        }
        updateItemClick(obj, 1);
    }

    /// <summary>
    /// Same pattern, with voice 3 and role index 2.
    /// </summary>
    public void onItem3Click(GameObject obj)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }
        if (heromusicid != 3)
        {
            heromusicid = 3;
            lockitemClick = false;
        }
        if (!lockitemClick)
        {
            lockitemClick = true;
            {
                StartCoroutine(waitForMusic(3));
            }
        }
        updateItemClick(obj, 2);
    }

    /// <summary>
    /// Same pattern, with voice 4 and role index 3.
    /// </summary>
    public void onItem4Click(GameObject obj)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }
        if (heromusicid != 4)
        {
            heromusicid = 4;
            lockitemClick = false;
        }
        if (!lockitemClick)
        {
            lockitemClick = true;
            {
                StartCoroutine(waitForMusic(4));
            }
        }
        updateItemClick(obj, 3);
    }

    /// <summary>
    /// Same pattern, with voice 5 and role index 4.
    /// </summary>
    public void onItem5Click(GameObject obj)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }
        if (heromusicid != 5)
        {
            heromusicid = 5;
            lockitemClick = false;
        }
        if (!lockitemClick)
        {
            lockitemClick = true;
            {
                StartCoroutine(waitForMusic(5));

            }
        }
        updateItemClick(obj, 4);
    }

    #endregion

    #region   更新人物属性及背景
    private void UpdateItemProperty()
    {
    }
    #endregion 

    #region   点击加钱
    /// <summary>
    /// Adds 500 coins directly through LTUIInterface on each click.
    /// </summary>
    public void onClickAddMoney()
    {
        LTUIInterface.instance.addHeroCoins(500);
        Debug.Log("onClickAddCoins_500");
    }
    #endregion

    #region   点击加钻石
    /// <summary>
    /// Adds 500 diamonds directly through LTUIInterface on each click.
    /// </summary>
    public void onClickAddDiamont()
    {
        LTUIInterface.instance.addHeroDiamonts(500);
        Debug.Log("onClickAddDiamont_500");
    }
    #endregion

    #region   打开商店界面
    /// <summary>
    /// Opens the run shop in the OnShopping state and tells it that the call came from "heropanel".
    /// </summary>
    public void onClickShop()
    {
        if (IsAnotherPanelShow())
        {
            return;
        }

            MusicManager.self.PlayDialogOut_In();
            UIManager.instance.ShowPanel("GameRunShopPanel", 1000);
            LTUIInterface.instance.setState((int)State.OnShopping);
            UIGameRunShop gScore = UIManager.instance.GetPanel("GameRunShopPanel").GetComponent<UIGameRunShop>();
            gScore.comefromWhere = "heropanel";
            if (gScore != null)
            {
                TweenPosition tp = gScore.tp;
                tp.PlayForward();
            }
        
    }
    #endregion

    /// <summary>
    /// A background that is neither of the current role's two UIconfig.skillIcon names opens
    /// SkillClickToPanel. A "skillall" prefix gives index 2 when the name ends in "1" and 3
    /// otherwise; any other name gives 4 or 5 by the same rule. The role's own icons instead call
    /// onClicktoSkillPanel with the button slot and then with 0 or 1, depending on which icon
    /// matched.
    /// </summary>
    private void ConditionDecide(UISprite bg, int clickToIndex)
    {
        //technology
        if (!(bg.spriteName.Equals(UIconfig.skillIcon[curRoleId, 0]) || bg.spriteName.Equals(UIconfig.skillIcon[curRoleId, 1])))
        {
            if (bg.spriteName.StartsWith("skillall"))
            {
                if (bg.spriteName.EndsWith("1"))
                {
                    onClicktoSkillPanel(2);
                }
                else
                {
                    onClicktoSkillPanel(3);
                }
            }
            else
            {

                if (bg.spriteName.EndsWith("1"))
                {
                    onClicktoSkillPanel(4);
                }
                else
                {
                    onClicktoSkillPanel(5);
                }
            }
            UISkillItemDescription DesSkill = UIManager.instance.GetPanel("SkillClickToPanel").GetComponent<UISkillItemDescription>();
            DesSkill.clicktoskillIndex = clickToIndex;

            // Icon_heroid is the first role i whose 1-based number begins the button's background
            // sprite name, so a name starting with "3" gives 2. When no role matches, it falls
            // back to curRoleId.
            DesSkill.Icon_heroid = -1;
            for (int i = 0; i < UIconfig.RoleMax; i++)
            {
                if (skillbtn[clickToIndex].transform.FindChild("Background").GetComponent<UISprite>().spriteName.StartsWith((i + 1) + ""))
                {
                    DesSkill.Icon_heroid = i;
                    break;
                }
            }
            if (DesSkill.Icon_heroid == -1)
            {
                DesSkill.Icon_heroid = curRoleId;
            }
            DesSkill.FlushAll();
        }
        else
        {
            onClicktoSkillPanel(clickToIndex);

            if (bg.spriteName.Equals(UIconfig.skillIcon[curRoleId, 0]))
            {
                onClicktoSkillPanel(0);
            }
            else
            {
                onClicktoSkillPanel(1);
            }
        }
    }

    /// <summary>
    /// Guards run in order: another open panel, a locked hero (tips index 0), then an empty slot 0
    /// (tips index 6). After them it hides the slot-0 skill marker and routes the clicked button's
    /// Background sprite through ConditionDecide.
    /// </summary>
    public void onSkill1(GameObject obj)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }
        if (LTUIInterface.instance.isCurHeroUnlock(curRoleId) == false)
        {
            Debug.Log("当前主角未解锁，点击无效***");
            MusicManager.self.playButtonClick();
            UIManager.instance.ShowPanel("TipsShowPanel", 1010);
            LTUIInterface.instance.setState((int)State.OnShowTips);
            UITipShow tipShow = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            tipShow.showIndex = 0;
            tipShow.FlushAll(tipShow.showIndex);
            return;
        }
        else if (LTUIInterface.instance.getHeroSkillType(curRoleId, 0) == UISkillType.Skill_null)
        {
            MusicManager.self.playButtonClick();
            UIManager.instance.ShowPanel("TipsShowPanel", 1010);
            LTUIInterface.instance.setState((int)State.OnShowTips);
            UITipShow tipShow = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            tipShow.showIndex = 6;
            tipShow.FlushAll(tipShow.showIndex);
            return;
        }

        MusicManager.self.PlayDialogOut_In();

        skillgantanhao[0].gameObject.SetActive(false);
        GameObject temp = obj.transform.FindChild("Background").gameObject;

        UISprite bg = temp.GetComponent<UISprite>();
        ConditionDecide(bg, 0);
    }

    /// <summary>
    /// Same as onSkill1 for slot 1, except that a locked hero only plays the click sound and no
    /// tips panel opens.
    /// </summary>
    public void onSkill2(GameObject obj)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }
        if (LTUIInterface.instance.isCurHeroUnlock(curRoleId) == false)
        {
            Debug.Log("当前主角未解锁，点击无效***");
            MusicManager.self.playButtonClick();
            return;
        }
        else if (LTUIInterface.instance.getHeroSkillType(curRoleId, 1) == UISkillType.Skill_null)
        {
            MusicManager.self.playButtonClick();
            UIManager.instance.ShowPanel("TipsShowPanel", 1010);
            LTUIInterface.instance.setState((int)State.OnShowTips);
            UITipShow tipShow = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            tipShow.showIndex = 6;
            tipShow.FlushAll(tipShow.showIndex);
            return;
        }

        MusicManager.self.PlayDialogOut_In();

        skillgantanhao[1].gameObject.SetActive(false);
        GameObject temp = obj.transform.FindChild("Background").gameObject;
        UISprite bg = temp.GetComponent<UISprite>();

        ConditionDecide(bg, 1);
    }
    #endregion

    #region   更新技能面板
    /// <summary>
    /// An index below 2 opens SkillUpdatePanel with skillUpdateIndex set to that slot. Higher
    /// indexes open SkillClickToPanel with skillId 2 for 2, 3 for 3, 0 for 4 and 1 for 5. In both
    /// branches the panel is refreshed before its animators are zeroed and its tween plays forward.
    /// </summary>
    public void onClicktoSkillPanel(int skillIndex)
    {
        if (IsAnotherPanelShow())
        {
            return;
        }
        Debug.Log("onClicktoSkillPanel");
        if (skillIndex < 2)
        {
            UIManager.instance.ShowPanel("SkillUpdatePanel", 1000);
            LTUIInterface.instance.setState((int)State.OnSkillUpdate);
            GameObject ItempanelIndex = UIManager.instance.GetPanel("SkillUpdatePanel");
            UISkillUpdateProperty tippp = ItempanelIndex.GetComponent<UISkillUpdateProperty>();
            tippp.skillUpdateIndex = skillIndex;
            if (tippp != null)
            {
                tippp.FlushAll();

                TweenPosition tp = tippp.tp;

                tippp.LeftWheel1.GetComponent<RotateObj>().upTime = 0;
                tippp.LeftWheel2.GetComponent<RotateObj>().upTime = 0;
                tippp.RightWheel1.GetComponent<RotateObj>().upTime = 0;
                tippp.RightWheel2.GetComponent<RotateObj>().upTime = 0;
                tippp.leftplane.GetComponent<MoveUV>().upTime = 0;
                tippp.rightplane.GetComponent<MoveUV>().upTime = 0;

                if (tp != null)
                {
                    tp.PlayForward();

                }
            }
        }
        else
        {
            UIManager.instance.ShowPanel("SkillClickToPanel", 1000);
            LTUIInterface.instance.setState((int)State.OnClickSkillChoice);
            GameObject ItempanelIndex = UIManager.instance.GetPanel("SkillClickToPanel");
            UISkillItemDescription modle = ItempanelIndex.GetComponent<UISkillItemDescription>();

            if (skillIndex >= 4)
            {
                modle.skillId = (skillIndex - 4);
            }
            else
            {
                modle.skillId = (skillIndex);
            }

            if (modle != null)
            {
                modle.FlushAll();

                TweenPosition tp = modle.tp;

                modle.LeftWheel1.GetComponent<RotateObj>().upTime = 0;
                modle.LeftWheel2.GetComponent<RotateObj>().upTime = 0;
                modle.RightWheel1.GetComponent<RotateObj>().upTime = 0;
                modle.RightWheel2.GetComponent<RotateObj>().upTime = 0;
                modle.leftplane.GetComponent<MoveUV>().upTime = 0;
                modle.rightplane.GetComponent<MoveUV>().upTime = 0;

                Debug.Log("onClicktoSkillPanel:::reset!!!");
                if (tp != null)
                {
                    tp.PlayForward();
                    Debug.Log("onClicktoSkillPanel:::\ttp.Reset");
                }
            }
        }
    }
    #endregion

    #region  ganTanhao
    #region  条件甘坦号确定
    /// <summary>
    /// Priority order: a locked hero clears all markers. A hero below level 5 gets the role marker.
    /// Otherwise skill slot 0 gets its marker when its level is 0 or 1, and failing that slot 1
    /// does. If none of these apply, nothing is called and the markers keep their last state.
    /// </summary>
    public void ConditionToGantanhao()
    {
        if(!LTUIInterface.instance.isCurHeroUnlock(curRoleId))
        {
            setGantanhao(-1, -1);          //状态参数
        }
        else
        {
            {
                int ganflag = -1;

                if (ganflag == -1)
                {
                    if (LTUIInterface.instance.getHeroLevel(curRoleId) < 5)
                    {
                        setGantanhao(1, 0); return;
                    }
                    else
                    {
                        if (LTUIInterface.instance.getHeroSkillLevel(curRoleId, 0) > -1 && LTUIInterface.instance.getHeroSkillLevel(curRoleId, 0) < 2)
                        {
                            setGantanhao(2, 0); return;
                        }
                        else
                        {
                            if (LTUIInterface.instance.getHeroSkillLevel(curRoleId, 1) > -1 && LTUIInterface.instance.getHeroSkillLevel(curRoleId, 1) < 2)
                            {
                                setGantanhao(2, 1); return;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region  条件设置甘坦号
    /// <summary>
    /// Type 1 shows the role marker and glow and hides both skill markers and all six mission
    /// markers. Type 2 shows only the skill marker at index, where an index of 2 or more becomes 1,
    /// and hides the role marker and glow. Types 3 and -1 hide the skill and role markers but leave
    /// the mission markers alone. Any other type only updates gantanhaoIndex.
    /// </summary>
    private void setGantanhao(int type, int index)
    {
        gantanhaoIndex = type;

        switch (type)
        {
            case 1:           //角色等级
                {
                    rolegantanhao.SetActive(true);
                    Roleguangxiao.gameObject.SetActive(true);
                    for (int i = 0; i < 2; i++)
                    {
                        skillgantanhao[i].gameObject.SetActive(false);
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        gantanhao[i].gameObject.SetActive(false);
                    }

                }
                break;
            case 2:           //技能等级
                {
                    if (index >= 2)
                    {
                        index = 1;
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        if (i == index)
                        {
                            skillgantanhao[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            skillgantanhao[i].gameObject.SetActive(false);
                        }

                    }

                    rolegantanhao.SetActive(false);
                    Roleguangxiao.gameObject.SetActive(false);

                }
                break;
            case 3:           //任务状态
                {
                    for (int i = 0; i < 2; i++)
                    {
                        skillgantanhao[i].gameObject.SetActive(false);
                    }

                    rolegantanhao.SetActive(false);
                    Roleguangxiao.gameObject.SetActive(false);
                }
                break;
            case -1:
                {
                    for (int i = 0; i < 2; i++)
                    {
                        skillgantanhao[i].gameObject.SetActive(false);
                    }

                    rolegantanhao.SetActive(false);
                    Roleguangxiao.gameObject.SetActive(false);
                }
                break;
        }
    }
    #endregion
    #endregion

    #region  英雄游戏界面切换
    /// <summary>
    /// Hides every price and redraws the six mission icons and tips with the same open-next-mission
    /// rule as UpdateMiddleItemData.
    /// </summary>
    public void FlushHeroUNlock()
    {
        int roleLv = LTUIInterface.instance.getHeroLevel(curRoleId);

        for (int i = 0; i < UIconfig.RoleMax; i++)
        {
            heroPrice[i].SetActive(false);
        }

        for (int i = 0; i < 6; i++)
        {
            UIStateSet status = LTUIInterface.instance.getMissionState(curRoleId, i);

            //状态检测
            string ckck = null;

            if (status == UIStateSet.Complete)
            {
                if (i != 5)
                {
                    if (LTUIInterface.instance.getMissionState(curRoleId, i + 1) == UIStateSet.Close)
                    {
                        LTUIInterface.instance.setcurMission(curRoleId, i + 1, 0, 0);
                        LTUIInterface.instance.setcurMission(curRoleId, i + 1, 1, 0);
                        LTUIInterface.instance.setMissionState(curRoleId, i + 1, UIStateSet.Open);
                    }
                }

                ckck = curRoleId + "item" + (i + 1);
            }
            else
            {
                ckck = curRoleId + "item" + (i + 1) + "_close";
            }

            UISprite iconsprite = ItemAll[i].transform.FindChild("Background").GetComponent<UISprite>();
            if (!iconsprite.spriteName.Equals(ckck))
                iconsprite.spriteName = ckck;

            GameObject tips = ItemAll[i].transform.FindChild("tips").gameObject;
            if (status == UIStateSet.Complete)
            {
                if (RewardManager.getInstance().HasGetReward(curRoleId, i))
                {
                    tips.SetActive(false);
                }
                else
                {
                    tips.SetActive(true);
                }
            }
            else
            {
                tips.SetActive(false);
            }

        }
    }

    #endregion

    #region 游戏音效资源加载相关
    /// <summary>
    /// The PlayerPrefs key is "rolesounds_" plus curRoleId passed through MD5Code.Encode. A missing
    /// key falls back to the encoded form of "0". The stored string is decoded and then parsed with
    /// int.Parse, which throws on a non-integer result.
    /// </summary>
    private int getRoleSoundsIsLoaded()
    {
        return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("rolesounds_" + curRoleId), MD5Code.Encode(0 + ""))));

    }
    /// <summary>
    /// Writes under the same key form as getRoleSoundsIsLoaded, but for any role id. DownLoad
    /// treats a stored 1 as already loaded.
    /// </summary>
    public void setRoleSoundsLoaded(int roleID, int loaded)
    {
        PlayerPrefs.SetString(MD5Code.Encode("rolesounds_" + roleID), MD5Code.Encode(loaded + ""));
    }

    /// <summary>
    /// Returns at once when the current role's flag reads 1. Otherwise it creates a new GameObject
    /// and adds a NetLoader component to it.
    /// </summary>
    public void DownLoad()
    {
        int isLoad = getRoleSoundsIsLoaded();

        if (isLoad == 1)
        {
            Debug.Log("the current role Sounds has already been loaded!!!");
            return;
        }

        GameObject Asset_load = new GameObject();
        NetLoader assetLoad = Asset_load.AddComponent<NetLoader>();
    }
    #endregion

    #region 点击之后禁用其他点击
    public bool IsAnotherPanelShow()
    {
        // True when any of the five panel singletons exists and its own GameObject is active. The
        // check uses activeSelf, so a panel under an inactive parent still counts.
        bool bbol = (UIItemDescription.instance != null && UIItemDescription.instance.gameObject.activeSelf)
            || (UIUpdateRoleProperty.instance != null && UIUpdateRoleProperty.instance.gameObject.activeSelf)
            || (UISkillItemDescription.instance != null && UISkillItemDescription.instance.gameObject.activeSelf)
            || (UISkillUpdateProperty.instance != null && UISkillUpdateProperty.instance.gameObject.activeSelf)
            || (UIGameRunShop.instance != null && UIGameRunShop.instance.gameObject.activeSelf);

        if (bbol)
        {
            return true;
        }

        return false;
    }
    #endregion
}
