/*
 * Runs the egg-opening panel. Show stores the caller's parameters. RefreshPage then picks the pet,
 * role, weapon or evolve pool and prices both buttons. OnGetEgg decides whether a click becomes a
 * free draw, a currency spend, a real-money purchase or the discount offer, and every successful
 * path ends in PlayOpenAnim. Its OpenEgg coroutine builds the reward list, grants and logs it, and
 * hands it to EggRewardUI, which closes this panel through RefreshThis. Update counts down the
 * daily free standard draw saved through PlayerUtils, and LateUpdate runs the timed offer chosen
 * on the first refresh after each enable.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class OpenEggUI: MonoBehaviour {
	public const string Name = "OpenEggUI";
	
	/// <summary>
	/// Assigned only in Awake; the static Show relies on it once the panel has been shown.
	/// </summary>
	public static OpenEggUI instance;
	
	public Vector3 openEggCenter = Vector3.zero;

	public OpenEggUIInfo mNormal;
	public OpenEggUIInfo mAdvance;

	public GameObject openEggBacksprite;
	public GameObject openEggParticle;
	private GameObject openEggModel;
	
	public UILabel labCoin;
	public UILabel labDiamond;
	
	public GameObject normalEgg;
	public GameObject superEgg;

	public GameObject rlFreeNormal;
	public UILabel labFreeNormal;
	
	public OpenEggShowIcon myIconShow;
	
	private EggType eggType;
	
	/// <summary>
	/// Log id set by OnGetEgg (1 to 10, or 0 for an unmatched source) and sent with the granted
	/// rewards in OpenEgg.
	/// </summary>
	private int eggId;
	
	private OpenEggData openEggData;

	bool isNormalFree = false;
	
	private OpenEggParam param;
	
	private PayConfigItem configNormal;
	private PayConfigItem configSuper;


	private EnterPetFrom mFromPage;
	
	//记录前一次出现探险的参数，用于兵服务员探险更新兵神装奖池
	OpenEggParam tempParam;
	int tempDepth;
	/// <summary>
	/// Run at most once: OnClose invokes it and then clears it.
	/// </summary>
	CallBack_Void callbackFun;

	public UISprite spfinger;

	[Serializable]
	public class Cheapbuy{
		public GameObject cheapBuyObj;
		public UILabel timeLeftLabel;
		public GameObject OldBtnObj;
	}
	public Cheapbuy CheapBuy_TenLianChou;
	public Cheapbuy CheapBuy_DanChou;
	/// <summary>
	/// Offer chosen by RefreshPage on the first refresh after enabling; null means no offer is
	/// shown, and OnDisable resets it.
	/// </summary>
	Cheapbuy m_CheapBuy;
	/// <summary>
	/// Seconds left on the offer, counted down in LateUpdate; 120 shows as "02:00".
	/// </summary>
	public float remainTime = 120f;

	void LateUpdate(){
		// The offer needs both the saved show flag and a chosen offer; otherwise both offers are
		// hidden and both normal buttons restored every frame.
		if(PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 0 || m_CheapBuy == null){
			CheapBuy_TenLianChou.cheapBuyObj.SetActive(false);
			CheapBuy_DanChou.cheapBuyObj.SetActive(false);
			CheapBuy_TenLianChou.OldBtnObj.SetActive(true);
			CheapBuy_DanChou.OldBtnObj.SetActive(true);
		}else{
			// Activation happens only once per showing, so the shake callback is scheduled once,
			// after the offer's intro clip has played.
			if(!m_CheapBuy.cheapBuyObj.activeSelf){
				m_CheapBuy.cheapBuyObj.SetActive(true);
				Invoke("CheapBuyAniEnd", m_CheapBuy.cheapBuyObj.animation.clip.length);
			}
			m_CheapBuy.OldBtnObj.SetActive(false);
			remainTime -= Time.deltaTime;
			// When the truncated countdown reaches zero, the offer is marked as already shown and
			// the show flag is cleared, so the next frame falls into the hiding branch above.
			if((int)remainTime == 0) {
				PlayerUtils.Save("HadShownCheapBtn", 1);
				PlayerUtils.Save("NeedShowCheapBtn", 0);
			}
			RefreshRemainTime();
		}
	}
	void CheapBuyAniEnd(){
		iTweenCopy2.ShakePosition(m_CheapBuy.cheapBuyObj, new Vector3(0.02f, 0.01f, 0), 0.5f);
		PetManager.SharedPetManager().mInf.PlayCheapBuyBtn();
	}
	void RefreshRemainTime () {
		// Whole seconds are split and zero-padded, e.g. 125.7 gives 125, then min 2 and sec 5,
		// shown as "02:05".
		int min = (int)remainTime / 60;
		int sec = (int)remainTime % 60;
		m_CheapBuy.timeLeftLabel.text = (min < 10 ? "0" : "") + min+ ":" + (sec < 10 ? "0" : "") + sec;
	}
	void OnDisable(){
		// Clearing the offer here keeps LateUpdate from showing it again until a first refresh
		// picks it anew.
		CancelInvoke("CheapBuyAniEnd");
		m_CheapBuy = null;
		CheapBuy_TenLianChou.cheapBuyObj.SetActive(false);
		CheapBuy_DanChou.cheapBuyObj.SetActive(false);
	}
	public bool isSuperEggFree {
		get{return ItemManager.instance.GetItem(ItemID.Item_Free_Warrior_Egg_Invoke_Weapon).Count > 0;}
	}
	public PayConfigItem SuperCfgVO {
		get{return configSuper;}
	}
	
	// Invoke By Other Module
	public static void Show(OpenEggParam param, int depth = -1, CallBack_Void callback = null)
	{
		if (depth < 0)
		{
			// Without an explicit depth, the panel goes 1000 above the current top panel's
			// absolute z.
			depth =  (int)(Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z)) + 1000;
		}
		
		UIManager.instance.ShowPanel(Name, depth);
		// The callback is stored before the refresh so a close triggered later still finds it.
		instance.callbackFun = callback;
		instance.RefreshPage(param);
		instance.PlayIconChange();
		// The parameters and depth are kept so RefreshThis can update tempParam after a draw.
		instance.tempParam = param;
		instance.tempDepth = depth;
		
	}
	
	public void PlayIconChange()
	{
		
		// Names starting with "hero" come from the armor atlas; every other name is looked up in
		// the pet atlas.
		if (myIconShow.iconNames[myIconShow.startIcon].iconName.StartsWith("hero"))
		{
			myIconShow.icon.atlas = myIconShow.armorAtlas;
		}
		else
		{
			myIconShow.icon.atlas = myIconShow.petAtlas;
		}
		myIconShow.icon.spriteName = myIconShow.iconNames[myIconShow.startIcon].iconName;
		myIconShow.icon.SetDimensions((int)myIconShow.iconNames[myIconShow.startIcon].size.x, (int)myIconShow.iconNames[myIconShow.startIcon].size.y);
		
		myIconShow.tweenPosition.ResetToBeginning();
		myIconShow.tweenPosition.PlayForward();
		myIconShow.tweenAlpha.ResetToBeginning();
		myIconShow.tweenAlpha.PlayForward();
		int temp;
		// The next icon is redrawn until it differs from the one just shown, so consecutive calls
		// never repeat an icon.
		do
		{
			temp = UnityEngine.Random.Range(0, myIconShow.iconNames.Count);
		}while(temp == myIconShow.startIcon);
		myIconShow.startIcon = temp;		
	}
	
	private void RefreshPage(OpenEggParam param)
	{
		this.param = param;
		
		mFromPage = param.mFromPage;
		
		openEggData = PetRewardManager.SharedPetRewardManager().GetOpenEggData();
		openEggData = PetRewardManager.SharedPetRewardManager().GetOpenEggData();
		OpenEggInfo info;
		// Picks the pool from the source: pet exchange, either role-fragment source, the weapon
		// page, or evolve for everything else.
		if (OpenEggFrom.Exchange_Pet == param.from){
			info = openEggData.mPet;
		}
		else if(OpenEggFrom.Role_Fragment == param.from || OpenEggFrom.Role_Upgrade_Fragment == param.from){
			info = openEggData.mRole;
		}
		// 武器碎片探险 - 点击碎片进入，选择探险类型
		else if(OpenEggFrom.Weapon_Page == param.from){
			info = openEggData.mWeapon;
		}
		// 进化探险刷新
		else{
			info = openEggData.mEvolveInfo;
		}

		configNormal = PayConfigManager.getPayConfig(info.configNormalId) ;
		configSuper = PayConfigManager.getPayConfig(info.configSuperId);

		m_CheapBuy = null;

		
		// 初级探险
		if(isNormalFree){
			mNormal.rlPay2.SetActive(false);
			mNormal.spCurrencyLogo.gameObject.SetActive(false);
			mNormal.labSingle.text = "免费探险";
			mNormal.labSingle.gameObject.SetActive(true);
			mNormal.labPrice.gameObject.SetActive(false);
		}else{
			RefreshPayConfig(configNormal, mNormal, "幸运探险");

			// The single-draw offer is chosen only on the first refresh after enabling, when the
			// server position is 12, the gift can still be bought, it has never been shown and the
			// player has never paid. If the intro animation has not yet played, that animation
			// runs instead of setting the show flag.
			if(firstRefresh && ServerData.GetIntParam("ShowCheapPos",0) == 12 && PetManager.SharedPetManager().mInf.CanBuyWarriorGift() && PlayerUtils.GetInt("HadShownCheapBtn", 0) == 0 && PaymentManager.instance.getChargeCount() == 0) {
				if(PlayerUtils.GetInt("HadShownLuckyComeAni", 0) == 0) PetManager.SharedPetManager().mInf.ShowLuckyComeAni();
				else {
					PlayerUtils.Save("NeedShowCheapBtn", 1);
				}
				m_CheapBuy = CheapBuy_DanChou;
			}
		}
		// 高级探险
		if(ItemManager.instance.GetItem(ItemID.Item_Free_Warrior_Egg_Invoke_Weapon).Count > 0){
			isFreeToWeapom = true;
			mAdvance.spCurrencyLogo.gameObject.SetActive(false);
			mAdvance.labSingle.text = "免费探险";
			mAdvance.labSingle.gameObject.SetActive(true);
			mAdvance.labPrice.gameObject.SetActive(false);
			mAdvance.rlPay2.SetActive(false);
		}else{
			RefreshPayConfig(configSuper, mAdvance, "奇迹探险");
			
			// Same offer rule for the premium button, keyed to server position 11 and without the
			// gift-availability check.
			if(firstRefresh && ServerData.GetIntParam("ShowCheapPos",0) == 11 && PlayerUtils.GetInt("HadShownCheapBtn", 0) == 0 && PaymentManager.instance.getChargeCount() == 0) {
				if(PlayerUtils.GetInt("HadShownLuckyComeAni", 0) == 0) PetManager.SharedPetManager().mInf.ShowLuckyComeAni();
				else PlayerUtils.Save("NeedShowCheapBtn", 1);
				m_CheapBuy = CheapBuy_TenLianChou;
			}
		}

		
		RefreshCoin();
		RefreshDiamond();
		
		// Cleared at the end so later refreshes in the same showing, such as after a draw, never
		// pick an offer again.
		firstRefresh = false;

	}
	//探险价格配置
	private void RefreshPayConfig(PayConfigItem payConfigItem, OpenEggUIInfo info, string message){
		bool hasMoney = true;

		// Price kinds take precedence in order coin, diamond, real money; only the first positive
		// one is displayed.
		if(payConfigItem.priceInCoin > 0){
			info.spCurrencyLogo.gameObject.SetActive(true);
			info.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(ItemID.Item_Coin).spriteName;
			info.labPrice.text = payConfigItem.priceInCoin + " "+ message;
			info.labSingle.gameObject.SetActive(false);
			info.labPrice.gameObject.SetActive(true);
		}
		else if(payConfigItem.priceInDiamond > 0){
			info.spCurrencyLogo.gameObject.SetActive(true);
			info.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(ItemID.Item_Diamond).spriteName;
			info.labPrice.text = payConfigItem.priceInDiamond + " "+ message;
			info.labSingle.gameObject.SetActive(false);
			info.labPrice.gameObject.SetActive(true);				
		}
		else if(payConfigItem.priceInMoney > 0){
			info.spCurrencyLogo.gameObject.SetActive(false);
			info.labSingle.text = message;
			info.labSingle.gameObject.SetActive(true);
			info.labPrice.gameObject.SetActive(false);
		}else{
			hasMoney = false;
		}
		
		// With no coin, diamond or money price the item is paid in fragments when a fragment id is
		// set, otherwise shown as free. With a price, fragments appear only as the optional second
		// payment row.
		if(!hasMoney){
			info.rlPay2.SetActive(false);
			// 免费
			if(payConfigItem.buyInFragmentId > 0){
				info.labPrice.text = payConfigItem.priceInFragment.ToString();
				info.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(payConfigItem.buyInFragmentId).spriteName;
				info.spCurrencyLogo.MakePixelPerfect();
			}else{
				info.spCurrencyLogo.gameObject.SetActive(false);
				info.labPrice.text = "免 费";
			}
		}else{
			if(payConfigItem.buyInFragmentId > 0){
				info.rlPay2.SetActive(true);
				info.labPrice2.text = payConfigItem.priceInFragment.ToString();
				info.spPay2CurrencyLogo.spriteName = ItemManager.instance.GetItem(payConfigItem.buyInFragmentId).spriteName;
			}else{
				info.rlPay2.SetActive(false);
			}
		}
	}
	
	private void RefreshCoin()
	{
		labCoin.text = ItemManager.instance.GetItem(ItemID.Item_Coin).Count.ToString();
	}
	
	private void RefreshDiamond()
	{
		labDiamond.text = ItemManager.instance.GetItem(ItemID.Item_Diamond).Count.ToString();
	}

	private void checkTime()
	{
		// Loads the next free-draw time; a missing or unparsable value starts a fresh one-day
		// wait, and the result is always written back.
		string preFreeTime = PlayerUtils.GetString("pre_free_time", "");
		if (!string.IsNullOrEmpty(preFreeTime))
		{
			try
			{
				nextFreeTime = DateTime.Parse(preFreeTime);
			}
			catch(Exception)
			{
				nextFreeTime = DateTime.Now.AddDays(1);
			}
		}
		else
		{
			nextFreeTime = DateTime.Now.AddDays(1);
		}
		SaveFreeTime(nextFreeTime);
	}

	TimeSpan ts;
	DateTime nextFreeTime;
	double countGap;
	int t1, t2 ,t3 ,t4;
	bool isFreeTo = false;
	
	/// <summary>
	/// Called every frame; once the saved time has passed, the standard button switches to free
	/// until OnGetEgg consumes it.
	/// </summary>
	private void OnTime() {
		if (isNormalFree) {
			rlFreeNormal.SetActive(false);
		} else {
			rlFreeNormal.SetActive(true);
			ts = nextFreeTime - DateTime.Now;
			countGap += ts.TotalSeconds;
			if(ts.TotalSeconds <= 0){
				isNormalFree = true;
				mNormal.spCurrencyLogo.gameObject.SetActive(false);
				mNormal.labSingle.text = "免费探险";
				mNormal.labSingle.gameObject.SetActive(true);
				mNormal.labPrice.gameObject.SetActive(false);
				mNormal.rlPay2.SetActive(false);
			}else{

				// Hours use TotalHours so waits over a day stay in the first field, e.g. 1 day 2 h
				// 3 min 4 s shows as "26:03:04".
				t1 = (int) ts.TotalHours;
				t2 = ts.Minutes;
				t3 = ts.Seconds;
				labFreeNormal.text = (t1 >= 10 ? (t1+"") : ("0" + t1)) + ":" + (t2 >= 10 ? (t2+"") : ("0" + t2)) + ":" + (t3 >= 10 ? (t3+"") : ("0" + t3));
			}
		}
	}
	
	void Awake() {
		instance = this;
		checkTime();
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountEvent);
	}
	void OnDestroy() {
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountEvent);
	}
	void Update()
	{
		OnTime();
	}
	/**
	 * 保存免费时间
	 */
	private void SaveFreeTime(DateTime time) {
		// Written without zero padding in a year-month-day hour:minute:second layout that
		// checkTime reads back with DateTime.Parse.
		string timeStr = "";
		int year = time.Year;
		int month = time.Month;
		int hour = time.Hour;
		int minute = time.Minute;
		int second = time.Second;
		int day = time.Day;
		timeStr = year + "-" + month + "-" + day + " "
			+ hour + ":" + minute + ":" + second;
		
		PlayerUtils.Save("pre_free_time", timeStr);
	}
	
	// Invoke By Inface
	public void OpenShop()
	{
		PetManager.SharedPetManager().mInf.OpenShop();
	}
	
	public void Retry(bool force = false)
	{
		// Repeats the last draw type, used after a purchase completes.
		OnGetEgg(eggType, force);
	}

	public void OnGetEgg(EggType eggType, bool force = false)
	{
		this.eggType = eggType;
		int eId = 0;
		
		// Each source maps to a pair of log ids, odd for standard and even for premium;
		// Weapon_Page premium gives 10. Sources not listed leave 0.
		switch (param.from)
		{
		case OpenEggFrom.Exchange_Pet:
		{
			if(eggType == EggType.Advanced){
				eId = 2;
			}else{
				eId = 1;
			}
			break;
		}
		case OpenEggFrom.Evolue_Pet:
		{
			if(eggType == EggType.Advanced){
				eId = 4;
			}else{
				eId = 3;
			}
			break;
		}
		case OpenEggFrom.Role_Fragment:
		{
			// 初级/高级探险
			if(eggType == EggType.Advanced){
				eId = 6;
			}else{
				eId = 5;
			}
			break;
		}
		case OpenEggFrom.Role_Upgrade_Fragment:
		{
			// 初级/高级探险
			if(eggType == EggType.Advanced){
				eId = 8;
			}else{
				eId = 7;
			}
			break;
		}
		case OpenEggFrom.Weapon_Page:
		{
			// 初级/高级探险
			if(eggType == EggType.Advanced){
				eId = 10;
			}else{
				eId = 9;
			}
			break;
		}
		}
		eggId = eId;
		
		LogSender.SaveIntentPayInfo(PayReason.Pet_Evolve, (int)ItemID.Item_Free_Warrior_Egg_Invoke_Weapon,
		                                                    eId, 3, PayPos.PetExchangeUI,
		                                                    mFromPage == EnterPetFrom.None ? "" : ((int)mFromPage)+"");
		
		

		PetRewardManager.SharedPetRewardManager().GetOpenEggData();
		
		Item firstReward =null;
		
		int price = 0;
		CallBack_Void callback;
		PayConfigItem payConfigItem =null;
		if(EggType.Normal == eggType){
			payConfigItem = configNormal;
			callback = OnNormalEgg;
			firstReward = PetRewardManager.SharedPetRewardManager().GetEggReward(param.from);

			// A free standard draw opens immediately. If the slot is being used late, the next one
			// is a day from now; otherwise it is a day after the scheduled time, so the daily
			// rhythm is kept.
			if(isNormalFree){
				PlayOpenAnim(eggType);	
				
				TimeSpan temp = DateTime.Now - nextFreeTime;
				if(temp.TotalSeconds > 0)	nextFreeTime = DateTime.Now.AddDays(1);
				else		nextFreeTime = nextFreeTime.AddDays(1);

				SaveFreeTime(nextFreeTime);
				
				isNormalFree = false;
				RefreshPage(param);
				return;
			}
		}
		else{
			payConfigItem = configSuper;
			callback = OnSuperEgg;
			// A premium draw first spends one free ticket if any exist. When the last one is used
			// the page is refreshed so the button shows its paid price again.
			if(ItemManager.instance.UseItem(ItemID.Item_Free_Warrior_Egg_Invoke_Weapon,1)){
				isFreeTo = true;
				if (ItemManager.instance.GetItem(ItemID.Item_Free_Warrior_Egg_Invoke_Weapon).Count <= 0){
					RefreshPage(param);
				}
				PlayOpenAnim(eggType);	
				return;
			}else{
				isFreeTo = false;
			}


		}

		
		// Only coin or diamond prices are spent from inventory here; money-priced eggs go through
		// a purchase below.
		ItemID resource = ItemID.InValid;
		if(payConfigItem.priceInCoin > 0){
			resource = ItemID.Item_Coin;
			price = payConfigItem.priceInCoin;
		}
		else if(payConfigItem.priceInDiamond > 0){
			resource = ItemID.Item_Diamond;
			price = payConfigItem.priceInDiamond;
		}
		
		if(resource > 0){
			// While the offer flag is set and the clicked button carries the offer, the click buys
			// the gift by tag instead of spending currency.
			if(PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 1 && eggType == EggType.Normal && m_CheapBuy != null && m_CheapBuy == CheapBuy_DanChou) {
				LogSender.SaveIntentPayInfo(PayReason.Pet_Evolve, (int)ItemID.Item_Free_Warrior_Egg_Invoke_Weapon, eId, 3, PayPos.PublicCheap_Danchou, "");
				PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1, OnPayCheapDanChouResult);
			}
			else if(PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 1 && eggType == EggType.Advanced && m_CheapBuy != null && m_CheapBuy == CheapBuy_TenLianChou) {
				LogSender.SaveIntentPayInfo(PayReason.Pet_Evolve, (int)ItemID.Item_Free_Warrior_Egg_Invoke_Weapon, eId, 3, PayPos.PublicCheap_TenLianChou, "");
				PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1, OnPayCheapTenLianChouResult);
			}
			else if(ItemManager.instance.UseItem(resource, price)){
				PlayOpenAnim(eggType);
			}else{
				if(payConfigItem.priceInMoney > 0){
					if (force)
						PlayOpenAnim(eggType);
					else
						PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Item_Free_Warrior_Egg_Invoke_Weapon, eggType == EggType.Normal ? 1 : 2, OnBuyEggResult);
				}else{
					PaymentManager.instance.StartBuyItem(-1, (int)resource, payConfigItem.priceInLess, OnBuyCurrencyResult);
				}
			}
		}
		else{
			if(payConfigItem.priceInMoney > 0){
				if (force)
					PlayOpenAnim(eggType);
				else
					PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Item_Free_Warrior_Egg_Invoke_Weapon, eggType == EggType.Normal ? 1 : 2, OnBuyEggResult);
			}else{
				PaymentManager.instance.StartBuyItem(-1, (int)resource, payConfigItem.priceInLess, OnBuyCurrencyResult);
			}
			
			
		}
	}

	/// <summary>
	/// A successful gift purchase marks it bought, clears the show flag and opens the premium egg.
	/// </summary>
	void OnPayCheapTenLianChouResult(bool result, int param2, int param3) {
		if(result) {
			PetManager.SharedPetManager().mInf.MarkBuyWarriorGift();
			PlayerUtils.Save("NeedShowCheapBtn", 0);
			PlayOpenAnim(EggType.Advanced);
		}
	}

	/// <summary>
	/// A successful gift purchase marks it bought, clears the show flag and opens the standard egg.
	/// </summary>
	void OnPayCheapDanChouResult(bool result, int param2, int param3) {
		if(result) {
			PetManager.SharedPetManager().mInf.MarkBuyWarriorGift();
			PlayerUtils.Save("NeedShowCheapBtn", 0);
			PlayOpenAnim(EggType.Normal);
		}
	}
	
	/// <summary>
	/// After the egg itself is bought, the draw is retried with force so it opens instead of
	/// starting another purchase.
	/// </summary>
	void OnBuyEggResult(bool flag, int param1, int param2)
	{
		if (flag)
			Retry(true);
	}
	
	/// <summary>
	/// After currency is bought, the draw is retried normally, so the new currency is spent.
	/// </summary>
	void OnBuyCurrencyResult(bool flag, int param, int param2)
	{
		if (flag)
			Retry();
	}
	
	public void OnNormalEgg()
	{
		if(EggRewardUI.instance != null) {
            EggRewardUI.instance.isChannelActivity = false;
            EggRewardUI.instance.numInTip = 5;
        }
		OnGetEgg(EggType.Normal);
	}
	
	public void OnSuperEgg()
	{
		if(EggRewardUI.instance != null) {
            EggRewardUI.instance.isChannelActivity = false;
            EggRewardUI.instance.numInTip = 5;
        }
		OnGetEgg(EggType.Advanced);
	}
	
	/// <summary>
	/// The coroutine is started by name, which lets StopCoroutine("OpenEgg") end it.
	/// </summary>
	public void PlayOpenAnim(EggType type)
	{
		if(EggType.Normal == type)
			StartCoroutine("OpenEgg", normalEgg.transform);
		else
			StartCoroutine("OpenEgg", superEgg.transform);
	}
	
	IEnumerator OpenEgg(Transform eggTr)
	{
		List<Item> itemList = new List<Item>();
		
		if(eggType == EggType.Normal){
			
			// 初级探险随机道具
			itemList.Add(PetRewardManager.SharedPetRewardManager().GetMostRecentRewardItem());
			
		}else{
			
			int index = 0;
			// 兵探险
			if(param.from == OpenEggFrom.Role_Fragment || param.from == OpenEggFrom.Role_Upgrade_Fragment)
			{
				// Pack indices wrap with the modulo, e.g. index 7 with 5 packs takes pack 2.
				index = PetRewardManager.CurrentRoleEggRewardPackIndex;
				index = index % openEggData.m_roleEggRewardPacks.Count;
				itemList = openEggData.m_roleEggRewardPacks[index].getItems();
			}
			// 兵换生物探险
			else if(param.from == OpenEggFrom.Exchange_Pet)
			{
				index = PetRewardManager.GetNextEggRewardPackIndex(param.requireItemId);
				index = index % openEggData.m_PetRewardPacks[param.requireItemId].Count;
				itemList = openEggData.m_PetRewardPacks[param.requireItemId][index].getItems();
			}
			// 武器探险
			else if (param.from == OpenEggFrom.Weapon_Page){
				List<EggRewardPack> items = openEggData.m_WeaponRewardPacks[param.requireItemId];
				// A ticket-funded weapon draw always takes pack 0; a paid draw takes the pack one
				// past fragmentId.
				if(isFreeToWeapom){
					itemList = items[0].getItems();
				}else{
					itemList = items[param.fragmentId+1].getItems();
				}
			}
			// 进化探险
			else
			{
				index = PetRewardManager.CurrentEvolveEggRewardPackIndex;
				index = index % openEggData.m_evolveEggRewardPacks.Count;
				
				itemList = new List<Item>();
				itemList.AddRange(openEggData.m_evolveEggRewardPacks[index].getItems());
				// 10个格子固定10个数据(有概率随机少于10个)
				int index1 = itemList.Count;
				// Evolve draws always fill 10 slots: with 7 items, 3 single fragments of
				// param.fragmentId are inserted at random positions.
				for(int i=index1; i< 10; i++){
					Item item= ItemManager.instance.CloneItem(param.fragmentId, 1);
					item.Count = 1;
					itemList.Insert(UnityEngine.Random.Range(0,itemList.Count),item);
				}
			}
			// The ticket flag is cleared after every premium draw so the next one is paid unless
			// RefreshPage sets it again.
			isFreeToWeapom = false;
		}
		
		int count = itemList.Count;
		List<Item> realList = new List<Item>();
		
		for(int i=0; i<count; i++)
		{
			Item tempItem = itemList[i];
			
			// 兵碎片
			if(tempItem.itemId<0){
				int level = tempItem.Level;
				tempItem = ItemManager.instance.CloneItem(param.fragmentId,tempItem.Count);
				tempItem.Level = level;
			}else{
				int level = tempItem.Level;
				tempItem = ItemManager.instance.CloneItem(tempItem.itemId,tempItem.Count);
				tempItem.Level = level;
			}
			
			realList.Add(tempItem);
			// Rewards are granted here, before the reward panel is shown and the collect log is
			// sent.
			ItemManager.instance.AddItem(tempItem.itemId, tempItem.Count);
		}
		
		AldeniaManager.instance.logSender.SendCollectInfo(realList, eggId);
		
		
		if(eggType == EggType.Normal){
			// RefreshThis is passed as the close callback; only the premium call passes isFreeTo.
			EggRewardUI.Show(param.from, configNormal, realList, param.requireItemId,param.fragmentId,param.fragmentCout, openEggCenter, RefreshThis);
		}else{
			EggRewardUI.Show(param.from, configSuper, realList, param.requireItemId,param.fragmentId,param.fragmentCout, openEggCenter, RefreshThis, isFreeTo);
		}
		
		yield return 1;
	}
	
	/**
	 * 刷新
	 */
	public void RefreshThis()
	{
		// Closing runs and clears the caller's callback before the weapon index is refreshed.
		instance.OnClose();
		
		int fragmentIndex = PetManager.SharedPetManager().mInf.getWeaponIndex();
		tempParam.fragmentId = fragmentIndex;
	}
	
	public void OnClose()
	{
		if (null != callbackFun)
		{
			callbackFun.Invoke();
			callbackFun = null;
		}
		
		UIManager.instance.HidePanel(Name, false);
	}
	
	public void OnItemCountEvent(object sender, GameEvent evt)
	{
		// Only coin and diamond changes update labels; other items are ignored.
		ItemCountChangeEvent e = evt as ItemCountChangeEvent;
		
		if (e.itemId == ItemID.Item_Coin)
		{
			RefreshCoin();
		}
		else if (e.itemId == ItemID.Item_Diamond)
		{
			RefreshDiamond();
		}
	}

	bool isFreeToWeapom = false;
	bool firstRefresh;

	void OnEnable(){

		// The finger hint is hidden unless the server parameter allows it; the default is true on
		// every channel except Taiwan_ZHV.
		if(!ServerData.GetBoolParam("ShowArmorHeroSomeFingers",GameDataManager.getCurrentChannel() != GameChannel.Taiwan_ZHV)) {
			spfinger.gameObject.SetActive(false);
		}
		// Lets the next RefreshPage pick a discount offer again.
		firstRefresh = true;
	}
}
