/*
 * Shows one skill of the selected hero on an upgrade panel and sends the purchase requests for it.
 * The panel's tween calls onFinishTweenPosition, which sets TweenPositionOver; that flag gates the
 * upgrade buttons, the Escape key and closing. Closing plays the tween in reverse and sets
 * closeCurrentPanel, so the next tween finish hides this panel and shows UpdatePropertyPanel
 * instead. Every lookup uses skillUpdateIndex and a hero index equal to CurSelectRoleIdInUI minus
 * 100.
 */
using UnityEngine;

public class UISkillUpdateProperty : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static UISkillUpdateProperty instance;

	[HideInInspector]
	public bool TweenPositionOver = false;

	//英雄技能成长
	public UISprite ClicktoTop;
	public UISprite ClicktoAddone;
	public UILabel updatecostDiamond;
	public UILabel topcostDiamond;
	public UILabel[] propertylevel;
	
	public GameObject propertySkill_pro;
	public UILabel[] propertySkill_value;
	public UILabel[] propertySkillCost;
	
	public TweenPosition tp;
	
	public GameObject leftplane;
	public UISprite LeftWheel1;
	public UISprite LeftWheel2;
	public GameObject rightplane;
	public UISprite RightWheel1;
	public UISprite RightWheel2;
	
	public UILabel driftWords;
	
	/// <summary>
	/// Skill slot of the selected hero. It starts at -1, and this class never changes it. It is
	/// passed to every level lookup and added to the skill data id.
	/// </summary>
	public int skillUpdateIndex = -1;
	
	/// <summary>
	/// Set when a close begins and cleared by onFinishTweenPosition once the reverse tween ends.
	/// </summary>
	public bool closeCurrentPanel = false;

	// Use this for initialization
	void Start () 
	{
		TweenPositionOver = false;
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Escape closes the panel only while the UI state is EHeroSkill and the slide-in has
		// finished.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(LTUIInterface.instance.getState() == (int)UIState.EHeroSkill) {
				if(TweenPositionOver) {
					onBackToUpdatePropertyPanel(null);
				}
			}
		}
	}

	public void FlushAll () 
	{
		int curSelectHero = DataController.instance.CurSelectRoleIdInUI;
		// Role ids are offset by 100: role 102 gives hero index 2.
		int heroSkillIndex = curSelectHero - 100;
		int skillLevel = LTUIInterface.instance.getHeroSkillLevel(heroSkillIndex, skillUpdateIndex);
		
		// Level 2 is treated as the maximum, so levels run 0 to 2 and are shown as 1 to 3.
		if (skillLevel >= 2) {
			ClicktoTop.spriteName = "button_unclick";
			ClicktoAddone.spriteName = "toplevel";
		}
		else {
			ClicktoTop.spriteName = "button_back";
			ClicktoAddone.spriteName = "upgrade";
		}
		
		updateSkillAllProperty(LTUIInterface.instance.getHeroSkillLevel(heroSkillIndex, skillUpdateIndex), 
		                       LTUIInterface.instance.getHeroNextSkillLevel(heroSkillIndex, skillUpdateIndex));
	}
	
	public void onBackToUpdatePropertyPanel(GameObject obj)
	{
		MusicManager.self.PlayDialogOut_In();
		
		// The sound plays even when the close is ignored. The return stops a close before the
		// slide-in ends and a second close while one is running.
		if (!TweenPositionOver || closeCurrentPanel)
			return;
		closeCurrentPanel = true;
		TweenPositionOver = false;
		
		tp.PlayReverse();
		
		LeftWheel1.GetComponent<RotateObj>().upTime = 0f;
		LeftWheel2.GetComponent<RotateObj>().upTime = 0f;
		RightWheel1.GetComponent<RotateObj>().upTime = 0f;
		RightWheel2.GetComponent<RotateObj>().upTime = 0f;
		
		leftplane.GetComponent<MoveUV>().upTime = 0f;
		rightplane.GetComponent<MoveUV>().upTime = 0f;
	}
	
	public void onFinishTweenPosition() 
	{
		TweenPositionOver = true;
		
		// This callback runs after both the slide-in and the reverse tween. closeCurrentPanel
		// tells them apart.
		if (closeCurrentPanel) {
			closeCurrentPanel = false;
			
			UIManager.instance.HidePanel("SkillUpdatePanel", false);
			UtilsDfriftingWord.self.RemoveAllWords();
			UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
			LTUIInterface.instance.setState((int)UIState.EHeroAttribute);
			LTUIInterface.instance.setState((int)UIState.EHeroAttribute);
			
			UIUpdateHero uiUpdate = UIManager.instance.GetPanel("UpdatePropertyPanel")
				.GetComponent<UIUpdateHero>();
			
			uiUpdate.Roleguangxiao.gameObject.SetActive(false);
		}
	}
	
	public void updateSkillToNext()
	{
		MusicManager.self.playButtonClick();
		
		if (!TweenPositionOver)
			return;
		int curSelectRole = DataController.instance.CurSelectRoleIdInUI;
		int curSelectRoleIdx = curSelectRole - 100;
		int curSkillLevel = LTUIInterface.instance.getHeroSkillLevel(curSelectRoleIdx, skillUpdateIndex);
		
		if (curSkillLevel >= 2) {
			Debug.Log("已经满级咯~~~~");
			return;
		}
		
		// Passes 1 here and 2 from updateSkillToTop. Both run only after the slide-in and below
		// level 2.
		LTUIInterface.instance.PayBuyHeroSkillUpdate(1, curSelectRoleIdx);
	}
	
	public void updateSkillToTop()
	{
		MusicManager.self.playButtonClick();
		
		if (!TweenPositionOver)
			return;
		int curSelectRole = DataController.instance.CurSelectRoleIdInUI;
		int curSelectRoleIdx = curSelectRole - 100;
		int curSkillLevel = LTUIInterface.instance.getHeroSkillLevel(curSelectRoleIdx, skillUpdateIndex);
		
		if (curSkillLevel >= 2) {
			Debug.Log("已经满级咯~~~~");
			return;
		}
		
		LTUIInterface.instance.PayBuyHeroSkillUpdate(2, curSelectRoleIdx);
	}
	
	//技能显示
	void updateSkillAllProperty(int skillLevel, 
	                            int skillNextLevel) 
	{
		// Caps the shown level at the next level, so at the top both values are equal.
		if (skillLevel >= skillNextLevel) {
			skillLevel = skillNextLevel;
			Debug.Log("It's already the toppest!");
		}
		
		int curSelectHero = DataController.instance.CurSelectRoleIdInUI;
		int heroSkillIndex = curSelectHero - 100;
			
		int curLevel = LTUIInterface.instance.getHeroSkillLevel(heroSkillIndex, skillUpdateIndex);
		
		if (curLevel < 0)
			return;
		
		bool skillReachTop = curLevel >= 2;
		
		//等级
		propertylevel[0].text = (curLevel + 1).ToString();
		// Levels are shown one-based. At the top, both labels show the current level.
		if (skillReachTop)
			propertylevel[1].text = (curLevel + 1).ToString();
		else
			propertylevel[1].text = (skillNextLevel + 1).ToString();
		
		// Drift words are pushed with keys "0", "1" and "2". ReMoveAll clears earlier ones before
		// the first push.
		if (LTUIInterface.instance.CheckNeedDriftWords()) {
			driftWords.text = "等级+1";
			
			UtilsDfriftingWord.self.ReMoveAll();
			UtilsDfriftingWord.self.pushLabel("0", InitLiaze(driftWords));
		}
		
		//技能数值
		UISkillDataConstruct curSkillData = UIReadData.instance.getCurSkillData
			(heroSkillIndex + 1, (heroSkillIndex + 1) * 2 + skillUpdateIndex, skillLevel + 1);
		// Skill data id is (hero index + 1) * 2 + skillUpdateIndex. For example, hero index 1 and
		// slot 0 give hero 2, id 4, with the level made one-based.
		UISkillDataConstruct nextSkillData = UIReadData.instance.getCurSkillData
			(heroSkillIndex + 1, (heroSkillIndex + 1) * 2 + skillUpdateIndex, skillNextLevel + 1);
			
		UILabel[] tmpLabelArray = propertySkill_pro.transform.GetComponentsInChildren<UILabel>();
			
		// property_desc must hold at least two comma-separated parts. Part 0 is the label text and
		// part 1 is the suffix added to values.
		string[] tmpStrList = curSkillData.property_desc.Split(',');

		// Every label under propertySkill_pro gets the same first part.
		for (int i = 0; i < tmpLabelArray.Length; ++i) {
			tmpLabelArray[i].text = tmpStrList[0];
		}

		
		int curAssistance = curSkillData.property_value_exclusive;
		int nextAssistance = nextSkillData.property_value_exclusive;
			
		propertySkill_value[0].text = curAssistance + tmpStrList[1];
		propertySkill_value[1].text = curAssistance + tmpStrList[1];
		// Shows the gain to the next level. For example, values 10 and 15 give "+5" followed by
		// the suffix. At the top it is blank.
		if (!skillReachTop)
			propertySkill_value[2].text = "+" + (nextAssistance - curAssistance) + tmpStrList[1];
		else
			propertySkill_value[2].text = "";
		
		if (LTUIInterface.instance.CheckNeedDriftWords()) {
			driftWords.text = tmpStrList[0] + curAssistance;
			
			UtilsDfriftingWord.self.pushLabel("1", InitLiaze(driftWords));
		}
		
		//技能消耗
		int curSkillCost = curSkillData.SkillCost;
		int nextSkillCost = nextSkillData.SkillCost;
		
		propertySkillCost[0].text = curSkillCost.ToString();
		propertySkillCost[1].text = curSkillCost.ToString();
		if (!skillReachTop)
			propertySkillCost[2].text = (nextSkillCost - curSkillCost).ToString();
		else
			propertySkillCost[2].text = "";
		
		if (LTUIInterface.instance.CheckNeedDriftWords()) {
			driftWords.text = "技能消耗：" + curSkillCost + "%";
			
			UtilsDfriftingWord.self.pushLabel("2", InitLiaze(driftWords));
		}
		
		// The one-step price is indexed by hero and current level. The to-top price is indexed by
		// hero only.
		int toppestSkillLevel = UIconfig.heroupdateNeedRMB[heroSkillIndex, curLevel];
		int topSkillLevel = UIconfig.heroToTopNeedRMB[heroSkillIndex];
		
		updatecostDiamond.text = toppestSkillLevel.ToString();
		topcostDiamond.text = topSkillLevel.ToString();
	}

	
	/// <summary>
	/// Clones the template label under the same parent with the same local transform. The clone
	/// keeps whatever text was set on the template just before the call.
	/// </summary>
	UILabel InitLiaze(UILabel reGinalobj)
	{
		UILabel curLabel = Instantiate(reGinalobj) as UILabel;
		curLabel.transform.parent = reGinalobj.transform.parent;
		curLabel.transform.localScale = reGinalobj.transform.localScale;
		curLabel.transform.localPosition = reGinalobj.transform.localPosition;
		curLabel.transform.localRotation = reGinalobj.transform.localRotation;
		return curLabel;
	}
}
