/*
 * Offers the player a weapon after a level. Show opens the panel, and ShowPage fills in the name,
 * the price label and a cached 3D preview while subscribing to payment results and upgrade events.
 * Buying goes through dealBuy. A successful payment for request 216 or 272 calls dealBuy again
 * with force set. The panel closes itself once an upgrade event names the shown weapon. OnClose
 * removes both handlers and moves on to the level-over or score panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectWeaponUI : MonoBehaviour
{
	const string Name="CollectWeaponUI";
	public static CollectWeaponUI instance;
	public UILabel labName;
	public UILabel labRate;
	public UILabel labPayAnnotate;
	public Transform rlModelContainer;
	/// <summary>
	/// Preview models keyed by weapon id; each one is instantiated once and after that only
	/// switched on and off.
	/// </summary>
	Dictionary<int,GameObject> models=new Dictionary<int, GameObject>();
	/// <summary>
	/// Weapon id of the current page. dealBuy and the upgrade listener read this rather than
	/// weapon, because dealBuy may replace weapon with the previous weapon.
	/// </summary>
	int noteWeaponId;
	public UISprite spfinger;

	WeaponProperty weapon;
	void Awake () {
		instance = this;
	}
	void OnEnable () {
		// Random.Range with ints excludes the maximum, so the shown share is 40 to 79 and changes
		// each time the panel is enabled.
		int percent=UnityEngine.Random.Range(40,80);
		labRate.text=percent+"%的小伙伴已经拥有";

		bool dataOn = ServerData.GetBoolParam ("ShowArmorHeroSomeFingers", false);

		bool isHuaWei = GameDataManager.getCurrentChannel () == GameChannel.huawei;

		spfinger.gameObject.SetActive (dataOn && !isHuaWei);

	}

	public static void Show(int weaponId){
		UIManager.instance.ShowPanel (Name, 0);
		instance.ShowPage (weaponId);
	}

	void ShowPage(int weaponId){
		PaymentManager.instance.onPayResult+=OnPayResult;
		GameEventDispatcher.addListener("ItemUpgradeEvent",OnUpgradeListener);

		weapon = WeaponConfig.getWeaponVO (weaponId);
		noteWeaponId = weaponId;

		int configId = -1;
		// Index 0 uses the direct-purchase config and any other index uses the one-key-upgrade
		// config. A coin price wins over a diamond price, and diamond over money; if none is
		// positive, the label keeps its old text.
		if (weapon.Index == 0) {
			configId = weapon.callPayConfigId;
		} else {
			configId = weapon.oneKeyUpgradeConfigId;
		}
		PayConfigItem payConfig = PayConfigManager.getPayConfig (configId);
		if (payConfig != null) {
			if (payConfig.priceInCoin > 0)
				labPayAnnotate.text = payConfig.priceInCoin + "金币购买";
			else if (payConfig.priceInDiamond > 0)
				labPayAnnotate.text = payConfig.priceInDiamond + "钻石购买";
			else if (payConfig.priceInMoney > 0)
				labPayAnnotate.text = payConfig.priceInMoney + "元购买";
		} 
		labName.text = weapon.weaponName;

		foreach (int key in models.Keys) {
			models [key].gameObject.SetActive (false);
		}
		GameObject model;
		if (models.ContainsKey (weapon.weaponId)) {
			model=models[weapon.weaponId];
		} else {
			Object obj = Resources.Load ("Weapon/"+weapon.prefabName, typeof(GameObject));
			if (null != obj)
				model = GameObject.Instantiate (obj as GameObject) as GameObject;
			else
				model = GameObject.Instantiate (RoleModelManager.instance.LoadWeaponPrefab (weapon.weaponId)) as GameObject;
			Vector3 tmpScd = model.transform.localScale;
			Vector3 tmpRt = model.transform.localEulerAngles;
			// Setting parent keeps the world transform, so scale and rotation are saved first and
			// restored as local values afterwards.
			model.transform.parent = rlModelContainer;
			NGUITools.SetLayer(model,LayerMask.NameToLayer("UI2"));
			model.transform.localScale = tmpScd;
			model.transform.localPosition = new Vector3 (0, -60, 0);
			model.transform.localEulerAngles = tmpRt;
			models.Add (weaponId, model);
		}
		model.SetActive (true);
	}

	public void OnClose(){
		UIManager.instance.HidePanel (Name, false);
		PaymentManager.instance.onPayResult-=OnPayResult;
		GameEventDispatcher.removeListener("ItemUpgradeEvent",OnUpgradeListener);

		int petId = GameDataManager.getVali ((G_DataType)105, false);
		if (petId!=-1) {
			GameLevelOverUI.Show ();
		}else{
			UIManager.instance.ShowPanel ("ScoreCountUI", 0);
		}

	}
	public void OnBuy(){
		dealBuy (false);
	}

	void dealBuy(bool force){
		weapon=WeaponConfig.getWeaponVO(noteWeaponId);
		int tmpIndex = weapon.Index;
		bool canSweep = false;
		bool buyDirectly = false;
		int id = 0;
		if (tmpIndex == 0) {
			buyDirectly = true;
			canSweep = false;
			id = 216;
		} else {
			buyDirectly = false;
			canSweep = true;
			id=272;
			// For a non-zero index the purchase is an upgrade, so the previous weapon in the chain
			// is passed to dealPay by ref.
			int preWeaponId = WeaponConfig.preWeaponId (weapon.weaponId);
			weapon = WeaponConfig.getWeaponVO (preWeaponId);
		}
		LogSender.SaveIntentPayInfo(PayReason.StoreBuyItem,weapon.weaponId , 1, 18, PayPos.CollectWeaponUI, "");
		bool ok = WeaponUpgradeController.dealPay (id,force , false, canSweep, buyDirectly, ref weapon, null);
	}

	public void OnUpgradeListener(object sender,GameEvent evt){
		ItemUpgradeEvent _evt=(ItemUpgradeEvent)evt;
		if ((int)_evt.itemId == noteWeaponId) {
			OnClose ();
		}
	}
	public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
	{
		if (resultCode == 1)
		{
			switch(requestCode){
			case 216:
			case 272:
				UIManager.instance.showAlertTip ("恭喜你永久拥有了该武器");

				dealBuy (true);
				break;
			}
		}
	}
}
