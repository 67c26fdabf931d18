using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rewards of an egg draw, shown in front of OpenEggUI: each reward flies from the egg's
/// place to its cell. The items are already granted by the caller. "Again" draws the same egg
/// once more (in the channel activity, through the activity's own draw); closing runs the
/// caller's close callback (OpenEggUI.RefreshThis). numInTip is the number the tip line shows.
/// For a weapon-page draw the page also shows the weapon fragments owned against those needed.
/// </summary>
public class EggRewardUI : MonoBehaviour
{
	public const string Name = "EggRewardUI";
	private const int COLUMNS = 5;
	private const float CELL_WIDTH = 150f;
	private const float CELL_HEIGHT = 160f;

	public static EggRewardUI instance;

	public GameObject itemModel;
	public Transform rlItems;
	public UILabel labTip;
	public UILabel labPrice;
	public UILabel labFragment;
	public GameObject objFree;

	[HideInInspector]
	public int numInTip;
	[HideInInspector]
	public bool isChannelActivity;

	private PayConfigItem mConfig;
	private CallBack_Void mCallback;
	private List<GameObject> mItems = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public static void Show(OpenEggFrom from, PayConfigItem config, List<Item> items, int requireItemId, int fragmentId, int fragmentCount, Vector3 center, CallBack_Void callback, bool isFree = false)
	{
		UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 500);
		instance.RefreshPage(from, config, items, fragmentId, fragmentCount, center, callback, isFree);
	}

	private void RefreshPage(OpenEggFrom from, PayConfigItem config, List<Item> items, int fragmentId, int fragmentCount, Vector3 center, CallBack_Void callback, bool isFree)
	{
		mConfig = config;
		mCallback = callback;
		labTip.text = numInTip.ToString();
		objFree.SetActive(isFree);
		if (config.priceInCoin > 0)
			labPrice.text = config.priceInCoin.ToString();
		else if (config.priceInDiamond > 0)
			labPrice.text = config.priceInDiamond.ToString();
		else
			labPrice.text = config.priceInMoney + "元";

		labFragment.gameObject.SetActive(from == OpenEggFrom.Weapon_Page);
		if (from == OpenEggFrom.Weapon_Page)
			labFragment.text = ItemManager.instance.GetItem(fragmentId).Count + "/" + fragmentCount;

		foreach (GameObject obj in mItems)
			Destroy(obj);
		mItems.Clear();
		int rows = (items.Count + COLUMNS - 1) / COLUMNS;
		for (int i = 0; i < items.Count; i++)
		{
			GameObject obj = Instantiate(itemModel) as GameObject;
			obj.transform.parent = rlItems;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			mItems.Add(obj);
			int row = i / COLUMNS;
			int column = i % COLUMNS;
			int inRow = Mathf.Min(COLUMNS, items.Count - row * COLUMNS);
			Vector3 endPos = new Vector3((column - (inRow - 1) / 2f) * CELL_WIDTH, ((rows - 1) / 2f - row) * CELL_HEIGHT, 0);
			EggRewardItem script = obj.GetComponent<EggRewardItem>();
			script.BindData(items[i], DataController.GetAtlasByName(items[i].spriteName));
			script.ShowAnima(center, endPos, 800f, 2000f, 0.05f * i);
		}
	}

	public void OnClickAgain()
	{
		UIManager.instance.HidePanel(Name, false);
		if (isChannelActivity)
		{
			PetManager.SharedPetManager().mInf.OpenChannelActivitySuperEgg();
		}
		else
		{
			OpenEggUI.instance.OnGetEgg(mConfig == OpenEggUI.instance.SuperCfgVO ? EggType.Advanced : EggType.Normal);
		}
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(Name, false);
		if (null != mCallback)
		{
			CallBack_Void callback = mCallback;
			mCallback = null;
			callback();
		}
	}
}
