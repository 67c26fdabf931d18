/*
 * Implements PetInf so pet code can reach features outside the pet system. Most members forward
 * one call to the music managers, gift and payment managers, shop, channel activity panels or role
 * panels. The larger ones build the weapon preview, reopen the weapon page, run the pet gift
 * payment and grant every weapon stage before a role's current weapon. BuyAllPet and RspBuyAllPet
 * share tempGameLevel, which keeps the game level that is replaced by -20 during payment.
 */
using UnityEngine;
using System;
using LitJson;

/**
 * 实现外部的接口
 * 负责所有与宠物无关的功能的功能调用与绑定
 */
public class PetInfImpl : PetInf
{

	public void PlayDownloadRole()
	{
		UIMusicManager.instance.PlayDownloadRole(true);
	}

	public void PlayDownloadPet()
	{
		UIMusicManager.instance.PlayPetDowload(true);
	}
	
	public void PlaySelectPet(int petId)
	{
		UIMusicManager.instance.PlayPetSelect(petId, true);
	}
	
	public void PlayUpgradePet()
	{
		UIMusicManager.instance.PlayPetUpgraded(true);
	}

	public void PlaySkill(int skillId)
	{
		UIMusicManager.instance.PlayPetSkill(skillId, true);
	}

	public void PlayTenChouStart()
	{
		UIMusicManager2.instance.PlayStartTenChou (true);
	}

	public void PlayDanChouEnd()
	{
		UIMusicManager.instance.PlayStartDanChou (true);
	}

	public void PlayHeTi()
	{
		UIMusicManager.instance.PlayRoleGift (true);
	}

    public void PlayCheapBuyBtn()
    {
        UIMusicManager2.instance.PlayEffect(UIMusicManager2.instance.cheapBuyBtnAudio); 
    }
    
    public bool CanBuyWarriorGift()
    {
        return UIBigGiftsManager.instance.CanBuyWarriorGift();
    }

    public void MarkBuyWarriorGift()
    {
        UIBigGiftsManager.instance.MarkBuyWarriorGift();
    }


    public void OpenShop()
    {
        // Opens the shop 1000 above the current top panel's z value so it sits over every open
        // panel.
        ShopUI.Show(null, UIManager.instance.GetTopPanelZ() + 1000);
    }
	public int getWeaponId(int roleId)
	{
		return (int) RoleConfig.getRoleWeaponId(roleId);
	}

    public int getWeaponIndex(int roleId = -1)
    {
        // A negative roleId, including the default -1, falls back to the role selected in the UI.
        if (roleId < 0) roleId = DataController.instance.CurSelectRoleIdInUI; 
        return RoleConfig.getRoleWeaponIndex(roleId);
    }
	
	public void CheckWeaponDownLoad(int weaponId)
    {
		//if it's down loaded weapon
		
		if (!RoleModelManager.instance.HasRoleModel(weaponId)) 
		{
			RoleDownloadUI.Show((ItemID)weaponId,-1);
		}
	}
	
	
	public void showWeapon(int roleId, Transform parent)
	{
        // Iterates backwards over the children; Destroy is deferred to the end of the frame, so
        // the old children stay until then.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
        }
        
		//模型
		WeaponID weaponId = RoleConfig.getRoleWeaponId(roleId);
        WeaponProperty weaponVo = WeaponConfig.getWeaponVO((int)weaponId);
		
		GameObject obj = null;
		
		// The prefab is loaded from Resources under "Weapon/" plus the weapon's prefabName; if it
		// is missing, a sprite is built instead.
		GameObject weaponPrefab = Resources.Load("Weapon/"+weaponVo.prefabName, typeof(GameObject)) as GameObject;
		if(null != weaponPrefab)
		{
			obj = UnityEngine.Object.Instantiate(weaponPrefab) as GameObject;
			// The local values are read before reparenting and written back afterwards, so the
			// prefab keeps its own offset, scale and rotation under the new parent.
			Vector3 s = obj.transform.localScale;
			Vector3 p = obj.transform.localPosition;
			Vector3 r = obj.transform.localEulerAngles;
			obj.transform.parent = parent;
            NGUITools.SetLayer(obj, LayerMask.NameToLayer("UI2"));
			obj.transform.localPosition = p;
			obj.transform.localScale = s;
			obj.transform.localEulerAngles = r;
			UIMusicManager.instance.PlayWeapon((int)weaponId ,true);

            obj.SetActive(true);
			
		}
		else
		{
			obj=new GameObject();
			UISprite sp = null;
			// Roles with an id below 105 use OldHeroAtlas and the rest use NewHeroAtlas, judged by
			// the UI-selected role rather than the roleId argument.
			if(DataController.instance.CurSelectRoleIdInUI<105)
				sp = NGUITools.AddSprite(obj, SelectModePanel.instance.OldHeroAtlas, weaponVo.spriteName);
			else
				sp = NGUITools.AddSprite(obj, SelectModePanel.instance.NewHeroAtlas, weaponVo.spriteName);
			sp.MakePixelPerfect();
			if(null!=parent.gameObject.GetComponent<LTRotateGUI>())
			{
				parent.GetComponent<LTRotateGUI>().enabled =false;
			}
			
			Vector3 s = obj.transform.localScale;
			Vector3 p = obj.transform.localPosition;
			Vector3 r = obj.transform.localEulerAngles;
			obj.transform.parent = parent;
            NGUITools.SetLayer(obj, LayerMask.NameToLayer("UI2"));
			// A new object at the origin ends up at y=200 with scale doubled to 2.
			obj.transform.localPosition = new Vector3(p.x,p.y+200,p.z);
			obj.transform.localScale = s*2;
			obj.transform.localEulerAngles = r;
			UIMusicManager.instance.PlayWeapon((int)weaponId ,true);
			obj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides the weapon panel and resets its second step. It then reopens the panel directly when
	/// it was entered from a game level note. Otherwise it reopens from Game_LevelPanel or through
	/// the role panel's weapon page.
	/// </summary>
	public void refreshWeaponPage()
	{
        if (null != WeaponPropertyPanel.instance) WeaponPropertyPanel.instance.ClearSnowTag();
		UIManager.instance.HidePanel("WeapPropertyPanel", false);
		if (null != WeaponPropertyPanel.instance) WeaponPropertyPanel.instance.checkStep();
		if (null != WeaponPropertyPanel.instance) WeaponPropertyPanel.instance.mSencondStep = WeaponUpgradeStep.Step_None;
		if(null != WeaponPropertyPanel.instance && WeaponPropertyPanel.instance.isFromGameLevelNote)
		{
			WeaponPropertyPanel.Show(EnterWeaponFrom.Normal,null,WeaponPropertyPanel.instance.onBackEvt,false);
		}
		else
		{
			UIMusicManager.instance.PlayButton(true);
			if(ModelLevel_Gamelevel.self!=null&&ModelLevel_Gamelevel.self.isFromLevelToWeaponUI)
				WeaponPropertyPanel.Show(EnterWeaponFrom.Normal,"Game_LevelPanel",null,false);
			else
				RolePropertyPanel.instance.OnClickShowWeaponPage();
		}
	}
	int tempGameLevel;
	public void BuyAllPet(PayPos pos)
	{
		UIMusicManager.instance.PlayButton(true);
		// The current level is kept here and -20 is stored while the payment runs; RspBuyAllPet
		// puts the kept level back.
		tempGameLevel = GameDataManager.getVali(G_DataType.CUR_GAMELEVEL);
		GameDataManager.setVal(G_DataType.CUR_GAMELEVEL, -20);
		LogSender.SaveIntentPayInfo(PayReason.Gift, -2, -1, -1, pos, "");
        PaymentManager.instance.StartPayByTag(461, "petgift", 1, RspBuyAllPet);
	}
	
    /// <summary>
    /// The level is restored on every result, but the gift is marked as bought only when param1 is
    /// true.
    /// </summary>
    public void RspBuyAllPet(bool param1, int param2 ,int param3)
    {
        GameDataManager.setVal(G_DataType.CUR_GAMELEVEL, tempGameLevel);
		if(param1)PetManager.SharedPetManager().setPetGiftHasBought();
    }

	/// <summary>
	/// True when the selected role's current weapon has no next stage, meaning its
	/// nextLevelWeaponId is 0 or below.
	/// </summary>
	public bool isWeaponMax()
	{
		int weaponId = (int)RoleConfig.getRoleWeaponId(DataController.instance.CurSelectRoleIdInUI);

		Debug.LogError(DataController.instance.CurSelectRoleIdInUI);
		WeaponProperty wp = WeaponConfig.getWeaponVO(weaponId);
		bool ishave = wp.nextLevelWeaponId > 0;
		return !ishave;
	}
	/// <summary>
	/// Walks the weapon chain from the role's start weapon through nextLevelWeaponId until it
	/// reaches the current weapon. Each earlier stage is given a count of exactly 1 and its maximum
	/// level. For a chain A→B→C with C current, only A and B change. The walk stops early on a
	/// negative next id.
	/// </summary>
	public void UpdateBeforeWeapon(int roleId){
		int lastWeaponId = getWeaponId(roleId);
		RoleShownConfig roleConfig = RoleConfig.getRoleShownConfig(roleId);
		int tempWeaponId = roleConfig.startWeaponId;
		while(tempWeaponId!=lastWeaponId){
			Debug.LogError("Id : " + tempWeaponId + "\tWeaponId : " + lastWeaponId);
			Item item = ItemManager.instance.GetItem(tempWeaponId);
			WeaponProperty wp = WeaponConfig.getWeaponVO(tempWeaponId);
			if(item.Count != 1){
				// Adds 1 minus the count, so a count of 0 adds 1 and a count of 3 adds -2, leaving
				// exactly one.
				ItemManager.instance.AddItem(tempWeaponId,1 - item.Count);
			}
			Debug.LogError("武器的最高等级是：" + wp.maxLevel + "\t" + item.Level);
			if(item.Level != wp.maxLevel){
				// For example, level 2 with a maximum of 5 is upgraded by 3.
				ItemManager.instance.UpgradeItem(tempWeaponId, wp.maxLevel - item.Level);
				Debug.LogError("升级了武器：" + item.name + " 数量是：" + item.Count + "等级是：" + item.Level);
			}
			tempWeaponId = (int)wp.nextLevelWeaponId;
			if(tempWeaponId < 0)break;
		}
		GameEventDispatcher.dispatcherEvent("WeaponUpgradeEvent",new WeaponUpgradeEvent((WeaponID)lastWeaponId));
	}
	
	public void TryShowPaymentNote(UILabel lab, float price)
	{
        DataController.instance.TryShowPaymentNote(lab, price, 1);
	}
	
	public void OpenChannelActivitySuperEgg()
	{
		// The tip number is set to 5 only when the egg reward UI exists.
		if(EggRewardUI.instance!=null)EggRewardUI.instance.numInTip =5;
		UIChannelActivityMainPanel.instance.OnGetEgg(false);
	}
	
	public void ChannelActivityShiLianChouRetry()
	{
		UIChannelActivityMainPanel.instance.Retry(false);
	}
	
    public bool NeedChangeSummonToUnLock()
    {
        return DataController.instance.NeedChangeSummonToUnLock();
    }

    public void ShowLuckyComeAni()
    {
        LuckyComeAni.Show();
    }
	
	//首冲他
	public void PetActivity()
	{
		if(null!=RolePropertyPanel.instance){
			RolePropertyPanel.instance.RefreshActitvityPet();
		}
	}
	//是运营商不
	public bool isYunYingShang()
	{
		return DataController.instance.isYunYingShang ();
	}
	//刷新Role页面宠物模型
	public void RefreshRoleUIPetModel()
    {
		if (null != RolePropertyPanel.instance) RolePropertyPanel.instance.RefreshActitvityPet();
	}
	
	//PVE的宠物下载完成了，可以快捷施放
	public void PVEPetDownloadResult()
    {
		// Runs only when the PVE select panel exists and is active in the hierarchy.
		if(UIPVESelect.instance != null && UIPVESelect.instance.gameObject.activeInHierarchy)
		{
			UIPVESelect.instance.DownFinishToHelp();
		}
	}
}
