/*
 * Panel that lists exchange offers in a vertical scroller. Start loads the exchange_config list
 * and creates one ExchangeItemUI row per entry, stacked downward, and passes their total height to
 * the scroller. When that config is reported as updated, all rows are destroyed and rebuilt.
 * OnEnable rebinds the existing rows so that counts are current. The static instance lets rows
 * trigger this refresh after an exchange.
 */
using UnityEngine;
using System.Collections.Generic;

public  class ExchangeUI : MonoBehaviour,Scrollable {

	public const string Name="ExchangeUI";
	private const string File_Name="exchange_config";
	/// <summary>
	/// Set in Awake. If several panels exist, the last one awakened wins.
	/// </summary>
	public static ExchangeUI instance;
	public Transform tranContainer;
	public LTScroller mScroller;
	public GameObject itemModel;
	private List<ExchangeItem> lstExcItemVO = new List<ExchangeItem>();//物品列表
	private List<ExchangeItemUI> lstExcItemUIVO = new List<ExchangeItemUI>();


	private float mContainerHeight=0;//滚动条长度
	private	float startY = 290f; //起始坐标
	private	float itemHeight = 215f; // 行间距
	
	void Awake(){
		instance = this;
		mScroller.setTarget( this ) ;
	}

	void OnEnable(){
		// OnEnable can run before Start, so on the first enable there are no rows yet and this
		// does nothing.
		Refresh();
	}
	// Use this for initialization
	void Start ()
	{
		LoadExchangeItemData();
		initExchangeItemUIList();
	}

	public void LoadExchangeItemData ()
	{
		FileUtil.loadConfig<List<ExchangeItem>>(File_Name, ref lstExcItemVO, OnCfgUpdateResult);	
	}
	
	private void OnCfgUpdateResult( string cfgName)
	{
		// Update notices for other config files are ignored.
		if(File_Name==cfgName){
			for (int i = 0; i < lstExcItemUIVO.Count; i++)
			{
				Destroy(lstExcItemUIVO[i].gameObject);
			}
			lstExcItemUIVO.Clear();
			// The height is reset, because initExchangeItemUIList adds to it rather than assigning
			// it.
			mContainerHeight = 0;
			LoadExchangeItemData();
			initExchangeItemUIList();
		}
	}
	
	private void initExchangeItemUIList()
	{
		int length=lstExcItemVO.Count;
		for (int i = 0; i < length; i++)
		{			
			ExchangeItem info = lstExcItemVO[i];
			GameObject itemGO = Instantiate (itemModel) as GameObject;
			itemGO.transform.parent = tranContainer;
			// Row i sits at 290 - 215*i, so the first three rows are at 290, 75 and -140.
			itemGO.transform.localPosition = new Vector3 (0, startY - i * itemHeight, 0);
			itemGO.transform.localScale = Vector3.one;
			ExchangeItemUI itemVo = itemGO.GetComponent<ExchangeItemUI> ();
			itemVo.bindData (info);
			lstExcItemUIVO.Add (itemVo);
			mContainerHeight += itemHeight;
		}
		// The scroller's collider spans count * 215. For example, six rows give 1290.
		mScroller.generalCollider(mContainerHeight);
	}

	public void Refresh(){
		int length=lstExcItemUIVO.Count;
		for (int i = 0; i < length; i++)
		{	
			// Rows are matched to data by index, which holds because both lists are built from the
			// same loop.
			lstExcItemUIVO[i].bindData (lstExcItemVO[i]);
		}
	}

	public void OnClose(){
		UIManager.instance.HidePanel (Name);
	}

	public float getContainerSize(){
		return mContainerHeight ;
	}

	public bool isHorizon(){
		return false;
	}
	public void  onScroller( float rate ){
	}


	/// <summary>
	/// Writes a default config of six offers. Entry i costs costs[i] of item 1040+i and gives
	/// rewards[i]; for example, entry 2 trades 50 of item 1042 for PET_T.
	/// </summary>
	public static void  crateDeaultConfig(){
		List<ExchangeItem> cfgLst=new List<ExchangeItem>();
		ItemID[] rewards={ ItemID.PET_FOREST, ItemID.WEAPON_SNIPER, ItemID.PET_T, ItemID.WEAPON_GRENADE, ItemID.ARENA_WIN, ItemID.PET_SAG};
		int[] costs={ 20, 30, 50, 80, 100, 200};
		for(int i=0,length=rewards.Length;i<length;i++){
			ExchangeItem item=new ExchangeItem();
			item.itemId=1040+i;
			item.rewardItemId=(int)rewards[i];
			item.amount=costs[i];
			cfgLst.Add(item);
		}
		FileUtil.writeConfigToFile<List<ExchangeItem>> (File_Name, cfgLst);
	}
}
