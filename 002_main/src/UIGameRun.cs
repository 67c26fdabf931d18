/*
 * Drives the in-run HUD: each frame Update pulls the kill count, tool-slot states, the hurt flag
 * and the game-over flag from LTUIInterface.instance and shows them in labels, the HP and MP
 * sliders, the skill buttons and four tool buttons. Each tool slot runs a state cycle stored in
 * LTUIInterface: 0 requests a slide-out, 1 is sliding out, 2 is pulsing, 3 is sliding back and −1
 * is parked. CheckToolsBtn, the tween callbacks ToolsComeOutOver and ToolsGetOutOver, and the
 * ToolsComeScaleOver coroutine advance that cycle in turn. MP is a local 0–100 counter, and the
 * skill buttons act only when it is full. Tool and skill clicks spend through LTUIInterface, and
 * FlushAll then redraws the HUD.
 */
using UnityEngine;
using System.Collections;

public class UIGameRun : MonoBehaviour {
	
	public UISprite herohead;
	public UILabel KillEnemyNum;
	/// <summary>
	/// MpValue is changed only through addMp, which keeps it within 0..100. It is drawn as
	/// MpValue/100 on the MP slider with the label "N/100", and onClickItemTool1/2 act only when it
	/// is 100.
	/// </summary>
	int MpValue = 0;

	public GameObject[] skillbtn;
	[HideInInspector]
	public int heroId = 0;
	
	/// <summary>
	/// Durations in seconds: comeoutTime for the slide out, scaleTime for how long a button pulses
	/// before it slides back, and getoutTime for the slide back.
	/// </summary>
	public float comeoutTime = 0.15f;
	public float scaleTime = 5f;
	public float getoutTime = 0.15f;

	/// <summary>
	/// ToolsBtn and ToolsBtn_bgs are parallel arrays, so slot i uses both. CheckToolsBtn,
	/// ToolsComeOutOver and FlushAll read exactly four slots.
	/// </summary>
	public GameObject[] ToolsBtn;
	public GameObject[] ToolsBtn_bgs;

	/// <summary>
	/// Assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static UIGameRun instance;

	public UISlider HP;
	public UISlider MP;

	void Start () {
		instance = this;
		// 关闭加载界面
		UIManager.instance.HidePanel("GameRunPanel", false);
		Debug.Log("Gamerun");
	}
	
	/// <summary>
	/// Calls SetActive only when the requested state differs from the current one.
	/// </summary>
	void SetActive( GameObject obj,bool activeself) {
		if(obj.activeSelf != activeself) {
			obj.SetActive( activeself);
		}
	}
	
	/// <summary>
	/// Icon names for the skill buttons. The first five reorder row 0 of UIconfig.skillIcon
	/// (4,2,3,0,1), and the rest are two entries each from rows 1 to 3. skillBgSet indexes this
	/// either by the position of the matched skill or by a per-role offset.
	/// </summary>
	private string[] skilltype = new string[]{UIconfig.skillIcon[0,4],UIconfig.skillIcon[0,2],UIconfig.skillIcon[0,3],UIconfig.skillIcon[0,0],UIconfig.skillIcon[0,1],
		UIconfig.skillIcon[1,0],UIconfig.skillIcon[1,1],	UIconfig.skillIcon[2,0],UIconfig.skillIcon[2,1],	UIconfig.skillIcon[3,0],UIconfig.skillIcon[3,1]};

	void Update () {
		// Compares the text first, so the label is written only when the kill count changes.
		if(!KillEnemyNum.text.Equals(LTUIInterface.instance.getKillNumber().ToString()) ) {
			KillEnemyNum.text = LTUIInterface.instance.getKillNumber().ToString();
		}
	
		CheckToolsBtn();
		
		CheckHPUpdate();
		
		CheckSkillReserve();
		
		CheckGameOver();
		
		// Escape opens the pause panel only while the state is 3.
		if( Input.GetKeyDown(KeyCode.Escape) ) {
			if(LTUIInterface.instance.getState() == 3) onpause();
		}
	}

	/// <summary>
	/// Mirrors the last SetToolsVisible call.
	/// </summary>
	public bool isToolsShow = false;

	/// <summary>
	/// Checks the pause flag and then sets it, so later frames skip this setup while the game stays
	/// paused. It shows the die-over panel at depth 100 and sets state 17, which also stops the
	/// skill pulse in CheckSkillReserve. It then replays the continue button's scale tween and
	/// slides the panel to the origin in 0.3 s.
	/// </summary>
	void CheckGameOver() {
		if(LTUIInterface.instance.isGameOver() ) {
			if(!LTUIInterface.instance.getGamePauseState() ) {
				LTUIInterface.instance.setGameRunPause(true);
				UIManager.instance.ShowPanel("GameDieOverPanel",100);
				LTUIInterface.instance.setState(17);

				UIGameDieOver gdo = UIManager.instance.GetPanel("GameDieOverPanel").GetComponent<UIGameDieOver>();
				TweenScale ts = UIManager.instance.GetPanel("GameDieOverPanel").transform.FindChild("all/btns/continue").GetComponent<TweenScale>();
				ts.ResetToBeginning();
				ts.Play();
				TweenPosition.Begin(gdo.tp.gameObject,0.3f,new Vector3(0,0,0));
				gdo.FlushAll();
			}
		}
	}
	
	/// <summary>
	/// Runs only when isRoleHurt reports a hit. HP.value is current over max: 30 of 120 gives 0.25
	/// and the label "30/120". The fill Sprite child is hidden at 0 or below, so an empty bar shows
	/// nothing.
	/// </summary>
	void CheckHPUpdate() {

		if(LTUIInterface.instance.isRoleHurt() ) { //hp update
			int level = LTUIInterface.instance.getHeroLevel(heroId);
			int hpMax = LTUIInterface.instance.getCurrentRoleMaxHp(heroId,level);
			int hpcur = LTUIInterface.instance.getInterface().CurHp();
			HP.value = hpcur*1.0f/hpMax;
			HP.transform.FindChild("Label").GetComponent<UILabel>().text = hpcur.ToString()+"/"+ hpMax.ToString();
			
			if(HP.value <= 0) HP.transform.FindChild("Sprite").gameObject.SetActive(false);
			else HP.transform.FindChild("Sprite").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Adds the delta and clamps the result to 0..100: 95 + 10 gives 100, and 3 − 10 gives 0. It
	/// does not redraw; FlushAll or CheckMPUpdate show the new value.
	/// </summary>
	public void addMp(int valueeDelta) {
		MpValue += valueeDelta; 
		if(MpValue > 100) MpValue = 100;
		else if(MpValue <0) MpValue = 0;
	}
	
	/// <summary>
	/// Redraws MP with the same rules as FlushAll, but only while getIsSkillAddTime is true. It
	/// then calls UIGameTools.self.setSkillRefreshTime(true).
	/// </summary>
	public void CheckMPUpdate() { //mp update
		if(LTUIInterface.instance.getIsSkillAddTime() ) {
			MP.value = MpValue*1.0f/100;
			
			if(MP.value <= 0) MP.transform.FindChild("Sprite").gameObject.SetActive(false);
			else MP.transform.FindChild("Sprite").gameObject.SetActive(true);
			
			MP.transform.FindChild("Label").GetComponent<UILabel>().text = MpValue.ToString()+"/100";
			UIGameTools.self.setSkillRefreshTime(true);
		}
	}
	
	/// <summary>
	/// When MP is full (value ≥ 1) and the state is neither 17 nor 2, it starts the TweenScale of
	/// each active skill button. Enabling only a disabled tween keeps it from restarting every
	/// frame. Otherwise it stops the tween and resets the button to scale one, so it doesn't freeze
	/// mid-pulse.
	/// </summary>
	void CheckSkillReserve() {
		int state = LTUIInterface.instance.getState();
		if(MP.value>=1 && state != 17 && state != 2) {
			for(int i =0; i<skillbtn.Length;i++) {
				TweenScale ts = skillbtn[i].GetComponent<TweenScale>();
				if(skillbtn[i].activeSelf==true) {
					if(ts.enabled==false) { ts.enabled = true; ts.Play();}
				}
			}  
		}else {
			for(int i =0; i<skillbtn.Length;i++) {
				TweenScale ts = skillbtn[i].GetComponent<TweenScale>();
				if(skillbtn[i].activeSelf==true) {
					ts.enabled = false;
					skillbtn[i].transform.localScale = Vector3.one;
				}
			}
		}
	}
	
	/// <summary>
	/// Advances at most one slot per frame. The first slot in state 0 slides its button to x 90 and
	/// its background to x −60, at y −240 − 115·i (slot 0 at −240, slot 3 at −585). It registers
	/// ToolsComeOutOver as the finish callback and moves the slot to state 1 before returning.
	/// </summary>
	void CheckToolsBtn() {
		for(int i =0; i<4; i++) {
			int curState = LTUIInterface.instance.getToolsIndex(i);
			if(curState==0) {
				TweenPosition tp =  TweenPosition.Begin(ToolsBtn[i],comeoutTime,new Vector3(90f,-240f+ -115*i,0));
				TweenPosition.Begin(ToolsBtn_bgs[i],comeoutTime,new Vector3(-60f,-240f+ -115*i,0));
				tp.eventReceiver = this.gameObject;
				tp.callWhenFinished = "ToolsComeOutOver";
				// getToolsIndex addresses a slot by its index, but setToolsIndex takes currency
				// type 4+i.
				LTUIInterface.instance.setToolsIndex( (UICurrencyType)((int)4+i),1);
				return;
				
			}else if(curState==-1 ) {
				// A parked slot (−1) whose button is off x 0 is sent back at once.
				if((i==3 && ToolsBtn[i].transform.localPosition.x != 0f) ||
				   (i!=3 && ToolsBtn[i].transform.localPosition.x != 0f)) {
					// StartCoroutine runs the coroutine up to its first yield immediately, so
					// WaitForSeconds is built while scaleTime is 0. The next line then sets
					// scaleTime to 5.
					scaleTime = 0;
					StartCoroutine(ToolsComeScaleOver(i));
					scaleTime = 5;
				}
			}
		}
	}

	/// <summary>
	/// Tween callback. It picks the first slot in state 1 whose button has reached x 90, starts a
	/// 1.2× ping-pong pulse, moves the slot to state 2 and starts the countdown to sliding back.
	/// </summary>
	public void ToolsComeOutOver() {
		for(int i=0; i<4; i++) {
			int curState = LTUIInterface.instance.getToolsIndex(i);
			if(curState==1) {
				if( ToolsBtn[i].transform.localPosition.x == 90)	{
					
					TweenScale ts = TweenScale.Begin(ToolsBtn[i],0.5f,Vector3.one*1.2f);
					ts.style = UITweener.Style.PingPong;
					LTUIInterface.instance.setToolsIndex( (UICurrencyType)((int)4 +i) ,2);
					StartCoroutine( ToolsComeScaleOver(i) );
					return ;
				}
			}
		}
	}
	
	/// <summary>
	/// After scaleTime seconds, a slot in state 2 or −1 shrinks to 0.8× in 0.05 s, moves to state 3
	/// and slides back on the same row: the button to x 0 and the background to x −150.
	/// ToolsGetOutOver runs when the button tween ends.
	/// </summary>
	IEnumerator ToolsComeScaleOver(int toolsIndex) {
		yield return new WaitForSeconds(scaleTime);
		
		int curState = LTUIInterface.instance.getToolsIndex(toolsIndex);
		if(curState==2 || curState==-1) {
			TweenScale ts = TweenScale.Begin(ToolsBtn[toolsIndex],0.05f,Vector3.one*0.8f);
			ts.style = UITweener.Style.Once;
			LTUIInterface.instance.setToolsIndex( (UICurrencyType)((int)4 +toolsIndex) ,3);
			float x = 0;
			TweenPosition.Begin(ToolsBtn_bgs[toolsIndex],getoutTime,new Vector3(x-150f,-240f+ -115*toolsIndex,0)) ;
			TweenPosition tp = TweenPosition.Begin(ToolsBtn[toolsIndex],getoutTime,new Vector3(x,-240f+ -115*toolsIndex,0));
			tp.eventReceiver = this.gameObject;
			tp.callWhenFinished = "ToolsGetOutOver";
		}
	}

	/// <summary>
	/// Parks the first slot in state 3 at −1, which ends its cycle until CheckToolsBtn finds it at
	/// 0 again.
	/// </summary>
	public void ToolsGetOutOver() {
		for(int i=0; i<4; i++) {
			int curState = LTUIInterface.instance.getToolsIndex(i);
			if(curState==3 ) {
				LTUIInterface.instance.setToolsIndex( (UICurrencyType)((int)4 +i) ,-1);
				return;
			}
		}
	}
	
	/// <summary>
	/// Redraws the whole HUD from current data. It updates the hero head (only when the sprite name
	/// differs), both skill buttons and each tool's owned count from currency type 4+i. It then
	/// redraws the MP and HP bars with the same rules as CheckMPUpdate and CheckHPUpdate.
	/// </summary>
	public void FlushAll() {
		// load 
		if(herohead.spriteName != UIconfig.gameRunHead[heroId]) {
			herohead.spriteName = UIconfig.gameRunHead[heroId];
		}

		skillBgSet(heroId,0);
		skillBgSet(heroId,1);

		// tool num
		for(int i=0; i<4; i++) {
			UILabel number = ToolsBtn[i].transform.FindChild("number").GetComponent<UILabel>();
			number.text = LTUIInterface.instance.GetPlayerCurrency((UICurrencyType)((int)4 +i)).ToString();
		}

		// MP Update
		MP.value = MpValue*1.0f/100;
		MP.transform.FindChild("Label").GetComponent<UILabel>().text = MpValue.ToString()+"/100";
		
		if(MP.value <= 0) MP.transform.FindChild("Sprite").gameObject.SetActive(false);
		else MP.transform.FindChild("Sprite").gameObject.SetActive(true);

		//hp update 
		int level = LTUIInterface.instance.getHeroLevel(heroId);
		int hpMax = LTUIInterface.instance.getCurrentRoleMaxHp(heroId,level);
		int hpcur = LTUIInterface.instance.getInterface().CurHp();
		HP.value = hpcur*1.0f/hpMax;
		HP.transform.FindChild("Label").GetComponent<UILabel>().text = hpcur.ToString()+"/"+ hpMax.ToString();
		
		if(HP.value <= 0) HP.transform.FindChild("Sprite").gameObject.SetActive(false);
		else HP.transform.FindChild("Sprite").gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays the dialog sound even when the game is already paused. Otherwise it pauses, shows the
	/// pause panel at depth 1000 and sets state 1. A panel that existed before ShowPanel is only
	/// reshown. A new one resets the tips index to −1 and slides in: it moves to x 750 if not at x
	/// 0, then tweens to the origin in 0.5 s.
	/// </summary>
	public void onpause() {
		MusicManager.self.PlayDialogOut_In();
		if(LTUIInterface.instance.getGamePauseState() == false) {
			LTUIInterface.instance.setGameRunPause(true);
			
			bool outScreenPanel = false;
			
			if(UIManager.instance.GetPanel("GamePausePanel") != null) // 判断不为空
				outScreenPanel = true;
			else
				outScreenPanel = false;
			
			UIManager.instance.ShowPanel("GamePausePanel",1000);
			LTUIInterface.instance.setState(1);
			
			if(outScreenPanel == true) return;// 释放Panel后，不再进行加载
			UIGamePause guip= UIManager.instance.GetPanel("GamePausePanel").GetComponent<UIGamePause>() ;
			LTUIInterface.instance.setTipsShowIndex(-1);
			
			if(guip != null) {
				TweenPosition tp = guip.tp;
				if(tp != null)  {
					if(tp.gameObject.transform.localPosition.x!=0) {
						tp.gameObject.transform.localPosition = new Vector3(750f,tp.gameObject.transform.localPosition.y,tp.gameObject.transform.localPosition.z);
					}
					TweenPosition.Begin(guip.tp.gameObject,0.5f,new Vector3(0,0,0));
				}
			}
		}else {
			Debug.Log("current game state is already pause!!!");
		}
		
	}
	
	/// <summary>
	/// Acts only when not already paused. It pauses, shows the tools shop at depth 100, sets state
	/// 18, refreshes the shop, sets its scrollbar size to 0.55 and slides it to (0,84,0) in 0.3 s.
	/// obj is not read, so the tool handlers pass null.
	/// </summary>
	public void onClickToToolsShop(GameObject obj) {
		MusicManager.self.playButtonClick();
		if(LTUIInterface.instance.getGamePauseState() == false) {
			LTUIInterface.instance.setGameRunPause(true);
			
			UIManager.instance.ShowPanel("GameRunToolsShopPanel",100);
			LTUIInterface.instance.setState(18);
			
			UIGameRunToolsShop godp = UIManager.instance.GetPanel("GameRunToolsShopPanel").GetComponent<UIGameRunToolsShop>();
			godp.FlushAll();
			godp.sliderTools.GetComponent<UIScrollBar>().barSize = 0.55f;

			if(godp.tp != null) {
				TweenPosition.Begin(godp.tp.gameObject,0.3f,new Vector3(0,84,0));
				MusicManager.self.PlayDialogOut_In();
			}
		}
	}

	/// <summary>
	/// Pattern shared by the five tool handlers. CostCurrency runs only if CheckUseItem allows use,
	/// so nothing is spent otherwise. On success it applies the effect, parks the slot at −1 and
	/// redraws. If use is allowed but the cost fails, a button away from x 0 starts a Tools_all
	/// payment and stores this item in curItemType, while a button at x 0 opens the tools shop. If
	/// use is refused, nothing happens, not even a click sound.
	/// </summary>
	public void OnClickTools_DoubleAttack(GameObject obj) {
		bool canUse = LTUIInterface.instance.getInterface().CheckUseItem(UICurrencyType.Tools3_DoubleAttack);
		if(canUse && LTUIInterface.instance.CostCurrency(UICurrencyType.Tools3_DoubleAttack,1) ) {
			//道具足够，直接扣钞票，
			MusicManager.self.playButtonClick();
			LTUIInterface.instance.OnClickTools_Double_Attack();
			LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools3_DoubleAttack, - 1);
			
			FlushAll();
		}else {
			if(canUse) {
				if(obj.transform.localPosition.x != 0) { //道具不足，打开支付，购物顺带获得道具
					MusicManager.self.playButtonClick();
					LTUIInterface.instance.setGameRunPause(true);
					LTUIInterface.instance.curItemType = UICurrencyType.Tools3_DoubleAttack;
					LTUIInterface.instance.PayAddCurrency(UICurrencyType.Tools_all,1);
				}else { //工具在占位处时打开商店
					MusicManager.self.PlayDialogOut_In();
					onClickToToolsShop(null);
				}
			}
		}
	}
	
	/// <summary>
	/// Same pattern as OnClickTools_DoubleAttack, for Tools2_WudiChange.
	/// </summary>
	public void OnClickTools_Wudi(GameObject obj) {
		bool canUse = LTUIInterface.instance.getInterface().CheckUseItem(UICurrencyType.Tools2_WudiChange);
		if(canUse && LTUIInterface.instance.CostCurrency(UICurrencyType.Tools2_WudiChange,1) ) {
			//道具足够，直接扣钞票，
			MusicManager.self.playButtonClick();
			LTUIInterface.instance.OnClickTools_Wudi();
			LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools2_WudiChange, - 1);
			FlushAll();
		}else {
			if(canUse) {
				if(obj.transform.localPosition.x != 0) { //道具不足，打开支付，购物顺带获得道具
					MusicManager.self.playButtonClick();
					LTUIInterface.instance.setGameRunPause(true);
					LTUIInterface.instance.curItemType = UICurrencyType.Tools2_WudiChange;
					LTUIInterface.instance.PayAddCurrency(UICurrencyType.Tools_all,1);
				}else {	//工具在占位处时打开商店
					MusicManager.self.PlayDialogOut_In();
					onClickToToolsShop(null);
				}
			}
		}
	}
	
	/// <summary>
	/// Same pattern as OnClickTools_DoubleAttack, for Tools1_Protect.
	/// </summary>
	public void OnClickTools_Protect(GameObject obj) {
		bool canUse = LTUIInterface.instance.getInterface().CheckUseItem(UICurrencyType.Tools1_Protect);
		if(canUse && LTUIInterface.instance.CostCurrency(UICurrencyType.Tools1_Protect,1) ) {
			//道具足够，直接扣钞票，
			MusicManager.self.playButtonClick();
			LTUIInterface.instance.OnClickTools_Protect();
			LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools1_Protect, - 1);
			FlushAll();
		}else {
			if(canUse) {
				if(obj.transform.localPosition.x != 0) { //道具不足，打开支付，购物顺带获得道具
					MusicManager.self.playButtonClick();
					LTUIInterface.instance.setGameRunPause(true);
					LTUIInterface.instance.curItemType = UICurrencyType.Tools1_Protect;
					LTUIInterface.instance.PayAddCurrency(UICurrencyType.Tools_all,1);
				}else {	//工具在占位处时打开商店
					MusicManager.self.PlayDialogOut_In();
					onClickToToolsShop(null);
				}
			}
		}
	}

	/// <summary>
	/// Same pattern as OnClickTools_DoubleAttack, for Tools4_HpRecovery.
	/// </summary>
	public void OnClickTools_HpRecovery(GameObject obj) {
		bool canUse = LTUIInterface.instance.getInterface().CheckUseItem(UICurrencyType.Tools4_HpRecovery);
		if(canUse && LTUIInterface.instance.CostCurrency(UICurrencyType.Tools4_HpRecovery,1) ) {
			//道具足够，直接扣钞票，
			MusicManager.self.playButtonClick();
			LTUIInterface.instance.OnClickTools_HpRecovery();
			LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools4_HpRecovery, - 1);
			FlushAll();
		}else {
			if(canUse) {
				if(obj.transform.localPosition.x != 0) { //道具不足，打开支付，购物顺带获得道具
					MusicManager.self.playButtonClick();
					LTUIInterface.instance.setGameRunPause(true);
					LTUIInterface.instance.curItemType = UICurrencyType.Tools4_HpRecovery;
					LTUIInterface.instance.PayAddCurrency(UICurrencyType.Tools_all,1);
				}else {	//工具在占位处时打开商店
					MusicManager.self.PlayDialogOut_In();
					onClickToToolsShop(null);
				}
			}
		}
	}

	/// <summary>
	/// Same pattern as OnClickTools_DoubleAttack, for Tools5_YijiBisha, with RunClickLeft_YiJiBiSha
	/// as the effect.
	/// </summary>
	public void OnClickTools_YiJiBiSha(GameObject obj) {
		bool canUse = LTUIInterface.instance.getInterface().CheckUseItem(UICurrencyType.Tools5_YijiBisha);
		if(canUse && LTUIInterface.instance.CostCurrency(UICurrencyType.Tools5_YijiBisha,1) ) {
			//道具足够，直接扣钞票，
			MusicManager.self.playButtonClick();
			LTUIInterface.instance.RunClickLeft_YiJiBiSha();
			LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools5_YijiBisha, - 1);
			FlushAll();
		}else {
			if(canUse) {
				if(obj.transform.localPosition.x != 0) { //道具不足，打开支付，购物顺带获得道具
					MusicManager.self.playButtonClick();
					LTUIInterface.instance.setGameRunPause(true);
					LTUIInterface.instance.curItemType = UICurrencyType.Tools5_YijiBisha;
					LTUIInterface.instance.PayAddCurrency(UICurrencyType.Tools_all,1);
				}else {	//工具在占位处时打开商店
					MusicManager.self.PlayDialogOut_In();
					onClickToToolsShop(null);
				}
			}
		}
	}

	/// <summary>
	/// Shrinks obj's width to 0 over 0.3 s, then empties the slider and restores the width so the
	/// sprite can be reused at full size.
	/// </summary>
	IEnumerator skillFlute(UISprite obj,UISlider slide) {
		int orgiWidth = obj.width;
		TweenWidth.Begin(obj, 0.3f,0);
		yield return new WaitForSeconds(0.3f);
		slide.value = 0;
		obj.width = orgiWidth;
	}

	/// <summary>
	/// Fires skill button 0 only when MP is full. A background sprite name ending in "1" selects
	/// skill level slot 0; any other name selects slot 1. Hero-specific skills use level heroId+1
	/// and modeId 2·(heroId+1) + (type − 1), and keep the hero's skill level: heroId 1 gives level
	/// 2 and modeId 4 + (type − 1). Every other type uses a fixed level per pair (heroId+1 by
	/// default), modeId type − 3 and level index 0.
	/// </summary>
	public void onClickItemTool1() {
		MusicManager.self.playButtonClick();
		if(MpValue < 100) return;
		
		bool isUp = skillbtn[0].transform.FindChild("Background").gameObject.GetComponent<UISprite>().spriteName.EndsWith("1") ?false:true;
		int tempCount = LTUIInterface.instance.getHeroSkillLevel(heroId,isUp?1:0);
		UISkillType skilltype = LTUIInterface.instance.getHeroSkillType(heroId,0);
		
		int modeId = 0;
		int level = 0;
		
		switch(skilltype) {
		case UISkillType.Specific_1:
		case UISkillType.Specific_2:
			modeId = 2*(heroId+1) + ((int)skilltype-1);
			level = heroId+1;
			break;
		case UISkillType.Lightning_Storm:
		case UISkillType.Fire_Storm:
			level = -1;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		case UISkillType.Whirl_Wind:
		case UISkillType.Shadow_Step:
			level = 1;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		case UISkillType.Frost_Nova:
		case UISkillType.Magic_Shield:
			level = 2;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		case UISkillType.Snow_Ball:
		case UISkillType.Nature_help:
			level = 3;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		case UISkillType.Evil_change:
		case UISkillType.Evil_skill:
			level = 4;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		default:
			level = heroId+1;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		}
		
		// The third argument is one-based, so shared skills always read row 1.
		UISkillDataConstruct uisdc = UIReadData.instance.getCurSkillData(level,modeId,tempCount+1);
		
		// Specific skills take the exclusive property value; all other skills take the
		// non-exclusive one.
		int useLevel = 0;
		if(skilltype == UISkillType.Specific_1 || skilltype == UISkillType.Specific_2) {
			useLevel = uisdc.property_value_exclusive;
		}else {
			useLevel = uisdc.property_value_Unexclusive;
		}
		
		// Only if SetSkillValue accepts the skill is its cost charged, as a negative enemy-died
		// value, and skill add time switched on. MpValue itself is not changed here.
		if(LTUIInterface.instance.SetSkillValue(skilltype,useLevel)) {
			LTUIInterface.instance.setEnemyDiedAddValue(-uisdc.SkillCost);
			LTUIInterface.instance.SetSkillAddTime(true);
		}
	}
	
	/// <summary>
	/// Same as onClickItemTool1, but for skill button 1 and the hero's skill slot 1.
	/// </summary>
	public void onClickItemTool2() {
		MusicManager.self.playButtonClick();
		if(MpValue < 100) return;
		
		bool isUp = skillbtn[1].transform.FindChild("Background").gameObject.GetComponent<UISprite>().spriteName.EndsWith("1") ?false:true;
		int tempCount = LTUIInterface.instance.getHeroSkillLevel(heroId,isUp?1:0);
		UISkillType skilltype = LTUIInterface.instance.getHeroSkillType(heroId,1);
		
		int modeId = 0;
		int level = 0;
		
		switch(skilltype) {
		case UISkillType.Specific_1:
		case UISkillType.Specific_2:
			modeId = 2*(heroId+1) + ((int)skilltype-1);
			level = heroId+1;
			break;
		case UISkillType.Lightning_Storm:
		case UISkillType.Fire_Storm:
			level = -1;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		case UISkillType.Whirl_Wind:
		case UISkillType.Shadow_Step:
			level = 1;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		case UISkillType.Frost_Nova:
		case UISkillType.Magic_Shield:
			level = 2;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		case UISkillType.Snow_Ball:
		case UISkillType.Nature_help:
			level = 3;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		case UISkillType.Evil_change:
		case UISkillType.Evil_skill:
			level = 4;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		default:
			level = heroId+1;
			modeId = (int)skilltype-3;
			tempCount = 0;
			break;
		}
		
		// level: 属于哪种角色，modeId：表示技能类型，tempCount: 表示当前角色是否为高级模式
		UISkillDataConstruct uisdc = UIReadData.instance.getCurSkillData(level,modeId,tempCount+1);
		
		int useLevel = 0;
		if(skilltype == UISkillType.Specific_1 || skilltype == UISkillType.Specific_2) {
			useLevel = uisdc.property_value_exclusive;
		}else {
			useLevel = uisdc.property_value_Unexclusive;
		}

		if(LTUIInterface.instance.SetSkillValue(skilltype,useLevel)) {
			LTUIInterface.instance.setEnemyDiedAddValue(-uisdc.SkillCost);
			LTUIInterface.instance.SetSkillAddTime(true);
		}
	}
	
	/// <summary>
	/// Shows skillbtn[IconIndex] when the hero has a skill in that slot and hides it for
	/// Skill_null. The skill is searched in LTUIInterface.instance.skilltype from index 1 to
	/// tempMax+2. A match below tempMax uses the same index in the local icon table. A match at
	/// tempMax or tempMax+1 uses the role's pair at (role+1)·2, so role 1 gives 4 or 5. With no
	/// match the button keeps its previous sprite.
	/// </summary>
	public void skillBgSet(int role,int IconIndex) {
		UISkillType st = LTUIInterface.instance.getHeroSkillType(role,IconIndex);
		if(!st.Equals(UISkillType.Skill_null) ) {
			if(!skillbtn[IconIndex].activeSelf) {
				skillbtn[IconIndex].SetActive(true);
			}
			
			string headth = null;
			int tempMax = (UIconfig.RoleMax+1)*2;
			for(int i=1; i<tempMax+2+1; i++) {
				if(st.Equals( LTUIInterface.instance.skilltype[i] ) ) {
					if(i>=tempMax) headth = skilltype[(role+1)*2+(i-tempMax)];
					else headth = skilltype[i];
					break;
				}
			}
			UISprite bgsprite = skillbtn[IconIndex].transform.FindChild("Background").gameObject.GetComponent<UISprite>();
			if(headth==null) {
				if(!skillbtn[IconIndex].activeSelf) { 
					skillbtn[IconIndex].SetActive(true);
				}
			}else {
				bgsprite.spriteName = headth;
			}
		}else {
			if(skillbtn[IconIndex].activeSelf) {
				skillbtn[IconIndex].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Parks the protect, double-attack, HP-recovery and YijiBisha slots at −1.
	/// </summary>
	public void ResetDatas() {
		LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools1_Protect, - 1);
		LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools3_DoubleAttack, - 1);
		LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools4_HpRecovery, - 1);
		LTUIInterface.instance.setToolsIndex(UICurrencyType.Tools5_YijiBisha, - 1);
	}
	
	/// <summary>
	/// Resets the slot states first, then shows or hides every tool button together with its
	/// background. Only the button's own active state decides whether both are switched.
	/// </summary>
	public void SetToolsVisible(bool isVisible) {
		
		ResetDatas();
		
		if(isVisible) {
			isToolsShow = true;
			for(int i=0; i<ToolsBtn.Length; i++) {
				if(!ToolsBtn[i].gameObject.activeSelf) {
					ToolsBtn[i].gameObject.SetActive(true);
					ToolsBtn_bgs[i].gameObject.SetActive(true);
				}
			}
		}else {
			isToolsShow = false;
			for(int i=0; i<ToolsBtn.Length; i++) {
				if(ToolsBtn[i].gameObject.activeSelf) {
					ToolsBtn[i].gameObject.SetActive(false);
					ToolsBtn_bgs[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
