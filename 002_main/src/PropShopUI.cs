/*
 * Builds the prop shop list by creating one row per PropShopItem, with name, description, held
 * count and price. Rows are stacked vertically, and the total height is passed to LTScroller,
 * whose scroll position drives a slider. The game is paused while the panel is enabled. Buying
 * either deducts coins or diamonds and grants the items at once, or starts a payment; a successful
 * request 410 re-enters OnBuyItem with force. Item count change events refresh every row's count
 * label.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropShopItemUI : MonoBehaviour {
	
	private PropShopItem bindItem;
	
	public UILabel labName;
	public UISprite spLogo;
	public UILabel labDesc;
	public UILabel labNums;
	public UISprite spCurrencyLogo;
	public UILabel labPrice;
	
	/// <summary>
	/// The price shown follows the order coin, then diamond, then money; only the first positive
	/// price is displayed. If none is positive, the price widgets keep their prefab state.
	/// </summary>
	public void Initialize(PropShopItem item){
		bindItem = item;
		Item itemTmp = ItemManager.instance.GetItem (item.itemId);
		labName.text = itemTmp.name;
		labDesc.text = itemTmp.description;
		spLogo.spriteName = itemTmp.spriteName;
		spLogo.MakePixelPerfect ();

		PayConfigItem mItem = PayManager.getConfig (bindItem.payConfigId);
		if (mItem.priceInCoin > 0) {
			spCurrencyLogo.gameObject.SetActive (true);
			spCurrencyLogo.spriteName = "coin";
			labPrice.text = mItem.priceInCoin.ToString ();
		} else if (mItem.priceInDiamond >0) {
			spCurrencyLogo.gameObject.SetActive (true);
			spCurrencyLogo.spriteName = "demon";
			labPrice.text = mItem.priceInDiamond.ToString ();
		}else if (mItem.priceInMoney > 0) {
			spCurrencyLogo.gameObject.SetActive (false);
			labPrice.text = mItem.priceInMoney+"元";
		}

		Refresh ();
	}
	
	public void Refresh(){
		Item item = ItemManager.instance.GetItem(bindItem.itemId);
		// Item id 0 always shows a count of "0".
		if (bindItem.itemId == 0) {
			labNums.text = "0";
		} else {
			labNums.text = item.Count.ToString();
		}
	}

	public void OnBuy(){
		PropShopUI.instance.OnBuyItem (bindItem);
	}
}


public class PropShopItemInfo{
	public  GameObject obj;
	public  PropShopItemUI sc;
}

public class PropShopUI : MonoBehaviour, Scrollable {

	public const string Name = "PropShopUI";
	public static PropShopUI instance;
	
	public GameObject rlContainer;
	public GameObject itemModel;
	public Transform spSlider;
	/// <summary>
	/// Padding of 120 plus 220 per row. For example, 3 items give 780.
	/// </summary>
	private float mContainerHeight;
	
	private float startX=0;
	private float startY=280;
	private float itemHight = 220;
	
	public float sliderStartY = 282;
	public float sliderEndY = -290;
	public float sliderHeight = 572;
	public LTScroller mScorller;
	
	private List<PropShopItemInfo> models = new List<PropShopItemInfo> ();

	private List<PropShopItem> items;

	private PropShopItem selectItem;

	/// <summary>
	/// The scroller target is set here, before LTScroller.Start reads it. Both subscriptions are
	/// removed in OnDestroy.
	/// </summary>
	void Awake(){
		instance = this;
		mScorller.setTarget (this);

		PaymentManager.instance.onPayResult += OnPayResult;

		GameEventDispatcher.addListener ("ItemCountChangeEvent", onItemAddEvent);
	}

	/// <summary>
	/// The game stays paused while the shop is visible.
	/// </summary>
	void OnEnable(){
		LTUIInterface.instance.setGameRunPause (true);
	}

	void OnDisable(){
		LTUIInterface.instance.setGameRunPause (false);
	}

	void OnDestroy(){
		PaymentManager.instance.onPayResult -= OnPayResult;
		GameEventDispatcher.removeListener ("ItemCountChangeEvent", onItemAddEvent);
	}
	
	void Start () {
		items = PropManager.getInstance ().getItems ();
		InitModes ();
		// The rows must be built first, so that the collider gets the final height.
		mScorller.generalCollider (mContainerHeight);
	}
	
	/// <summary>
	/// 按照内容，构造内部的数据类
	/// </summary>
	private void InitModes(){
		mContainerHeight = 120;
		int iLength = items.Count;
		models = new List<PropShopItemInfo>();
		for(int i=0; i < iLength; i++){
			PropShopItem item = items[i];
			
			PropShopItemInfo model = new PropShopItemInfo();
			model.obj = GameObject.Instantiate(itemModel) as GameObject;
			model.sc = model.obj.GetComponent<PropShopItemUI>();
			model.obj.transform.parent = rlContainer.transform;
			// Rows are placed from y 280 downward in 220 steps: 280, 60, -160, and so on.
			model.obj.transform.localPosition = new Vector3(startX, startY - itemHight*i);
			model.obj.transform.localScale = Vector3.one;
			
			model.sc.Initialize(item);
			
			models.Add(model);
			
			mContainerHeight += itemHight;
		}
	}
	
	
	private void RefreshPage(){
		int iLength = models.Count;
		for(int i = 0; i < iLength; i++){
			models [i].sc.Refresh();
		}
	}
	
	public void OnClose(){
		UIManager.instance.HidePanel(Name);
	}
	
	/// <summary>
	/// 获取内容层的大小
	/// </summary>
	/// <returns>The container size.</returns>
	public float getContainerSize(){
		return mContainerHeight;
	}
	
	/// <summary>
	/// 是否是纵向结构
	/// </summary>
	/// <returns><c>true</c> if this instance is horizon; otherwise, <c>false</c>.</returns>
	public bool isHorizon(){
		return false;
	}

	/// <summary>
	/// 根据滚动的效果，设置滚动条
	/// </summary>
	/// <param name="panelSize">Panel size.</param>
	public void onScroller(float panelSize){
		// The scroll fraction is mapped onto the slider track and clamped to
		// sliderEndY..sliderStartY. For example, with container 780, panel 580 and y 100, dis is
		// 0.5 and yyy = 282 - 0.5*572 = -4.
		float dis = (rlContainer.transform.localPosition.y/(this.mContainerHeight - panelSize));
		float yyy = this.sliderStartY - dis*this.sliderHeight;
		if(yyy > this.sliderStartY){
			yyy = this.sliderStartY;
		}else if(yyy < this.sliderEndY){
			yyy = this.sliderEndY;
		}
		
		spSlider.transform.localPosition = new Vector3(0, yyy, 0);
	}

	/// <summary>
	/// Coins are tried first, then diamonds. If the currency can be deducted, the items are
	/// granted, the SDK is told, and the method returns.
	/// </summary>
	public void OnBuyItem(PropShopItem item, bool force = false){
		this.selectItem = item;

		PayConfigItem payItem = PayManager.getConfig (item.payConfigId);
		
		// The purchase intent is logged before any branch, including the retries that come from
		// OnPayResult.
		LogSender.SaveIntentPayInfo((PayReason)1, item.itemId, 1, 13, (PayPos)10, "");
		
		int costPrice = 0;
		ItemID costItemId = 0;
		
		if (payItem.priceInCoin > 0) {
			costItemId = ItemID.GNum;
			costPrice = payItem.priceInCoin;
		} else if (payItem.priceInDiamond > 0) {
			costItemId = ItemID.DNum;
			costPrice = payItem.priceInDiamond;
		}
		
		if (costItemId != ItemID.UNKNOWN) {
			if (ItemManager.instance.UseItem (costItemId, costPrice)) {
				Item tmpItem = ItemManager.instance.GetItem (item.itemId);
				SDKManager.instance.sdkInstance.buy (tmpItem.name, 1, "2", costPrice);

				if (item.itemId != 0) {
					ItemManager.instance.AddItem (item.itemId, item.nums);
				}
				return;
			}
		}

		// Money-priced items: with force (the payment has already succeeded) the items are
		// granted. Otherwise a payment starts, with request 411 for item id 0 and 410 for any
		// other item.
		if (payItem.priceInMoney > 0) {
			if (force) {
				if (item.itemId != 0) {
					ItemManager.instance.AddItem (item.itemId, item.nums);
				}
			} else {
				if (item.itemId == 0) {
					PaymentManager.instance.StartPay (411, costItemId, 1, (ChargeType)4);
				} else {
					PaymentManager.instance.StartBuyItem (410, (ItemID)item.itemId, 1);
				}
			}
		} else {
			// Not enough currency. A forced retry stops silently; otherwise a shortage tip is
			// shown and a purchase is opened.
			if (force) {
				return;
			}
			
			if (payItem.priceInCoin > 0) {
				UIManager.instance.showAlertTip ("金币不足");
			} else {
				UIManager.instance.showAlertTip ("钻石不足");
			}
			if (item.itemId == 0) {
				PaymentManager.instance.StartPay (411, ItemID.UNKNOWN, 1, (ChargeType)4);
			} else {
				PaymentManager.instance.StartBuyItem (410, costItemId, 70);
			}
		}
	}

	/// <summary>
	/// Only resultCode 1 is handled. A success for request 410 retries the stored selection with
	/// force, so a currency purchase leads to a new deduction attempt and a money purchase grants
	/// the item. Request 411 does nothing here.
	/// </summary>
	public void OnPayResult (int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData){
		if (resultCode == 1) {
			if (requestCode == 410) {
				OnBuyItem (this.selectItem, true);
			} else if (requestCode == 411) {
				
			}
		}
	}

	private void onItemAddEvent(object sender, GameEvent evt) {
		RefreshPage ();
	}
}
