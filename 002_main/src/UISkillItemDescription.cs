/*
 * Runs the skill detail screen and the reroll of one hero skill slot. FlushAll fills the icon,
 * name, description, unlock chance and buttons from the shared fields Icon_heroid, skillId and
 * clicktoskillIndex. PaymentFlush starts StartRefreshScrollSkill, which picks the new skill and
 * hands its icon name to UISlotMachine. Update polls RefreshIcon until the slot machine stops,
 * then runs Coroutinerefresh once; it flies a copy of the icon to the hero upgrade button and
 * stores the new type. Closing reverses the tp tween, and onFinishTweenPosition then swaps back to
 * the upgrade panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UISkillItemDescription : MonoBehaviour
{
    //刷新提示控件
    public static UISkillItemDescription instance;
    /// <summary>
    /// Values 2 and 3 are also set by Coroutinerefresh for the first and second common ("all")
    /// icons. Together with Icon_heroid it picks the column of UIconfig.skillIcon that FlushAll
    /// shows.
    /// </summary>
    [HideInInspector]
    public int skillId = 1; //0主动技能 1被动技能
    [HideInInspector]
    public int clicktoskillIndex = 0;// 0左1右     
    /// <summary>
    /// Row of UIconfig.skillIcon for the shown icon. FlushAll compares it with the current role to
    /// decide whether the refresh button is offered.
    /// </summary>
    [HideInInspector]
    public int Icon_heroid;
    public UISprite   scrollSkill;

    public GameObject refreshPlane; //假面板

    public UIPanel    RefreshPanel;     //刷新面板
    public UISprite   updateAdd1bg;   //白色背景
    public UISprite   updatetopbg;    //点击图片，选中框
    public UISprite   updateAdd1wenzi;//标题文字 （technique）

    public UILabel    refreshCost;
    public UILabel    refreshProbilityValue;
    public UILabel    SucceedCost;
    public GameObject skillRefreshCost;
    public GameObject skillRefreshBtn;

    public UILabel    skillName;
    public UILabel    skillzhuanshu;
    public UILabel    skilldesc;
    public UILabel    skilldescTips;  

    public UISlider   refreshSlider;  

    /// <summary>
    /// Set only by onFinishTweenPosition, so back navigation through Escape or
    /// onBackToUpdateHeroPanel is ignored while the panel tween is still running.
    /// </summary>
    [HideInInspector]
    public bool       TweenPositionOver = false;

    //在界面关闭时弹动画
    public   TweenPosition tp; //二级界面技能滚轴弹动画组件
    public   GameObject leftplane;
    public   UISprite   LeftWheel1;
    public   UISprite   LeftWheel2;
    public   GameObject rightplane;
    public   UISprite   RightWheel1;
    public   UISprite   RightWheel2;

    /// <summary>
    /// Marks that the next onFinishTweenPosition call must close this panel rather than just finish
    /// opening it.
    /// </summary>
    [HideInInspector]
    public bool       closeCurrentPanel = false;

    /// <summary>
    /// World positions of the two skill buttons on UpdatePropertyPanel. Coroutinerefresh flies the
    /// new icon to one of them.
    /// </summary>
    public Vector3 skill1Position1;  //左动画技能按钮位置
    public Vector3 skill1Position2; //右动画技能按钮位置
    /// <summary>
    /// Reads the button positions only if UpdatePropertyPanel already exists at Start; otherwise
    /// both stay at their serialized values.
    /// </summary>
    void Start()
    {
        GameObject updatePropertyObj = UIManager.instance.GetPanel("UpdatePropertyPanel");
        if (updatePropertyObj != null)
        {
            UIUpdateHero HeroPanel = updatePropertyObj.GetComponent<UIUpdateHero>();
            skill1Position1 = HeroPanel.skillbtn[0].transform.position;
            skill1Position2 = HeroPanel.skillbtn[1].transform.position;
        }
        TweenPositionOver = false;
        instance = this;

    }
    /// <summary>
    /// Index order matters: UnlockSkillLogic passes the same index into
    /// LTUIInterface.instance.skilltype, and its candidate loop starts at 1, so entry 0 is never
    /// picked there.
    /// </summary>
    private string[] skilltype = new string[]
    {
        UIconfig.skillIcon[0,4],
        UIconfig.skillIcon[0,2],
        UIconfig.skillIcon[0,3],
        UIconfig.skillIcon[0,0],
        UIconfig.skillIcon[0,1],
        UIconfig.skillIcon[1,0],
        UIconfig.skillIcon[1,1],
        UIconfig.skillIcon[2,0],
        UIconfig.skillIcon[2,1],
        UIconfig.skillIcon[3,0],
        UIconfig.skillIcon[3,1]
    };
    /// <summary>
    /// Blocks back navigation while true and is a precondition for RefreshIcon; Coroutinerefresh
    /// clears it when the reveal ends.
    /// </summary>
    private bool isrefresh = false;
    private bool translateSkillToHeroUpdate = false;
    /// <summary>
    /// Written by StartRefreshScrollSkill and read later by Coroutinerefresh as the index into
    /// LTUIInterface.instance.skilltype.
    /// </summary>
    int          typeIndex = -1;
    /// <summary>
    /// Keeps RefreshIcon from starting Coroutinerefresh again on later frames; cleared at the end
    /// of that coroutine.
    /// </summary>
    private bool onlyOne = false;
    /// <summary>
    /// RefreshIcon runs every frame, so the reveal starts on the first frame after the slot machine
    /// stops.
    /// </summary>
    void Update()
    {
        RefreshIcon();

        // Escape acts only in the UIUpadateRole state and after the open tween has finished.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
			if(LTUIInterface.instance.getState() == SceneState.UIUpadateRole)
			{
				if (TweenPositionOver == true)
				{
					onBackToUpdateHeroPanel(null);
				}
			}
        }
    }
    /// <summary>
    /// Linear search of UIReadData.instance.skill_cons by exact SkillName; the first match wins,
    /// and an empty or unknown name gives null.
    /// </summary>
    private UISkillDataConstruct getCurrentSkillData(string skillName)
    {
        if (skillName == "")
            return null;
        UISkillDataConstruct[] curSkillDatas = UIReadData.instance.skill_cons;
        for (int i = 0; i < curSkillDatas.Length; i++)
        {
            if (curSkillDatas[i].SkillName == skillName)
                return curSkillDatas[i];
        }
        return null;
    }
    //更新UI数据
    public void FlushAll()
    {

        // These two reads need Icon_heroid and skillId set first; Coroutinerefresh sets them
        // before calling.
        scrollSkill.spriteName = UIconfig.skillIcon[Icon_heroid, skillId];
        skillzhuanshu.text = UIconfig.roleskillZhuanshu[Icon_heroid, skillId];
        //被动技能
        UISkillDataConstruct curSkillData = null;
        int role = DataController.instance.CurSelectRoleIdInUI;
        int curSelectRoleIdInLogic = role - (int)RoleTypeInUI.UIRT_SHELDON;
        UISkillType type = LTUIInterface.instance.getHeroSkillType(curSelectRoleIdInLogic, clicktoskillIndex);
        string curSkillName = "";
        // Maps the icon name to the display name used as the lookup key in skill_cons. Any other
        // icon leaves the name empty, so the labels are cleared.
        switch (scrollSkill.spriteName)
        {
            //1超级电磁炮
            case "skillall1":
                curSkillName = "闪电风暴";
                break;
            case "skillall2":
                curSkillName = "火焰风暴";
                break;
            case "1heroskill1":
                curSkillName = "旋风斩";
                break;
            case "1heroskill2":
                curSkillName = "疾风步";
                break;
            case "2heroskill1":
                curSkillName = "冰霜新星";
                break;
            case "2heroskill2":
                curSkillName = "魔法护盾";
                break;
            case "3heroskill1":
                curSkillName = "雪球";
                break;
            case "3heroskill2":
                curSkillName = "自然之助";
                break;
            case "4heroskill1":
                curSkillName = "恶魔变形";
                break;
            case "4heroskill2":
                curSkillName = "一击必杀";
                break;
            default:
                break;
        }
        curSkillData = getCurrentSkillData(curSkillName);
        if (curSkillData != null)
        {
            skillName.text = curSkillData.SkillName;
            skilldesc.text = curSkillData.Skilldesc;
        }
        else
        {
            skillName.text = "";
            skilldesc.text = "";
        }
       
        //主动技能
        int curTime = LTUIInterface.instance.getHeroRefreshTime(curSelectRoleIdInLogic, clicktoskillIndex);
        // Per-slot refresh count to percent: 0 or less gives 50, 5 or more gives 100, between them
        // (n+5)*10, e.g. 2 gives 70 and 4 gives 90.
        int probilityRate = curTime <= 0 ? 50 : curTime >= 5 ? 100 : (curTime + 5) * 10;
        refreshSlider.value = probilityRate / 100.0f;
        refreshProbilityValue.text = probilityRate + "%";

        //0主动技能          1 被动技能
        if ((Icon_heroid == curSelectRoleIdInLogic) && skillId < 2)
        {
            // The hero's own skill (same row, column 0 or 1) shows SucceedCost and hides the
            // refresh button and cost; any other skill offers the refresh.
            SucceedCost.gameObject.SetActive(true);
            skillRefreshBtn.SetActive(false);
            skillRefreshCost.SetActive(false);
        }
        else
        {
            SucceedCost.gameObject.SetActive(false);
            skillRefreshBtn.SetActive(true);
            skillRefreshCost.SetActive(true);
        }
        skilldescTips.gameObject.SetActive(true);

    }


    /// <summary>
    /// The sound plays before the guard, so it sounds even when the call is ignored.
    /// </summary>
    public void onBackToUpdateHeroPanel(GameObject obj)
    {
         MusicManager.self.PlayDialogOut_In();
        Debug.Log("onBackToUpdatePropertyPanel~~~~~~");
        // Ignored while the open tween is running, a close is already under way or a refresh is in
        // progress.
        if (TweenPositionOver == false || closeCurrentPanel || isrefresh == true)
            return;

        TweenPositionOver = false;
        closeCurrentPanel = true;
        // Zeroing upTime on the wheel rotators and UV scrollers makes them stop with the panel
        // while tp plays backwards.
        LeftWheel1.GetComponent<RotateObj>().upTime = 0;
        LeftWheel2.GetComponent<RotateObj>().upTime = 0;
        RightWheel1.GetComponent<RotateObj>().upTime = 0;
        RightWheel2.GetComponent<RotateObj>().upTime = 0;
        leftplane.GetComponent<MoveUV>().upTime = 0;
        rightplane.GetComponent<MoveUV>().upTime = 0;
        tp.PlayReverse();

    }
    /// <summary>
    /// Runs for both directions of the tween: it always allows back navigation, and it closes only
    /// when closeCurrentPanel was set by onBackToUpdateHeroPanel.
    /// </summary>
    public void onFinishTweenPosition()
    {
        TweenPositionOver = true;
        Debug.Log("onFinishTweenPosition~~~~~~");
        //详细信息界面收起动画完成则关闭该界面，显示英雄升级页显示界面
        if (closeCurrentPanel)
        {
            // Cleared first, so a later forward tween does not close the panel again.
            closeCurrentPanel = false;
            UIManager.instance.HidePanel("SkillClickToPanel");
            UIManager.instance.ShowPanel("UpdatePropertyPanel");
            LTUIInterface.instance.setState(SceneState.UIUp);
            UIManager.instance.GetPanel("UpdatePropertyPanel").SendMessage("FlushAll");

            UIUpdateHero updatePropertyComponent = UIManager.instance.GetPanel("UpdatePropertyPanel").GetComponent<UIUpdateHero>();
        }
    }

    public void onSkillRefresh()
    {
	}

    /// <summary>
    /// Entry point once payment succeeds; the skill choice and the slot start happen inside the
    /// coroutine.
    /// </summary>
    public void PaymentFlush()
    {
        StartCoroutine(StartRefreshScrollSkill());
    }

    /// <summary>
    /// Chooses the result and starts the slot machine; the reveal and the stored skill follow later
    /// in Coroutinerefresh via RefreshIcon.
    /// </summary>
    public IEnumerator StartRefreshScrollSkill()
    {
			//计费成功开始执行技能滚动的动画
			Debug.Log("计费成功！！！");

			// The current icon becomes the slot's starting face before scrollSkill is overwritten
			// with the new result below.
			refreshPlane.transform.parent.gameObject.SetActive(false);
			// 实际滚轴滚动的对象 需要转变为Font的
			RefreshPanel.transform.GetChild(0).FindChild("icon1").GetComponent<UISprite>().spriteName = scrollSkill.spriteName;
	
			int role = DataController.instance.CurSelectRoleIdInUI;
			int curSelectRoleIdInLogic = role - (int)RoleTypeInUI.UIRT_SHELDON;
			
			
			// Global refresh count, raised by one in Coroutinerefresh. At a count of exactly 1,
			// the hero's own special skill is given without calling UnlockSkillLogic.
			int curTime = LTUIInterface.instance.getRefreshTime();
			typeIndex=-1;
			if (curTime == 1)
			{
				// With base B = (RoleMax+1)*2+1, typeIndex is B or B+1; subtracting B later turns
				// it back into skillIcon column 0 or 1.
				typeIndex = (UnityEngine.Random.Range(0,2)) + (UIconfig.RoleMax + 1) * 2 + 1;
				if(curSelectRoleIdInLogic == 2)
				{
					// Role 2 always gets column 1 here.
					typeIndex = 1 + (UIconfig.RoleMax + 1) * 2 + 1;
				}
				// In this branch no skill type is stored yet; Coroutinerefresh stores
				// LTUIInterface.instance.skilltype[typeIndex].
				scrollSkill.spriteName = UIconfig.skillIcon[curSelectRoleIdInLogic, typeIndex - (UIconfig.RoleMax + 1) * 2 - 1];
			}
			else
			{
				//技能解锁成功或者失败的 应用逻辑
				typeIndex = UnlockSkillLogic(curSelectRoleIdInLogic, clicktoskillIndex);
			}
	        MoveUV refreshMove = refreshPlane.GetComponent<MoveUV>();
	
			RefreshPanel.gameObject.SetActive(true);
	
			GameObject refreshing = RefreshPanel.transform.GetChild(0).gameObject;
			// Reset must follow setEnable, and the target name is the icon chosen above, where the
			// reels must stop.
			UISlotMachine.self.setEnable(true);
			UISlotMachine.self.Reset();
	
			UISlotMachine.self.setTargetName(scrollSkill.spriteName);
	
			yield return new WaitForSeconds(0.02f);
    }


    /// <summary>
    /// Runs once per refresh after the slot machine has stopped: it shows the result, flies it to
    /// the upgrade screen and stores it.
    /// </summary>
    IEnumerator Coroutinerefresh()
    {
        int role = DataController.instance.CurSelectRoleIdInUI;
        int curSelectRoleIdInLogic = role - (int)RoleTypeInUI.UIRT_SHELDON;
        int curTime = LTUIInterface.instance.getRefreshTime();
        refreshPlane.transform.parent.gameObject.SetActive(true);
        // Raises the global count read by StartRefreshScrollSkill, so its count-of-1 case can
        // occur only once per count value.
        LTUIInterface.instance.setRefreshTime(curTime + 1);

        //根据图标名确定技能所属英雄和技能序号
        Icon_heroid = -1;
        // A leading "1" to "3" gives row 0 to 2. Any other first character, such as in the
        // "skillall" icons, falls back to the current role.
        for (int i = 0; i < 3; i++)
        {
            if (scrollSkill.spriteName.StartsWith((i + 1).ToString()))
            {
                Icon_heroid = i;
                break;
            }
        }
        if (Icon_heroid == -1)
            Icon_heroid = curSelectRoleIdInLogic;
        bool isFirstSkill = scrollSkill.spriteName.EndsWith("1");
        bool isCommonSkill = scrollSkill.spriteName.Contains("all");
        // Worked cases: "2heroskill2" gives Icon_heroid 1 and skillId 1; "skillall1" gives skillId
        // 2; "skillall2" gives 3.
        skillId = isFirstSkill ? (isCommonSkill ? 2 : 0) : (isCommonSkill ? 3 : 1);
        FlushAll();
        // Hides the tip when the result is the current hero's own skill; FlushAll just turned it
        // on.
        if (!isCommonSkill && Icon_heroid == curSelectRoleIdInLogic)
            skilldescTips.gameObject.SetActive(false);

        yield return new WaitForSeconds(1.0f);

		//技能解锁成功的界面效果
        GameObject skillSlotObj = GameObject.Instantiate(scrollSkill.gameObject) as GameObject;
		// The clone shares the icon's parent, so local coordinates match the original's.
		skillSlotObj.transform.parent = scrollSkill.transform.parent;
		skillSlotObj.gameObject.layer = LayerMask.NameToLayer("UI2");
		skillSlotObj.transform.localScale = Vector3.one;
		skillSlotObj.transform.localPosition = scrollSkill.transform.localPosition;
		skillSlotObj.transform.localRotation = Quaternion.identity;

        translateSkillToHeroUpdate = true;
        Vector3 localPositionTemp = skillSlotObj.transform.localPosition;
        // Setting the world position and reading it back turns the button's world position into
        // local space. The clone is then put back and tweened there over 0.4 s.
        skillSlotObj.transform.position = clicktoskillIndex == 0 ? skill1Position1 : skill1Position2;
        Vector3 originPositon = skillSlotObj.transform.localPosition;
        skillSlotObj.transform.localPosition = localPositionTemp;
        TweenPosition.Begin(skillSlotObj, 0.4f, originPositon);
        yield return new WaitForSeconds(0.41f);
        Vector3 originScale = skillSlotObj.transform.localScale;
        // Scales up 1.2x for 0.3 s, commits the skill while enlarged, then shrinks back before it
        // is destroyed.
        TweenScale.Begin(skillSlotObj, 0.3f, originScale * 1.2f);
        yield return new WaitForSeconds(0.3f);

       
        bool tempBool = !scrollSkill.GetComponent<UISprite>().spriteName.Contains("all");
        int tempValue = clicktoskillIndex == 0 ? (tempBool == true ? 0 : 2) : (tempBool == true ? 1 : 3);

        //技能星级改变 
		LTUIInterface.instance.SetHeroSkillLevel(curSelectRoleIdInLogic, 0, clicktoskillIndex);
        // typeIndex must be a valid index into LTUIInterface.instance.skilltype;
        // StartRefreshScrollSkill set it for this refresh.
        LTUIInterface.instance.SetHeroSkillType(curSelectRoleIdInLogic, LTUIInterface.instance.skilltype[typeIndex], clicktoskillIndex);
        UIGameDieOver.RefreshItemState();
        UIUpdateHero.instance.FlushAll();
        TweenScale.Begin(skillSlotObj, 0.3f, originScale);
        yield return new WaitForSeconds(0.3f);
        // Clearing isrefresh and onlyOne only after the clone is gone lets the next refresh start
        // a new reveal.
        GameObject.Destroy(skillSlotObj);
        isrefresh = false;


		onlyOne = false;
	}

    /// <summary>
    /// Starts the reveal only when the slot machine has stopped, a refresh is running and no reveal
    /// has started yet.
    /// </summary>
    private void RefreshIcon()
    {
        if (UISlotMachine.self != null && !UISlotMachine.self.Enabel && isrefresh && !onlyOne)
        {
            onlyOne = true;
            StartCoroutine(Coroutinerefresh());
        }
    }

    /// <summary>
    /// Raises the slot's refresh count and stores the new skill type at once. It returns the
    /// typeIndex that Coroutinerefresh later writes again.
    /// </summary>
    private int UnlockSkillLogic(int role, int clicktoskillIndex)
    {
        int curTime = 0;
        int randSkillInt = 1;
        int typeIndex = -1;//当前的随机技能名

        // The threshold is Random.Range(3, 6), i.e. 3 to 5, when the mission value is positive,
        // otherwise Random.Range(2, 5), i.e. 2 to 4.
        if (LTUIInterface.instance.getCurrentMissionTypeValue(role, missionType.Mission_GetOwnSkillNum) > 0)
        {
            //上古的情报局锁画特殊技能后，英雄能够解锁技能次数调低为原值的70%，也就是每多解锁一次技能的概率调为10-15%*70%=7-10.5%
            //详见需求文档：英雄级别改动
            randSkillInt = UnityEngine.Random.Range(3, 6);
            curTime = LTUIInterface.instance.getHeroRefreshTime(role, clicktoskillIndex); 
            LTUIInterface.instance.setHeroRefreshTime(role, clicktoskillIndex, curTime + 1);
        }
        else
        {
            // curTime holds the count from before the increment. With curTime 2 and a threshold of
            // 3, 2+1 >= 3, so a special skill is unlocked.
            randSkillInt = UnityEngine.Random.Range(2, 5);
            curTime = LTUIInterface.instance.getHeroRefreshTime(role, clicktoskillIndex); 
            LTUIInterface.instance.setHeroRefreshTime(role, clicktoskillIndex, curTime + 1);
        }

        //解锁新技能  
        if (curTime + 1 >= randSkillInt) //if可以解锁新技能
        {
            //不存在特殊技能
            if (!LTUIInterface.instance.getHeroSkillType(role, 0).Equals(UISkillType.Specific_1) && !LTUIInterface.instance.getHeroSkillType(role, 0).Equals(UISkillType.Specific_2) && !LTUIInterface.instance.getHeroSkillType(role, 1).Equals(UISkillType.Specific_2) && !LTUIInterface.instance.getHeroSkillType(role, 1).Equals(UISkillType.Specific_1))
            {
                //随机出旋风斩或者疾风步
                int specific_type = UnityEngine.Random.Range(0, 2);

                // With no special skill in either slot, the clicked slot gets column 0 or 1 at
                // random, and typeIndex is B plus that column.
                scrollSkill.spriteName = UIconfig.skillIcon[role, specific_type];
                LTUIInterface.instance.SetHeroSkillLevel(role, 0, clicktoskillIndex); //解锁新技能后，原有梨型的技能的等级为重新解锁0级
                typeIndex = specific_type + (UIconfig.RoleMax + 1) * 2 + 1;
                LTUIInterface.instance.SetHeroSkillType(
                    role,
                    specific_type == 0 ? UISkillType.Specific_1 : UISkillType.Specific_2, clicktoskillIndex);                
            }

            //只有左侧存在特殊技能
            else if ((LTUIInterface.instance.getHeroSkillType(role, 0).Equals(UISkillType.Specific_1) || LTUIInterface.instance.getHeroSkillType(role, 0).Equals(UISkillType.Specific_2))
                && !LTUIInterface.instance.getHeroSkillType(role, 1).Equals(UISkillType.Specific_1) && !LTUIInterface.instance.getHeroSkillType(role, 1).Equals(UISkillType.Specific_2))
            {
                //设置当前技能为0级
                LTUIInterface.instance.SetHeroSkillLevel(role, 0 , 1);


                //右侧设为另一个特殊技能
                UISkillType specific_type = LTUIInterface.instance.getHeroSkillType(role, 0);
                // Only the left slot holds a special: the right slot (index 1, whatever was
                // clicked) gets the other special and level 0.
                if (specific_type == UISkillType.Specific_2)
                {
                    specific_type = UISkillType.Specific_1;
                    typeIndex = (UIconfig.RoleMax + 1) * 2 + 1;
                    scrollSkill.spriteName = UIconfig.skillIcon[role, 0];
                }
                else
                {
                    specific_type = UISkillType.Specific_2;
                    typeIndex = (UIconfig.RoleMax + 1) * 2 + 2;
                    scrollSkill.spriteName = UIconfig.skillIcon[role, 1];
                }
                LTUIInterface.instance.SetHeroSkillType(role, specific_type, 1);               
            }

            //只有右侧存在特殊技能
            else if (!LTUIInterface.instance.getHeroSkillType(role, 0).Equals(UISkillType.Specific_1) && !LTUIInterface.instance.getHeroSkillType(role, 0).Equals(UISkillType.Specific_2)
                    && (LTUIInterface.instance.getHeroSkillType(role, 1).Equals(UISkillType.Specific_1) || LTUIInterface.instance.getHeroSkillType(role, 1).Equals(UISkillType.Specific_2)))
            {
                //设置当前技能为0级
                LTUIInterface.instance.SetHeroSkillLevel(role, 0, 0);

                //左侧设为另一个特殊技能
                UISkillType specific_type = LTUIInterface.instance.getHeroSkillType(role, 1);
                // Mirror case: the right slot holds a special, so the left slot (index 0) gets the
                // other special.
                if (specific_type == UISkillType.Specific_2)
                {
                    specific_type = UISkillType.Specific_1;
                    typeIndex = (UIconfig.RoleMax + 1) * 2 + 1;
                    scrollSkill.spriteName = UIconfig.skillIcon[role, 0];
                }
                else
                {
                    specific_type = UISkillType.Specific_2;
                    typeIndex = (UIconfig.RoleMax + 1) * 2 + 2;
                    scrollSkill.spriteName = UIconfig.skillIcon[role, 1];
                }
                LTUIInterface.instance.SetHeroSkillType(role, specific_type, 0);                
            }
        }
        else //如果不可以解锁新技能
        {
            // Maps consecutive keys 0..randN-1 to surviving indices of skilltype, so one
            // Random.Range draw picks uniformly among them.
            Dictionary<int, int> randList = new Dictionary<int, int>();//能解锁的技能集合
            int randN = 0;
            int curSelectRoleIdInLogic = DataController.instance.CurSelectRoleIdInUI;
            int role1 = role;
            // Icon of the slot opposite clicktoskillIndex, looked up for role1, so the reroll
            // cannot duplicate it.
            string oSkillName = clicktoskillIndex == 0 ? getSkillIconNameByType(LTUIInterface.instance.getHeroSkillType(role1, 1)) : getSkillIconNameByType(LTUIInterface.instance.getHeroSkillType(role1, 0)); ;

            for (int i = 1; i < skilltype.Length; i++)
            {
				bool guildRandIgnore1 = false;
				bool guildRandIgnore2 = false;

                // The hero's own two icons are never offered here.
                if (skilltype[i].Equals(UIconfig.skillIcon[role, 0]) || skilltype[i].Equals(UIconfig.skillIcon[role, 1]))
                    continue;

                // skillIcon[0,2] is dropped when the left slot holds any non-default type, and
                // skillIcon[0,3] when the right slot does.
                if (LTUIInterface.instance.getHeroSkillType(role, 0) != default(UISkillType) && skilltype[i].Equals(UIconfig.skillIcon[0, 2])) //左侧已有技能时不能解锁闪电风暴
                {
					continue;
                }
                if (LTUIInterface.instance.getHeroSkillType(role, 1) != default(UISkillType) && skilltype[i].Equals(UIconfig.skillIcon[0, 3])) //右侧已有技能时不能解锁火焰风暴
                {
                    continue;
                }
                // skillIcon[0,0], [2,0] and [3,0] stay only for roles 0, 2 and 3; skillIcon[3,1]
                // is always dropped.
                if (((role != 0) && skilltype[i] == UIconfig.skillIcon[0, 0]))
                {
                    guildRandIgnore1 = true;                   
                }
                if (((role != 2) && skilltype[i] == UIconfig.skillIcon[2,0]))
                {
                    guildRandIgnore1 = true;
                }
                if (((role != 3) && skilltype[i] == UIconfig.skillIcon[3, 0]))
                {
                    guildRandIgnore1 = true;
                }
                if ((skilltype[i] == UIconfig.skillIcon[3, 1]))
                {
                    guildRandIgnore2 = true;
                }
                if (oSkillName.Equals(skilltype[i]))
                {
                    continue;
                }

				if(guildRandIgnore1 || guildRandIgnore2)
					continue;


				// Keys stay dense because randN only grows for accepted entries.
				randList.Add(randN, i);
                randN++;
            }

			
			// Random.Range with ints excludes the upper bound, so randIndex falls in 0..randN-1.
			// If every entry is filtered out, randN is 0 and the lookup throws
			// KeyNotFoundException.
			int randIndex = UnityEngine.Random.Range(0, randN);
            int curIndex = randList[randIndex];
            scrollSkill.spriteName = skilltype[curIndex];
            LTUIInterface.instance.SetHeroSkillLevel(role, 0, clicktoskillIndex);
            // Matches the "(role+1)heroskill1/2" pattern; only those results get B or B+1, and
            // other results keep their array index.
            bool tempBool1 = scrollSkill.spriteName.Equals((role + 1).ToString() + "heroskill1"); //旋风斩
            bool tempBool2 = scrollSkill.spriteName.Equals((role + 1).ToString() + "heroskill2");//疾风步
            
            if (tempBool1 || tempBool2)
            {
                if (tempBool1)
                {
                    typeIndex = (UIconfig.RoleMax + 1) * 2 + 1; //旋风斩技能
                }
                else
                {
                    typeIndex = (UIconfig.RoleMax + 1) * 2 + 2;//疾风步技能
                }
            }
            else
            {
                typeIndex = curIndex;
            }
                // The stored type uses curIndex, not typeIndex, even when typeIndex was remapped
                // above.
                LTUIInterface.instance.SetHeroSkillType(role, LTUIInterface.instance.skilltype[curIndex], clicktoskillIndex);
        
        }
        return typeIndex;
    }
    //当前英雄拥有的被动技能集合
    public string[,] GetCurRolesSkilHave()
    {
        // Grid of role by slot, filled with icon names from each role's two stored skill types.
        string[,] curSkillHaveNames = new string[UIconfig.RoleMax, 2];
        for (int i = 0; i < UIconfig.RoleMax; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                UISkillType type = LTUIInterface.instance.getHeroSkillType(i, j);
                curSkillHaveNames[i, j] = this.getSkillIconNameByType(type);
            }
        }
        return curSkillHaveNames;
    }
    /// <summary>
    /// Returns "" for any type not listed, including the default value.
    /// </summary>
    private string getSkillIconNameByType(UISkillType type)
    {
        string skillName = "";
        switch (type)
        {
            // Both special types resolve against the currently selected role, not the role asked
            // for, at column (int)type - 1.
            case UISkillType.Specific_1:
            case UISkillType.Specific_2:
                int curSelectRoleIdInUI = DataController.instance.CurSelectRoleIdInUI;
                int curSelectRoleIdInLogic = curSelectRoleIdInUI - (int)RoleTypeInUI.UIRT_SHELDON;
                skillName = UIconfig.skillIcon[curSelectRoleIdInLogic, (int)(type) - 1];
                break;
            // Row 0, column offset by 2 from Lightning_Storm, so the two storms sit after
            // Whirl_Wind's columns in row 0.
            case UISkillType.Lightning_Storm: //闪电风暴
            case UISkillType.Fire_Storm: //火焰风暴
                skillName = UIconfig.skillIcon[0, (int)(type) - (int)UISkillType.Lightning_Storm + 2];
                break;
            // Each pair takes column 0 or 1 as its offset from the first member of the pair, in
            // rows 0 to 3 by hero.
            case UISkillType.Whirl_Wind: //旋风斩
            case UISkillType.Shadow_Step: //幻影步
                skillName = UIconfig.skillIcon[0, (int)(type) - (int)UISkillType.Whirl_Wind];
                break;
            case UISkillType.Frost_Nova: //冰霜新星
            case UISkillType.Magic_Shield: //魔法护盾
                skillName = UIconfig.skillIcon[1, (int)(type) - (int)UISkillType.Frost_Nova];
                break;
            case UISkillType.Snow_Ball: //雪球
            case UISkillType.Nature_help: //自然之助
                skillName = UIconfig.skillIcon[2, (int)(type) - (int)UISkillType.Snow_Ball];
                break;
            case UISkillType.Evil_change: //恶魔变形
            case UISkillType.Evil_skill: //一击必杀
                skillName = UIconfig.skillIcon[3, (int)(type) - (int)UISkillType.Evil_change];
                break;
        }
        return skillName;
    }
}
