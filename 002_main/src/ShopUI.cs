/*
 * Runs the store panel. Awake loads the shop item list from a config file, builds one card per
 * visible entry across the paging containers, and subscribes to item-count and payment events that
 * OnDestroy removes. The left and right buttons tween the containers and wrap the page index,
 * while OnClick dispatches each card by its type string to a payment or gift panel. A successful
 * payment restarts a coroutine that re-checks which special cards may stay visible. VipUI holds
 * the VIP banner, whose click handler depends on the remaining VIP days.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopUI : MonoBehaviour
{
	public const string Name = "StoreUI";
	public GameObject shopItemModel;
    /// <summary>
    /// Paging containers. Card i goes into container i / 6, so there must be enough containers for
    /// every config entry or the index goes out of range.
    /// </summary>
    public Transform[] rlContains;
    /// <summary>
    /// Local layout origin and cell size for the two rows of cards; InitModels uses them.
    /// </summary>
    private float startX = -210;
    private float startY = 198;
    private float itemWidth = 200;
    private float itemHeight = 250;
    private int MaxCount_Other = 6;
    public int pageIndex = 0;
    public GameObject btn_Left;
    public GameObject btn_Right;
	public UILabel labCoin;
	public UILabel labDiamond;
    public List<ShopItem> shopItemps;
    public List<ShopItem> tmpshopItemps;
    public static ShopUI instance;
    List<ShopItemInfo> items;

    /// <summary>
    /// iOS builds read a separate config name, and OnCfgUpdateResult compares against this same
    /// value.
    /// </summary>
    private static string Config_Name
    {
        get
        {
            if (DataController.IsIos)
                return "shopConfig-vios";

            return "shopConfig";
        }
    }

	public VipUI mVip;

	/// <summary>
	/// With no depth given, the panel opens above all others at the topmost z plus 500. The slide
	/// animation's start and end z are moved to -depth so the panel slides at its own depth.
	/// formName and onBackEvt are kept for OnClose.
	/// </summary>
	public static void Show(string formName=null,int depth=-1 ,CallBack_Void onBackEvt=null)
	{
		if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
		}
		UIManager.instance.ShowPanel(Name, depth);
		LTSlideAnima tmp=UIManager.instance.GetPanel(Name).GetComponent<LTSlideAnima>();
		if(tmp!=null){
			tmp.startPos=new Vector3(tmp.startPos.x,tmp.startPos.y,-depth);
			tmp.endPos=new Vector3(tmp.endPos.x,tmp.endPos.y,-depth);
		}
		instance.onBackEvt = onBackEvt;
        instance.fromName = formName;
    }

    void OnEnable()
    {
        RefreshUserCurrency();
		// Awake runs before OnEnable, so ShopUI.instance is already set when mVip.reset attaches
		// OnBuVip.
		mVip.reset();
		CheckIosHandle();
    }
    void Awake()
    {
		instance = this;

		LTAnimation anim=gameObject.GetComponent<LTAnimation>();
		anim.callback+=new LTAnimation.onAnimaEvent(onAnimaEvent);

        // Builds the cards once at startup; a later config update rebuilds them through
        // OnCfgUpdateResult.
        onLoadConfigResult();

        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeListener);
        PaymentManager.instance.onPayResult += OnPayResult;
        pageIndex = 0;
        SetChangePageBtState();
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeListener);
        PaymentManager.instance.onPayResult -= OnPayResult;
    }
    /// <summary>
    /// Rebuilds every card. Old cards in items are destroyed, then each config entry is
    /// instantiated, placed, and either initialized or hidden depending on its type's availability
    /// check. Only shown cards enter items, so items is shorter than shopItemps whenever a card is
    /// hidden.
    /// </summary>
    void InitModels()
    {
        int MaxCount = shopItemps.Count;
        if (items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].obj.SetActive(false);
                GameObject.Destroy(items[i].obj);
            }
        }
        items = new List<ShopItemInfo>();
        ShopItemInfo vo;
        for (int i = 0; i < MaxCount; i++)
        {
            vo = new ShopItemInfo();
            vo.obj = GameObject.Instantiate(shopItemModel) as GameObject;
            vo.sc = vo.obj.GetComponent<ShopItemSc>();
            Transform parent = rlContains[i / MaxCount_Other];
            vo.obj.transform.parent = parent;
            // Rows split at MaxCount / 2. With 12 entries, i = 7 gives tmpRow 1, x = -210 + 200 =
            // -10 and y = 198 - 250 = -52, inside container 7 / 6 = 1.
            int tmpRow = i < MaxCount / 2 ? i : i - MaxCount / 2;
            float tmpX = startX + tmpRow * itemWidth;
            float tmpY = startY - (i < MaxCount / 2 ? 0 : 1) * itemHeight;
            vo.obj.transform.localPosition = new Vector3(tmpX, tmpY, 0);
            vo.obj.transform.localScale = Vector3.one * 0.65f;

            var sItem = shopItemps[i];
            bool canShow = true;

            // Types not listed here are always shown; the four special types depend on live
            // purchase state.
            switch (sItem.type)
            {
                case "largeCharge":
                    canShow = PaymentManager.instance.HasLargeCharge(sItem.type);
                    break;

                case "yslb":
                    // This channel never shows the yslb card; break leaves the switch with canShow
                    // false.
                    if (GameDataManager.getCurrentChannel() == GameChannel.huawei)
                    {
                        canShow = false;
                        break;
                    }

                    canShow = UIBigGiftsManager.instance.CanBuyWarriorGift();

                    break;

                case "jjlb":
                    canShow = (UIPackageMech.s_item.Count <= 0);
                    break;

                case "chlb":
                    canShow = (is001ChannelShow() && UISuperCheap.isCanBuyPackage);
                    break;
            }
            if (!canShow)
            {
                vo.obj.SetActive(false);
            }
            else
            {
                vo.sc.Initialize(shopItemps[i]);
                items.Add(vo);
            }
        }

        for (int i = 0; i < rlContains.Length; i++)
        {
            // Lets each container's UIGrid re-arrange its children after cards were added or
            // hidden.
            rlContains[i].GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// Waits one frame, then repeats the visibility checks from InitModels on the shown cards. It
    /// can only hide cards, so a card hidden here stays hidden until InitModels runs again.
    /// </summary>
    System.Collections.IEnumerator RefreshSpecialShopItems()
    {
        yield return 1;

        for (int i = 0; i < items.Count; i++)
        {
            var sItem = items[i].sc.bindItem;
            bool canShow = true;

            switch (sItem.type)
            {
                case "largeCharge":
                    canShow = PaymentManager.instance.HasLargeCharge(sItem.type);
                    break;

                case "yslb":
                    if (GameDataManager.getCurrentChannel() == GameChannel.huawei)
                    {
                        canShow = false;
                        break;
                    }

                    canShow = UIBigGiftsManager.instance.CanBuyWarriorGift();

                    break;

                case "jjlb":
                    canShow = (UIPackageMech.s_item.Count <= 0);
                    break;

                case "chlb":
                    canShow = (is001ChannelShow() && UISuperCheap.isCanBuyPackage);
                    break;
            }

            if (!canShow)
            {
                items[i].obj.SetActive(false);
            }
        }

        for (int i = 0; i < rlContains.Length; i++)
        {
            rlContains[i].GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// When isYunYingShang is true, the package needs both IsCMUser and one of two listed channels;
    /// otherwise IsCMUser alone decides.
    /// </summary>
    private bool is001ChannelShow()
    {
        if (DataController.instance.isYunYingShang())
        {
            if (PaymentManager.instance.paymentSdk.IsCMUser() && (GameDataManager.getCurrentChannel() == GameChannel.helome || GameDataManager.getCurrentChannel() == GameChannel.qingguo))
            {
                return true;
            }
        }
        else
        {
            if (PaymentManager.instance.paymentSdk.IsCMUser())
            {
                return true;
            }
        }

        return false;
    }

    void onLoadConfigResult()
    {
        // The callback reloads when this config is updated later. The current call rebuilds with
        // whatever loadConfig left in shopItemps.
        FileUtil.loadConfig(Config_Name, ref shopItemps, OnCfgUpdateResult, false);
        InitModels();
    }

    /// <summary>
    /// Updates for other configs also arrive here and are ignored.
    /// </summary>
    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == Config_Name)
        {
            onLoadConfigResult();
        }
    }


    /// <summary>
    /// Reverse-plays the tweens of both the page being left and the page being entered. The index
    /// wraps, so from page 0 it goes to the last page.
    /// </summary>
    public void OnClickLeft()
    {
        rlContains[pageIndex].GetComponent<TweenPosition>().PlayReverse();
        pageIndex--;
        pageIndex=ResetIndexOfPage(pageIndex);
        rlContains[pageIndex].GetComponent<TweenPosition>().PlayReverse();
        SetChangePageBtState();
    }

    public void OnClickRight()
    {
        rlContains[pageIndex].GetComponent<TweenPosition>().PlayForward();
        pageIndex++;
        pageIndex= ResetIndexOfPage(pageIndex);
        rlContains[pageIndex].GetComponent<TweenPosition>().PlayForward();
        SetChangePageBtState();
    }
    /// <summary>
    /// Adds the length before the modulo so that -1 wraps: with 3 containers, (-1 + 3) % 3 = 2 and
    /// (3 + 3) % 3 = 0.
    /// </summary>
    int ResetIndexOfPage(int index)
    {
        int tmpLength = rlContains.Length;
        index = (index + tmpLength) % tmpLength;
        return index;
    }
    /// <summary>
    /// The first page hides the left button and the last page hides the right one; with a single
    /// container only the first case applies.
    /// </summary>
    void SetChangePageBtState()
    {
        if (pageIndex == 0)
        {
            btn_Left.SetActive(false);
            btn_Right.SetActive(true);
        }
        else if (pageIndex == rlContains.Length - 1)
        {
            btn_Left.SetActive(true);
            btn_Right.SetActive(false);
        }
        else
        {
            btn_Left.SetActive(true);
            btn_Right.SetActive(true);
        }
    }
    /// <summary>
    /// selectItem is recorded before dispatching on the card's type. Types not listed do nothing
    /// beyond the click sound.
    /// </summary>
    public void OnClick(ShopItem item)
    {
        UIMusicManager.instance.PlayButton(true);
        selectItem = item;
        switch (item.type)
        {
            case "normal":
                LogSender.SaveIntentPayInfo(PayReason.StoreBuyItem, item.itemID, -1, 12, PayPos.StoreUI, "");
                // Request code 400 also reaches OnPayResult. The success alert comes from this
                // callback, not from OnPayResult.
                PaymentManager.instance.StartBuyItem(400, item.itemID, item.nums, (bool param1, int param2, int param3) =>
                {
                    if (param1)
                    {
                        UIManager.instance.showAlertTip("恭喜您获得" + item.name);
                    }
                });
                break;
            case "largeCharge":
                LogSender.SaveIntentPayInfo(PayReason.StoreBuyItem, 1, -1, 12, PayPos.StoreUI, "");
                PaymentManager.instance.StartLargePayment("largeCharge",
                    OnPayLargeChargeResult,
                    "CHANNEL");
                Debug.LogError("第三方支付");
                break;
            case "yslb":
                // If the gift can no longer be bought, the panel is not opened and an alert is
                // shown instead; the chlb case below works the same way.
                if (UIBigGiftsManager.instance.CanBuyWarriorGift())
                {
                    UIBigGifts.Show(BigGiftsType.Warrior, BigGiftsShowPostion.SelectModelUI);
                    break;
                }

                UIManager.instance.showAlertTip("已经购买过勇士礼包");
                break;

            case "jjlb":
                UIPackageMech.Show();
                break;

            case "chlb":
                if (UISuperCheap.isCanBuyPackage)
                {
                    UISuperCheap.Show();
                    break;
                }
                UIManager.instance.showAlertTip("已经购买过超惠礼包");
                break;
        }
    }

    void OnPayLargeChargeResult(bool result, int param1, int param2)
    {
        if (result)
        {
            UIManager.instance.showAlertTip("恭喜您获得888钻石");
        }
    }

    public void OnClickMeck()
    {
        UIPackageMech.Show();
    }
    ShopItem selectItem;
    /// <summary>
    /// Saves the VIP item's count and level before paying with request 470, so that dealBuyVip can
    /// compare against them.
    /// </summary>
    public void OnBuVip()
    {
        UIMusicManager.instance.PlayButton(true);
        LogSender.SaveIntentPayInfo(PayReason.StoreBuyItem, 803, -1, 12, PayPos.StoreUI, "");
        Item vipItem = ItemManager.instance.GetItem(ItemID.Item803);
        beforeVIPCount = vipItem.Count;
        beforeVIPLevel = vipItem.Level;
        PaymentManager.instance.StartBuyItem(470, 803, -10, dealBuyVip);
    }
	int beforeVIPCount;
	int beforeVIPLevel;
    /// <summary>
    /// On success, when the player already held the VIP item, any change the purchase made to its
    /// count or level is undone by the negative difference. For example, a count going from 1 to 2
    /// gives AddItem(-1).
    /// </summary>
    public void dealBuyVip(bool param1, int param2, int param3)
    {
        if (param1)
        {
			if (beforeVIPCount > 0) {
				Item vipItem = ItemManager.instance.GetItem(ItemID.Item803);
				if (vipItem.Count != beforeVIPCount)
					ItemManager.instance.AddItem (ItemID.Item803, beforeVIPCount-vipItem.Count);
				if (vipItem.Level != beforeVIPLevel)
					ItemManager.instance.UpgradeItem (ItemID.Item803, beforeVIPLevel-vipItem.Level);
			}
        }
    }
    protected string fromName;
    protected CallBack_Void onBackEvt;
    /// <summary>
    /// Shows the panel it was opened from and runs the back callback. It then clears both so a
    /// later Show without them does not reuse old values.
    /// </summary>
    public void OnClose()
    {
        UIMusicManager.instance.PlayButton(true);
        if (!string.IsNullOrEmpty(fromName))
        {
            UIManager.instance.ShowPanel(fromName, 0);
        }
        if (onBackEvt != null)
        {
            onBackEvt();
        }
        onBackEvt = null;
        fromName = null;
        UIManager.instance.HidePanel(Name, true);
    }
    void RefreshUserCurrency()
    {
        labCoin.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
        labDiamond.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
    }
    /// <summary>
    /// Any successful payment restarts the refresh coroutine. Stopping and starting by the same
    /// name keeps at most one running. Request 470 also records the VIP purchase, refreshes the
    /// banner and tries to give the reward.
    /// </summary>
    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        if (resultCode == 1)
        {
            if (requestCode == 400)
            {

            }
            else if (requestCode == 470)
            {
                DataController.instance.saveBuyVip();
                mVip.reset();
                DataController.instance.tryGiveReward();
            }
            StopCoroutine("RefreshSpecialShopItems");
            StartCoroutine("RefreshSpecialShopItems");
        }
    }

    public void OnItemCountChangeListener(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        // Only coin and diamond changes refresh the labels.
        if (e.itemId == ItemID.Coin || e.itemId == ItemID.Diamond)
        {
            RefreshUserCurrency();
        }
    }

    /// <summary>
    /// Context-menu helper that wires mVip's fields by child path under rlVip. Any missing path
    /// makes Find return null, and the following GetComponent throws.
    /// </summary>
    [ContextMenu("AutoFit")]
    public void AutoFit()
    {
		Transform rlTips=transform.Find("rlVip/objs");
		mVip.labTitle=rlTips.Find("labTitle").GetComponent<UILabel>();
		mVip.labName=rlTips.Find("labName").GetComponent<UILabel>();
		mVip.labDiamond=rlTips.Find("labDiamond").GetComponent<UILabel>();
		mVip.labShield=rlTips.Find("labShield").GetComponent<UILabel>();
		mVip.labDoubleAttack=rlTips.Find("labDoubleAttack").GetComponent<UILabel>();

		mVip.spLogo=rlTips.Find("spLogo").GetComponent<UISprite>();

		rlTips=transform.Find("rlVip");
		mVip.anima=rlTips.GetComponent<LTAnimation>();
		mVip.rlContent=rlTips.gameObject;
		mVip.button=mVip.rlContent.GetComponent<UIButton>();
    }
    /// <summary>
    /// Writes six default entries. The first two use itemID 2 and coin names, the rest itemID 1 and
    /// diamond names. For example, i = 3 gives nums 70, money 6 and sprite shop_5.
    /// </summary>
    [ContextMenu("InitShopConfig")]
    public static void InitShopConfig()
    {
        List<ShopItem> items = new List<ShopItem>();
        ShopItem ic;
        int[] nums = { 10000, 30000, 20, 70, 180, 600 };
        int[] nums2 = { 5, 10, 2, 6, 12, 30 };
        string[] sp = { "shop_1", "shop_2", "shop_4", "shop_5", "shop_6", "zuanshi  4" };
        for (int i = 0; i < 6; i++)
        {
            ic = new ShopItem();
            ic.id = i + 1;
            ic.nums = nums[i];
            ic.money = nums2[i];
            ic.spriteName = sp[i];
            if (i < 2)
            {
                ic.itemID = 2;
                ic.name = "金币" + ic.nums;
            }
            else
            {
                ic.itemID = 1;
                ic.name = "钻石" + ic.nums;
            }
            items.Add(ic);

        }
        FileUtil.writeConfigToFile(Config_Name, items, false);
    }

	/// <summary>
	/// A finished outro moves the role camera with front(4), and a starting intro moves it with
	/// back(2); other combinations leave it unchanged.
	/// </summary>
	public void onAnimaEvent(LTAnimation target,bool intro,bool finish){
		if (!intro && finish) {
			RoleCamera.instance.front(4);
		}else if(intro && !finish){
			RoleCamera.instance.back(2);
		}
	}

	public GameObject objAndroidVideoBtn;
	public GameObject objIosVideoBtn;
	public GameObject objRedPoint;
	/// <summary>
	/// 安卓
	/// </summary>
	public void OnClickPlayAndroidVideoBtn()
	{
		GMGSDKAssist.AndroidPlayVideo (-3, 1, 10,
			delegate(bool _result)
			{
				if (_result) {
					objRedPoint.SetActive(false);
				}
			}
		);
	}
	/// <summary>
	/// iOS always swaps the VIP banner for the iOS video button. Android and the editor show the
	/// Android video button only when ad video is open, and the banner otherwise. Other platforms
	/// keep their current state.
	/// </summary>
	void CheckIosHandle()
	{
		if (DataController.IsIos) {
			mVip.rlContent.SetActive (false);
			objIosVideoBtn.SetActive (true);
			objAndroidVideoBtn.SetActive (false);
			objRedPoint.SetActive (true);
		} else {
			if (Application.platform == RuntimePlatform.Android || Application.isEditor) {
				if (GMGSDKAssist.isADVideoOpen ()) {
					mVip.rlContent.SetActive (false);
					objIosVideoBtn.SetActive (false);
					objAndroidVideoBtn.SetActive (true);
					objRedPoint.SetActive (true);
				} else {
					mVip.rlContent.SetActive (true);
					objIosVideoBtn.SetActive (false);
					objAndroidVideoBtn.SetActive (false);
					objRedPoint.SetActive (false);
				}
			}
		}
	}
	/// <summary>
	/// The red point is hidden in the callback, which here receives no success flag, unlike the
	/// Android path.
	/// </summary>
	public void OnClickPlayVideoBtn()
	{
		IosFreeVideoManager.PlayVideo (-3, 1, 10,
			delegate() {
				objRedPoint.SetActive(false);
			}
		);
	}
}

/// <summary>
/// Pairs an instantiated card with its ShopItemSc; ShopUI.items keeps only the shown cards.
/// </summary>
public class ShopItemInfo
{
    public GameObject obj;
    public ShopItemSc sc;
}
/// <summary>
/// Serializable so its references can be set in the inspector or by AutoFit. reset needs
/// ShopUI.instance to exist.
/// </summary>
[System.Serializable]
public class VipUI{
	public GameObject rlContent;
	public UIButton button;
	public LTAnimation anima;

	public UILabel labTitle;
	public UILabel labName;
	public UILabel labDiamond;
	public UILabel labShield;
	public UILabel labDoubleAttack;
	public UISprite spLogo;

	/// <summary>
	/// Plays the intro only when the animation is finished or stopped, so a running animation is
	/// not restarted; without an animation, the content is simply activated.
	/// </summary>
	public void tryShow(){
		if(anima!=null){
			if (anima.mStatus == LTAnimation.AnimaStatus.Finish || anima.mStatus == LTAnimation.AnimaStatus.Stop) {
				anima.startIntro (false);
			}
		}else{
			rlContent.SetActive (true);
		}
	}

	/// <summary>
	/// Negative remaining days means no active VIP: the price is shown and OnBuVip is attached to
	/// the button. Otherwise the day count is shown and the handler is detached.
	/// </summary>
	public void reset(){
		int vipRemainDay = DataController.instance.getVIPDaysRemain();
		if (vipRemainDay < 0) {
			labTitle.text = "20 元";
			EventDelegate.Add(button.onClick,ShopUI.instance.OnBuVip);
		}else{
			labTitle.text="剩余 "+vipRemainDay+" 天";
			EventDelegate.Remove(button.onClick,ShopUI.instance.OnBuVip);
		}
	}
}
