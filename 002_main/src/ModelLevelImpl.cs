/*
 * Bridges the level screens to game data and payments: it quotes prices, runs paid weapon,
 * enchant, pet and role upgrades, builds the hint shown after a level, and opens the matching shop
 * and upgrade panels. Upgrades started through PaymentManager.StartOneUpgrade report back through
 * a lambda. Diamond purchases started through StartBuyItem report back through OnPayResult, which
 * matches the request code to a callback field stored beforehand. GetCurLevelShowIndex remembers
 * the hint it chose, and ClickForAccept_Intensify_Update later acts on it, so the hint must be
 * built before the click is handled. The rest forwards calls to sound, video, training, trophy and
 * panel managers.
 */
using UnityEngine;
using System;



//NGUI调用此类
//与SSANIM调用这里的类直接交互。
//新版Connector BeContactedClass
public class ModelLevelImpl : ModelLevel_Game_UI_Connector
{
	/// <summary>
	/// Callback for the purchase started by OnToolsAdd (request code 481). Each new call overwrites
	/// it, so only the latest caller is notified.
	/// </summary>
	private CallBack_Void onPayForPhyback;

	/// <summary>
	/// The hint chosen by the last GetCurLevelShowIndex call, read when the player accepts that
	/// hint.
	/// </summary>
	private NoticeItem mLastItem;
	/// <summary>
	/// Panel hidden by ClickForAccept_Intensify_Update, shown again by OnBack when the opened panel
	/// closes.
	/// </summary>
	private string Name;
	/// <summary>
	/// Callback for payForStars (request code 430). It receives true or false together with the two
	/// -1 placeholders.
	/// </summary>
	private CallBack_Void_BII payForStarCallback = null;
	/// <summary>
	/// Callback for BuyPhysic (request code 480). It runs only when the payment succeeds.
	/// </summary>
	private CallBack_Void callbackForPhysic = null;

	

	public ModelLevelImpl()
	{
		
        // Subscribing here means every payment result from PaymentManager reaches OnPayResult for
        // the whole life of this object.
        PaymentManager.instance.onPayResult += OnPayResult;
    }

    public void PlayChiristmasActivitySound(EActivityVoiceType eType, bool play = true)
    {
        UIMusicManager.instance.PlayActivityLevelVoice(eType, play);
    }

    public void PlayAnimEffect(int index)
    {
        UIMusicManager.instance.PlaySprineBossVoice(index);
    }
	/// <summary>
	/// type:0 英雄商店， 1 宠物商店 ， 2 合成商店（关卡面板不存在）， 3 武器一键升级 ， 4宠物一键升级；5武器一键升级；6角色一键升级
	/// </summary>
	/// <param name="nType"></param>
	/// <returns></returns>
	public float GetOcaserHelpPrice(int nType)
	{
		// Each type reads a different pay config and returns its money price. Type 2 and any
		// unknown type return 0.
		switch(nType)
		{
			case 0:
				RoleShownConfig roleshow0 = RoleConfig.getRoleShownConfig(GetCurRoleID());
				PayConfigItem payItem0 = PayManager.getConfig(roleshow0.wakeUpPayConfigId);
				return payItem0.priceInMoney;
			case 1:
				// The pet shop price always comes from pet 32's unlock config, not from the
				// current pet.
				Pet petInfo1 = PetManager.SharedPetManager().getPet((ItemID)32);
				PayConfigItem payItem1 = PayConfigManager.getPayConfig(petInfo1.unlockPayConfigId);
				return payItem1.priceInMoney;
			case 2:
				return 0;
			case 3:
				// Type 3 uses the role's weapon at index 0, while type 5 uses the role's current
				// weapon.
				int curroleweaponId_1 = RoleConfig.getRoleWeaponIdByIndex(GetCurRoleID(), 0);
				WeaponProperty vo_1 = WeaponConfig.getWeaponVO(curroleweaponId_1);
				PayConfigItem payItem3 = PayConfigManager.getPayConfig(vo_1.oneKeyUpgradeConfigId);
				return payItem3.priceInMoney;
			case 4:
                int petId = GameDataManager.getCurrentPetId();
                // A negative current pet id means there is no pet, so no price is quoted.
                if (petId < 0) return 0;
                else
                {
                    // Ids below 31 are shifted up by 31 before lookup, so pet 2 is read as 33.
                    // isPetOneKeyUpgradable and OneKeyUpgradePet apply the same shift.
                    if (petId < 31)
                        petId += 31;
                    Pet petInfo = PetManager.SharedPetManager().getPet((ItemID)petId);
                    // The evolve data for the pet's current level holds the quick-evolve pay
                    // config whose price is returned.
                    EvolveInfo evolveInfo = PetManager.SharedPetManager().getEvolutionData((ItemID)petId, petInfo.m_Level);
                    PayConfigItem payItem = PayConfigManager.getPayConfig(evolveInfo.quickEvolvePayConfigId);
                    return payItem.priceInMoney;
                }
			case 5:
				WeaponProperty vo_2 = WeaponConfig.getWeaponVO(GetCurRoleWeaponID());
				PayConfigItem payItem5 = PayConfigManager.getPayConfig(vo_2.oneKeyUpgradeConfigId);
				return payItem5.priceInMoney;
			case 6:
				RoleShownConfig roleshow6 = RoleConfig.getRoleShownConfig(GetCurRoleID());
				PayConfigItem payItem6 = PayManager.getConfig(roleshow6.oneKeyPayConfigId);
				return payItem6.priceInMoney;
		}
		return 0;
	}

	//Game
	//和SSANIM交互
	public	void	resetPetSKillIconOnly()
	{
		//重置只更新技能图标。
        GameRunUI.instance.resetPetSKillIconOnly();
    }

	public	void PlayOcaserHelpBtnBack_()
	{
		GameRunUI.instance.PlayOcaserHelpBtnOutFromScreen();
	}

	/// <summary>
	/// Gives the role that most methods here act on.
	/// </summary>
	public int GetCurRoleID()
	{
		// With AT_NEWBIE at 0 the role chosen in the UI is used. Otherwise the role stored in game
		// data is used.
		if(GameDataManager.getVali(G_DataType.AT_NEWBIE) == 0)
		{
			return DataController.instance.CurSelectRoleIdInUI;
		}
		else
		{
			return GameDataManager.getVali(G_DataType.Current_Role_ID);
		}
	}
	
	public string GetCurRoleWeaponName()
	{
		// Returns an empty string when the weapon has no item entry.
		int weaponId = GetCurRoleWeaponID();
		var item = ItemManager.instance.GetItem(weaponId);
		if (item == null)
			return "";
		return item.name;
	}
	
	public int GetCurRoleWeaponID()
	{
		int roleId = GetCurRoleID();
		return (int)RoleConfig.getRoleWeaponId(roleId);
	}
	
	/// <summary>
	/// 0 当前关卡定义的极限值属性  1  新手引导极限属性 2玩家角色当前极限值属性
	/// </summary>
	/// <returns></returns>
	public int GetCurBossTouchAttack(int ntype)
	{
		// Type 0 and type 1 are fixed values. Type 2 reads the current role's level info and falls
		// back to 10 when none exists. Any other type gives 0.
		if(0 == ntype)
			return 180;
		else if(1 == ntype)
			return 50;
		else if(2 == ntype)
		{
			int roleId = GetCurRoleID();
			RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo(roleId, -1);
			if(null == levelInfo)
				return 10;
			return levelInfo.TouchAttack;
		}
		return 0;
	}
	
	
	public UIAtlas GetOcaserHelpRoleSpriteAtlas()
	{
		int nid = GetCurRoleID();
		// Only role 105 uses the old hero atlas. GetOcaserHelpRoleSpriteName makes the same test
		// for its sprite name.
		if(5 == nid - 100)
			return SelectModePanel.instance.OldHeroAtlas;
		return SelectModePanel.instance.NewHeroAtlas;
	}

	public string GetOcaserHelpRoleSpriteName()
	{
		int nid = GetCurRoleID() - 100;
		if(5 == nid)
			return "enter_hero2_icon";
		return "enter_hero6_icon";
	}

	public void ActivePet(int petID)
	{
		// The id is stored first and the skill bar is rebuilt with that pet's atlas before
		// PetManager activates the pet.
		GameDataManager.setVal(G_DataType.Current_Pet_ID,petID);
		GameRunUI.instance.mUISKillManager.init(petID , GameRunUI.instance.getAtlas(petID));
		PetManager.SharedPetManager().ActivatePet(petID);
	}

	//NOTICE
	//购买当前角色的武器。
	public void BuyCurRoleWeapon(CallBack_Void_B call)
	{
		// Reads the role from GameDataManager.getCurrentRoleId rather than GetCurRoleID.
		int weaponId = (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId());
		Debug.Log("weaponId  = " + weaponId);
		WeaponProperty wprop = WeaponConfig.getWeaponVO(weaponId);
        PayConfigItem item = PayManager.getConfig(wprop.callPayConfigId);

        LogSender.SaveIntentPayInfo(PayReason.NOTICE_BUY, weaponId, (int)PaymentChannel.DIAMOND_PAY, (int)PAYMENT_TYPE.WEAPON, PayPos.Pos_Game_Level);
        // Only on success is the bought weapon made current, with switch index 1, and the UI told
        // to refresh. The caller hears nothing on failure.
        WeaponUpgradeController.dealPay(215, false, false, false, true, ref wprop, (bool result) =>
		{
			if(result)
			{
				GameDataManager.setVal(G_DataType.Current_Weapon_Gid, weaponId);
				GameDataManager.setVal(G_DataType.WEAPON_SWITCH_Index, 1);
				LTUIInterface.instance.getInterface().OnUpgrade(2);
				call(result);
			}
		});
	}

	//是否可以强化武器
	public bool IsWeaponEnchantable()
	{       
        // Always uses the role selected in the UI, whatever the AT_NEWBIE flag is.
        int curroleId = DataController.instance.CurSelectRoleIdInUI;
        int weaponId = (int)RoleConfig.getRoleWeaponId(curroleId);
		
		WeaponProperty wprop = WeaponConfig.getWeaponVO(weaponId);
		// The Dictionary indexer throws KeyNotFoundException if this weapon has no enchant config.
		WeaponEnchantConfig enchantConfig = WeaponEnchantManager.instance.WeaponEnchantConfigDict[wprop.weaponId];
		WeaponEnchantInfo enchantInfo = new WeaponEnchantInfo(enchantConfig);
		enchantInfo.CheckEnchantStep();
		// True only when the step computed by CheckEnchantStep is Normal.
		return EnchantStep.Normal == enchantInfo.curEnchantStep;
	}

	//武器是否可以直接oneKey升级
	public bool isWeaponOneKeyUpgradable()
	{
        int curroleId = DataController.instance.CurSelectRoleIdInUI;
        int weaponId = (int)RoleConfig.getRoleWeaponId(curroleId);
        WeaponProperty wprop = WeaponConfig.getWeaponVO(weaponId);
        // A weapon can be one-key upgraded when it has a next-level weapon, meaning
        // nextLevelWeaponId is non-zero.
        return (0 != wprop.nextLevelWeaponId);
	}

	public bool isPetOneKeyUpgradable()
	{
		int petID = GameDataManager.getCurrentPetId();
        if (petID < 0) return false;
        if (petID < 31)
            petID += 31;
        Pet petInfo = PetManager.SharedPetManager().getPet((ItemID)petID);
        // The answer comes from the pet's own canOneKeyUpgrade flag after the same id shift used
        // for prices.
        return petInfo.canOneKeyUpgrade;
    }

	//强化当前角色的武器。
	public void EnchantCurRoleWeapon(CallBack_Void_B call)
	{
		int weaponId = GetCurRoleWeaponID();
		
		// If the weapon is not owned, the caller is told true at once and nothing is paid.
		if (ItemManager.instance.GetItem(weaponId).Count <= 0)
		{
			call(true);
			return;
		}
		
		// Per-slot enchant caps, indexed by curUnLockIndex. They also go into the intent log as
		// its third value.
		int[] Enchant_ValueMaxList = new int[] { 500, 400, 300 };
		var wprop = WeaponConfig.getWeaponVO(weaponId);
		WeaponEnchantConfig enchantConfig = WeaponEnchantManager.instance.WeaponEnchantConfigDict[weaponId];
		// A new WeaponEnchantInfo is built from the config on every call, so the slot index it
		// advances below lives only in this object.
		WeaponEnchantInfo curEnchantInfo =  new WeaponEnchantInfo(enchantConfig);
        LogSender.SaveIntentPayInfo(PayReason.ENCHANT, curEnchantInfo.EnchantIdList[curEnchantInfo.curUnLockIndex], Enchant_ValueMaxList[curEnchantInfo.curUnLockIndex], (int)PAYMENT_TYPE.ENCHANT_ITEM, PayPos.Pos_Game_Level);
		
		PaymentManager.instance.StartOneUpgrade(282, curEnchantInfo.EnchantIdList[curEnchantInfo.curUnLockIndex], (bool ret, int _p1, int _p2) =>{
			if (ret)
			{
				// Success adds the full cap of the slot to its value. For example, slot 0 at 0
				// becomes 500, which reaches the cap and takes the else branch.
				curEnchantInfo.EnchantLevelValues[curEnchantInfo.curUnLockIndex] += Enchant_ValueMaxList[curEnchantInfo.curUnLockIndex];
				
				// Only a value still under the cap after adding takes this branch. The item is
				// then upgraded to value + 1.
				if(curEnchantInfo.EnchantLevelValues[curEnchantInfo.curUnLockIndex] < Enchant_ValueMaxList[curEnchantInfo.curUnLockIndex]){
					ItemManager.instance.UpgradeItemTo(curEnchantInfo.EnchantIdList[curEnchantInfo.curUnLockIndex], curEnchantInfo.EnchantLevelValues[curEnchantInfo.curUnLockIndex] + 1);	
				}else{
					//强化值达到上限，并且后面还有强化选项则继续升级后面强化选项
					curEnchantInfo.EnchantLevelValues[curEnchantInfo.curUnLockIndex] = Enchant_ValueMaxList[curEnchantInfo.curUnLockIndex];
					// At the cap the value is clamped, the item is upgraded to cap + 1 (501 for
					// slot 0) and one more item is added.
					ItemManager.instance.UpgradeItemTo(curEnchantInfo.EnchantIdList[curEnchantInfo.curUnLockIndex], curEnchantInfo.EnchantLevelValues[curEnchantInfo.curUnLockIndex] + 1);
					ItemManager.instance.AddItem(curEnchantInfo.EnchantIdList[curEnchantInfo.curUnLockIndex], 1);
					
					// The index moves on only when another slot follows, so the last slot stays
					// selected.
					if(curEnchantInfo.curUnLockIndex < curEnchantInfo.EnchantIdList.Count - 1){
						curEnchantInfo.curUnLockIndex ++;
					}
				}
				
				LTUIInterface.instance.getInterface().OnUpgrade(2);
				
				if(null != call)
					call(true);
			}
		});

	}

	//将当前角色的武器作oneKey升级。
	public void OneKeyUpgradeWeapon(CallBack_Void call)
	{
		int weaponId = GetCurRoleWeaponID();

		// An unowned weapon returns through the callback without any payment.
		if (ItemManager.instance.GetItem(weaponId).Count <= 0)
		{
			call();
			return;
		}
		WeaponProperty oldProperty = WeaponConfig.getWeaponVO(weaponId);
        LogSender.SaveIntentPayInfo(PayReason.NOTICE_BUY, oldProperty.nextLevelWeaponId, (int)PaymentChannel.DIAMOND_PAY, (int)PAYMENT_TYPE.WEAPON_ONE_KEY, PayPos.Pos_Game_Level);

		PaymentManager.instance.StartOneUpgrade(270, 1100, (bool result, int param1, int param2) =>  {
			if (result)
			{
				// The old id is kept before oldProperty is replaced by the next-level weapon,
				// because QuickUpgradeWeapon takes the old id.
				int oldId = oldProperty.weaponId;
				oldProperty = WeaponConfig.getWeaponVO(oldProperty.nextLevelWeaponId);
				WeaponConfig.QuickUpgradeWeapon((WeaponID)oldId);
				// The next-level weapon is granted only if not already owned, so a success never
				// adds a duplicate.
				if (ItemManager.instance.GetItem(oldProperty.weaponId).Count <= 0)
					ItemManager.instance.AddItem(oldProperty.weaponId, 1);

                GameDataManager.setVal(G_DataType.Current_Weapon_Gid, oldProperty.weaponId);
				// The switch index is the weapon's index for its role plus one, so a weapon at
				// index 1 is stored as 2.
				GameDataManager.setVal(G_DataType.WEAPON_SWITCH_Index, WeaponConfig.getWeaponIndexForRole(oldProperty.weaponId)+1);
				LTUIInterface.instance.getInterface().OnUpgrade(2);
				// The callback runs only on a successful payment.
				call();
			}
		});
	}

	//将当前角色的宠物作oneKey升级。
	public void OneKeyUpgradePet(CallBack_Void call)
	{
		int petID = GameDataManager.getCurrentPetId();
        // With no pet the callback runs at once and nothing is bought.
        if (petID < 0) call(); 
        else
        {
            if (petID < 31)
                petID += 31;


            var petData = PetManager.SharedPetManager().getPet((ItemID)petID);

            bool isEgg = false;
            int payConfigId = 0;
            int toLevel = 0;
            // Evolve data for the current level gives the target level, one above
            // evolveInfo.level.
            EvolveInfo evolveInfo = PetManager.SharedPetManager().getEvolutionData((ItemID)petID, petData.m_Level);
            LogSender.SaveIntentPayInfo(PayReason.ONE_KEY_UPGRADE, petID, evolveInfo.evolveLevel - 1, petData.m_Level, PayPos.Pos_Game_Level);

            payConfigId = evolveInfo.quickEvolvePayConfigId;
            toLevel = evolveInfo.level + 1;

            PaymentManager.instance.StartOneUpgrade(-1, petID, (bool result, int param1, int param2) =>
		    {
			    if (result)
			    {
			
				    PetManager.SharedPetManager().QuickUpgradePet((ItemID)petID, toLevel);
				    // The pet is activated again through the shared interface after the upgrade,
				    // so the skill bar and PetManager see the new level.
				    ModelLevel_ReadDatas.self.Data_interface.getInterface().ActivePet(petID);
				
				    call();
			    }
		    });
        }
		
	}

	//将当前角色作oneKey升级。
	public void OneKeyUpgradeRole(CallBack_Void call)
	{
		int roleId = GetCurRoleID();
		LogSender.SaveIntentPayInfo(PayReason.ONE_KEY_UPGRADE, roleId, (int)RoleUpgradeReason.ONE_KEY, (int)PAYMENT_TYPE.ROLE_ONE_KEY, PayPos.Pos_Game_Level);

		
		RoleShownConfig roleshow = RoleConfig.getRoleShownConfig(roleId);
		// The role upgrade itself is handled by PaymentManager. This method only runs the callback
		// on success.
		PaymentManager.instance.StartOneUpgrade(260, roleId, ((bool result, int param1, int param2) => {
			if (result)
			{
				call();
			}
		}));
	}

	//购买水晶石包。
	public void BuyCrystalStone(NewYearPurchaseMessage packMsg, CallBack_Void call)
	{
        LogSender.SaveIntentPayInfo(PayReason.NOTICE_BUY, 1003, GameDataManager.getCurrentRoleId(), -1, PayPos.Pos_Game_Level);

		// First tries to pay the pack price from owned diamonds. If that works, every reward is
		// added and listed in one alert, with one line per reward.
		if (ItemManager.instance.UseItem(ItemID.Diamond, packMsg.packagePrice))
		{
			string message = string.Empty;
			foreach (var reward in packMsg.packageRewards)
			{
				var item = reward.getItem();
				ItemManager.instance.AddItem(item.itemId, item.Count);
                message = message + "获得" + item.name + " " + item.Count + "个！\n";
			}
            AldeniaManager.instance.logSender.SendTmpLog(5, 1);
            UIManager.instance.showAlertTip(message);
			if (null != call) call();
		}
		else
		{
            LogSender.SaveIntentPayInfo(PayReason.NOTICE_BUY, (int)IDs.CRYSTAL, -1, -1, PayPos.Pos_Crystal_Shop);
            // Without enough diamonds, packageDiamondForLock diamonds are bought, and on success
            // the whole purchase is retried by calling this method again. The callback runs only
            // once diamonds cover the price.
            PaymentManager.instance.StartBuyItem(100, (int)IDs.CRYSTAL, packMsg.packageDiamondForLock, (bool isOk, int param2, int param3) =>
			{
				if (isOk)
					BuyCrystalStone(packMsg, call);
			});
		}
	}

	//Game
	//游戏关卡详情影像开始。
	public	void	GameLevelDescPlay(bool endless)
	{
		// Resets user data and zeroes both dungeon ids before the loading screen opens, so the run
		// does not start in a dungeon.
		DataController.instance.InitUserData(-1);
		GameDataManager.setVal(G_DataType.Dungeons_ID, 0);
		GameDataManager.setVal(G_DataType.Dungeons_Selected_Level_ID, 0);
		LoadingInGame.Show(1);
	}

	public	void	GameLevelOnBack()
	{
		// Outside the newbie flow the role panel opens. During the guide or a tutorial level the
		// run UI is hidden and loading screen 3 is shown.
		if ( GameDataManager.getVali(G_DataType.AT_NEWBIE) == 0 )
		{
			RolePropertyPanel.Show(SELECT_INDEX.NORMAL, "SelectModePanel", null);
		}else{
			//新手引导和教学关
            GameRunUI.Hide(true);
            LoadingInGame.Show(3);
		}
	}

    public void OnToolsAdd(ItemID type, int costNums, CallBack_Void callback, PayPos pos)
    {
        // The callback is kept in onPayForPhyback and runs from OnPayResult when request 481
        // succeeds. Gold buys 10000; any other item type buys 70.
        LogSender.SaveIntentPayInfo(PayReason.NOTICE_BUY, 240, 10, 7, pos);

        onPayForPhyback = callback;
        if (ItemID.Gold == type)
            PaymentManager.instance.StartBuyItem(481, type, 10000);
        else
            PaymentManager.instance.StartBuyItem(481, type, 70);
    }

    public void OnToolsAdd2()
    {
        ShopUI.Show();
    }

    public void OnToolsAdd1()
    {
        ShopUI.Show();
    }

	//Note

	//获得当前需要的通知的类型。
	public Receive_Data_structure  GetCurLevelShowIndex( int noteType)
	{
		// Builds the hint data for the level screen. A non-negative noteType picks the hint from
		// the role and weapon state, and a negative one asks NoticeManager for a level-mode hint.
		Receive_Data_structure	d = new Receive_Data_structure();
		NoticeItem item = null;
		int type = -1;
		int count = 0;
		// The role is read from game data, not from the UI selection, and its item supplies the
		// role level used below.
		int roleID = GameDataManager.getVali(G_DataType.Current_Role_ID, false);
        Item roleItem = ItemManager.instance.GetItem(roleID);

		if(noteType >= 0)
		{
			if(noteType == 0)
			{
				int idx = RoleConfig.getRoleWeaponIndex(roleID);
				// flag is set for every role except 100. Index 2 and other indexes also set it, so
				// only role 100 at weapon index 0 leaves it unset.
				if (roleID != 100)
				{
					d.flag = true;
				}

				if (idx == 0)
				{
					//收集上古武器
					item = NoticeManager.getNoticeItem(NoticeType.Collect_Weapon);
				}
				else if (idx == 2)
				{
					//强化武器
					item = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon);
					d.flag = true;
				}
				else
				{
					//显示提示
					item = NoticeManager.getNoticeItem(NoticeType.NORMAL);
					d.flag = true;
				}

			}
			else
			{
				int idx = RoleConfig.getRoleWeaponIndex(roleID);
				uint weaponId = (uint)RoleConfig.getRoleWeaponId(roleID);
				if (noteType == 1)
				{

					// When the weapon cannot be upgraded further, the role upgrade is suggested
					// unless the role is already level 5, and flag is cleared.
					if (!WeaponConfig.isCanUpgradeWeapon((int)weaponId))//强化角色
					{
						d.flag = false;
						if (roleItem.Level != 5)
						{
							item = NoticeManager.getNoticeItem(NoticeType.Upgrade_Role);
						}
					}
					else
					{
						item = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon);
					}
				}
				else if (noteType == 2)
				{
					//强化武器
					if (roleItem.Level != 5)
					{
						item = NoticeManager.getNoticeItem(NoticeType.Upgrade_Role);
					}
					else
					{
						d.flag = false;
						if (WeaponConfig.isCanUpgradeWeapon((int)weaponId))
						{
							item = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon);
						}
					}
				}
				// Any case that found no hint falls back to the NORMAL hint.
				if(item == null)
				{
					//显示提示
					item = NoticeManager.getNoticeItem(NoticeType.NORMAL);
				}

			}
		}
		else
		{
			item = NoticeManager.getNoticeItem(NoticeFrom.LevelMode, NoteCategory.None);
		}

		// Kept so that ClickForAccept_Intensify_Update acts on the hint the player was shown.
		mLastItem = item;

		// type and count default to -1 and 0, so a notice type not listed here leaves them that
		// way and sets no sprite or item id.
		switch((NoticeType)item.noticeType)
		{
			case NoticeType.Collect_Weapon:
                type = 0;
				uint wid = (uint)RoleConfig.getRoleWeaponId(roleID);
				WeaponProperty wp = WeaponConfig.getWeaponVO((int)wid);
				count = 0;
				d.Cur_SpriteName = wp.spriteName;
				d.itemId = wp.weaponId;
				break;
			case NoticeType.Upgrade_Role:
				type = 2;
				// count is the number of role levels left to 5. A role at level 3 gives 2.
				count = 5 - roleItem.Level;
				
				RoleShownConfig roleshow = RoleConfig.getRoleShownConfig(roleItem.itemId);
				d.Cur_SpriteName = roleshow.largeLogoName;
				d.itemId = roleID;
				break;
			case NoticeType.Upgrade_Weapon:
				type = 1;
				uint weaponId = (uint)RoleConfig.getRoleWeaponId(roleID);
				WeaponProperty oldProperty = WeaponConfig.getWeaponVO((int)weaponId);
				//已满级
				if(oldProperty.maxLevel == oldProperty.GetLevel())
				{
					WeaponLevelProperty levelInfo = WeaponConfig.getWeaponLevelInfo((int)weaponId, -1);
					count = levelInfo.upgradeTimes - levelInfo.alreadyUpgradeTimes;
				}
				else
				{
					count = oldProperty.maxLevel - oldProperty.GetLevel();
				}
				
				d.Cur_SpriteName = oldProperty.spriteName;
				d.itemId = oldProperty.weaponId;
				break;
			case NoticeType.NORMAL:
				type = -1;
				count = 0;
				
				Item curItem = ItemManager.instance.GetItem(roleID);
				RoleShownConfig roleShowConfig = RoleConfig.getRoleShownConfig(curItem.itemId);

				d.Cur_SpriteName = roleShowConfig.largeLogoName;
				d.itemId = roleID;
				break;
		}
		
		d.type = type;
		d.count = count;

		d.cur_BtnText = item.strTitle;
        // The message is split on '|'. The first part is the main line and the second is shown
        // below it, so two parts are expected.
        string[] describe = item.message.Split("|"[0]);

        // A "%%" marker is removed and replaced by a random percentage from 40 to 89, since
        // Unity's integer Random.Range excludes the upper bound.
        if (describe[0].Contains("%%"))
        {
            describe[0] = describe[0].Replace("%%", "");
            d.cur_percentDesc = UnityEngine.Random.Range(40, 90) + "%";
            
        }
        else
        {
            d.cur_percentDesc = "";
        }
		d.Cur_describe = describe[0] + "\n" + describe[1];

		return d;
	}

	//显示界面。
	public void ShowPage(int pageType,bool isGuid,CallBack_Void callback, System.Object param=null)
	{
		// param must hold a boxed int for the weapon, role, unlock and single-item note pages.
		// Note_Upgrade and ReStart_Level pass it on as it is.
		PageType ptype = (PageType)pageType;
		switch(ptype)
		{
			case PageType.Weapon_Page:
				//_type == 0 默认武器界面   1.强化界面    2。
                int weaponId = (int)param;
                // If the level panel is active, it is hidden and marked as the source, so the
                // weapon panel can return to it. Either way the weapon panel is opened for the
                // given weapon.
                if (null != ModelLevel_Gamelevel.self && ModelLevel_Gamelevel.self.active)
                {
                    ModelLevel_Gamelevel.self.gameObject.SetActive(false);
                    ModelLevel_Gamelevel.self.isFromLevelToWeaponUI = true;
                    WeaponPropertyPanel.ShowForce(EnterWeaponFrom.Normal, null, null, isGuid, weaponId);
                }
                else
                    WeaponPropertyPanel.ShowForce(EnterWeaponFrom.Normal, null, null, isGuid, weaponId);
				break;
			case PageType.Role_Page:
                int roltType = (int)param;    //==0默认界面，1升级界面，2解锁角色界面
    			RolePropertyPanel.Show(SELECT_INDEX.UPGRADE,null ,callback ,false,isGuid);
				break;
            case PageType.Unlock_Role_Page:
                int uRoleId = (int)param;
                NoteBuyWeaponUI.Show(uRoleId, callback);
                break;
			case PageType.Note_Role_Upgrade:
				int r_itemId = (int)param;
				NoteUpgradeUI.Show(NoteUIType.Role, r_itemId, true, callback, ShowReason.Game_Level);
				break;
			case PageType.Note_Weapon_Upgrade:
				int w_itemId = (int)param;
				NoteUpgradeUI.Show(NoteUIType.Weapon, w_itemId, true, callback,ShowReason.Game_Level);
				break;
			case PageType.Note_Upgrade:
                NoteUpgradeUI.Show(NoteUIType.Random, -1, true, callback, ShowReason.Game_Level,param);
                break;
            case PageType.ReStart_Level:
                NoteUpgradeUI.Show(NoteUIType.Random, -1, true, callback, ShowReason.ReStart_Level, param);
                break;
			case PageType.Note_Pet:
				int p_itemId = (int)param;
				NoteUpgradeUI.Show(NoteUIType.Pet, p_itemId, true, callback,ShowReason.Game_Level);
				break;
		}
	}

	//添加道具到背包。
	public GameObject AddItemModel(Item item)
	{
		return DataController.instance.InitItemModel(item);
	}

	//获得当前等级。
	public int  getLevels( int itemID )
	{
		// Returns -1 for a non-positive id and 0 for an unowned item or one not tagged "weapon".
		if(itemID <= 0)
		{
			return -1;
		}
		Item item = ItemManager.instance.GetItem(itemID);
		if( item.Count <= 0)
		{
			return 0;
		}
		
		if(item.tag == "weapon")
		{
			int WeaponOwnerPID = WeaponConfig.FindWeaponOwner(itemID);
            RoleShownConfig rolerole = RoleConfig.getRoleShownConfig(WeaponOwnerPID);
			int l = 0;
			// Walks the owner's weapon chain from its start weapon and adds the levels of owned
			// weapons until one is unowned or the chain ends. Start level 3 plus next level 2 with
			// a third unowned gives 5.
			int weaponId = rolerole.startWeaponId;
			WeaponProperty weaponProperty;
			do
			{
				weaponProperty = WeaponConfig.getWeaponVO(weaponId);
				item = ItemManager.instance.GetItem(weaponId);
				if( item != null && item.Count > 0 )
				{
					l+= weaponProperty.GetLevel();
					if(weaponProperty.nextLevelWeaponId>0) {
						weaponId = weaponProperty.nextLevelWeaponId;
					}else {
						weaponId = -1;
					}
				} else {
					weaponId = -1;
				}
			} while (weaponId > 0);
			return l;
		}
		return 0;
	}

	private void OnBack()
	{
		UIManager.instance.ShowPanel(Name,0);
	}

	public void ClickForAccept_Intensify_Update(string fromPanelName,bool isGuidUpgrade)
	{
		// Uses the hint stored by GetCurLevelShowIndex, so that method must have run first. A
		// NORMAL hint opens nothing.
		NoticeType type = (NoticeType)mLastItem.noticeType;
		bool isGame = GameDataManager.getVali(G_DataType.AT_NEWBIE,false) != 0;
		Debug.Log("ClickForAccept_Intensify_Update=="+type);
		// The source panel name is kept so OnBack can show it again when the opened panel closes.
		Name = fromPanelName;
		switch(type)
		{
			case NoticeType.Collect_Weapon:
				UIManager.instance.HidePanel(Name, false);
				WeaponPropertyPanel.Show(EnterWeaponFrom.Normal, null, OnBack, isGuidUpgrade);
				break;
			case NoticeType.Upgrade_Role:
				UIManager.instance.HidePanel(Name, false);
				RolePropertyPanel.Show(SELECT_INDEX.UPGRADE, null, OnBack,false,false);
				break;
			case NoticeType.Upgrade_Weapon:
				UIManager.instance.HidePanel(Name, false);
				WeaponPropertyPanel.Show(EnterWeaponFrom.Normal, null, OnBack, false);
				break;
		}
	}

	//检查武器信息。
	public bool CheckWeaponInfo(int weaponId)
	{
		int roleId = WeaponConfig.FindWeaponOwner(weaponId);
		int weapondnedx = RoleConfig.getRoleWeaponIndex(roleId);

		// For a role whose weapon index is above 0, the weapon must be that role's current weapon.
		// At index 0 any weapon passes.
		if(weapondnedx > 0)
		{
			return (int)RoleConfig.getRoleWeaponId(roleId) == weaponId;
		}
		return true;
	}


	//获得星星。
	public int payForStars(CallBack_Void_BII callback, PayPos pos)
	{
        LogSender.SaveIntentPayInfo(PayReason.NOTICE_BUY, 804, -1, 9, pos);
        // The callback is answered from OnPayResult for request 430, on both success and failure.
        // The return value is always 1.
        payForStarCallback = callback;
		PaymentManager.instance.StartBuyItem(430, ItemID.Diamond, 70);
		return 1;
	}

	public bool PlayModelLevelStory()
	{
		if(null != ModelLevel_StoryCheck.instance)
			return ModelLevel_StoryCheck.instance.PlayStory();
		return false;
	}
	
	//购买体力,单加
	public void BuyPhysic(CallBack_Void callback, PayPos pos)
	{
        LogSender.SaveIntentPayInfo(PayReason.NOTICE_BUY, 240, -1, 7, pos);
        // The callback runs from OnPayResult only when request 480 succeeds.
        callbackForPhysic = callback;
		PaymentManager.instance.StartBuyItem(480, ItemID.Diamond, 70);
	}
	//是否游戏胜利
	public bool IsGameWin()
	{
		return false;
	}

	public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
	{
        // A resultCode of 1 counts as success. Only the star purchase is told about failure; the
        // other two callbacks stay silent.
        if (resultCode == 1)
		{
			if (requestCode == 430 )
			{
				if (payForStarCallback != null)
				{
					payForStarCallback(true, -1, -1);
				}
			}
			else if (requestCode == 480)
			{
				if (null != callbackForPhysic)
				{
					callbackForPhysic();
				}
			}
            else if (requestCode == 481)
            {
                if (null != onPayForPhyback)
                {
                    onPayForPhyback();
                }
            }
		}
		else
		{
			if (requestCode == 430)
			{
				if (payForStarCallback != null)
				{
					payForStarCallback(false, -1, -1);
				}
			}
		}
	}

    public void ReStartGame()
    {
        // Resets user data before asking the game interface to start a new run.
        DataController.instance.InitUserData(-1);
        LTUIInterface.instance.getInterface().StartRun();
    }

    public void NextLevel()
	{
		LoadingInGame.Show(2);
		// The isGoGame value 2 is set after loading screen 2 is requested.
		DataController.instance.isGoGame = 2;
	}

    public void PlayResultMusic(bool isSuccess,bool isStop)
    {
        // The second argument is the inverse of isStop.
        UIMusicManager.instance.PlayLevelResult(isSuccess, !isStop);
    }

    public void PlayButtonTip()
    {
        UIMusicManager.instance.PlayButton(true);
    }

    public void PlayNoteMusic(int noteType)
    {
        UIMusicManager.instance.PlayNoteMusic(noteType);
    }

	public bool isRoleWeaponMax(int itemId)
	{
		return !WeaponConfig.isCanUpgradeWeapon(itemId);
    }

	public void OnLevelResult(bool success)
	{
        // Saves distance, score and the game data before the play log is considered.
        RankManager.instance.SaveDistance((int)GameDataManager.getValf(G_DataType.Distance_Last));
        RankManager.instance.HandlePlayerScoreOnGameOver(GameDataManager.getVali(G_DataType.Score, false));
        DataController.instance.SaveGameData();


        // A persisted counter limits play logs to 30 sends, from 0 to 29, and counts each send.
        int deadLogTime = PlayerUtils.GetInt("dead_log_time");
        if (deadLogTime < 30)
        {
            PlayerUtils.Save("dead_log_time", deadLogTime + 1);
            AldeniaManager.instance.logSender.sendPlayLog(success);
        }
	}
	//判断是否可以回血根据当前角色，如果是缺省武器界面回血
	public int getRoleFirstWeaponId(int roleId)
	{
		RoleShownConfig roleShow = RoleConfig.getRoleShownConfig(roleId);
		return roleShow.startWeaponId;
	}

	public int getRolePet(int roleId)
	{
		RoleShownConfig roleShow = RoleConfig.getRoleShownConfig(roleId);
		return roleShow.petId;
	}

	public void showNoticeUIWithSingleButton(CallBack_Void_B callback,string message,string confrimMessage,string cancelMessage,bool singleButton,int depth = -1)
	{
		// The panel type set here is replaced below by the singleButton choice.
		NoticeUIParam param = new NoticeUIParam(NoticePanelType.DoubleButton, message);
		param.confirmButtonTitle = confrimMessage;
		param.cancelButtonTitle = cancelMessage;

		if(singleButton){
			param.mType = NoticePanelType.SingleButton_Close;
			NoticeUI.Show(callback,param);
		}else{
			param.mType = NoticePanelType.DoubleButton;
			NoticeUI.Show(callback,param);
		}
	}

	public void showWeaponUI(int type)
	{
		WeaponPropertyPanel.Show((EnterWeaponFrom)type, null, null);
	}
	public void PlayOpenNewLevel()
	{
		UIMusicManager.instance.PlayOpenNewLevel();
	}

	public void ShowRoleLevelUpUI(string name, CallBack_Void onClose)
	{
		RolePropertyPanel.Show(SELECT_INDEX.UPGRADE, name, onClose,false,false);
	}

	public void PauseGame(bool isPause)
	{
		LTUIInterface.instance.setGameRunPause(isPause);
	}

	public void ShowWeaponUIFromGasStation(string fromName, CallBack_Void callBack)
	{
		WeaponPropertyPanel.Show(EnterWeaponFrom.Normal,fromName,callBack);
	}

    public void TryShowPaymentNote(UILabel lab, float price)
    {
        DataController.instance.TryShowPaymentNote(lab, price, 1);
    }

	public void clearCallarixSave()
	{
		LTUIInterface.instance.getInterface().ResetCallarixDungeonsSave();
	}

	public void ShowChannelActivityUI()
	{
		UIChannelActivityMainPanel.Show(false);
        AldeniaManager.instance.logSender.SendTmpLog(-100, -1, -1);
    }

	public void ShowTrainUI(bool isFromInGame)
	{
		GrowLineMainPanel.Show(isFromInGame);
	}
	public void resetPrevData()
	{
		// Snapshots the current experience ratio and training level as the "previous" values that
		// the Add methods compare against.
		GrowLineDataManager.instance.setPrevExpRation();
        GrowLineDataManager.instance.SetTrainLevelPrev();
	}
	public float GetTrainExpRationCur()
	{
		return GrowLineDataManager.instance.GetPrevExpRation();
	}
	public float GetTrainExpRationAdd()
	{
		int cLevel = GrowLineDataManager.instance.GetTrainLevelPrev();
		int nLevel = GrowLineDataManager.instance.GetTrainLevel();
		float cExpRation = GrowLineDataManager.instance.GetPrevExpRation();
		// At level TRAIN_ITEM_SIZE the bar counts as full. Otherwise the ratio is the experience
		// at that level over that level's maximum.
		float nExpRation = (GrowLineDataManager.instance.TRAIN_ITEM_SIZE == nLevel ?
					1.0f : ((float)GrowLineDataManager.instance.GetExpNumByLevel(nLevel)) / GrowLineDataManager.instance.GetExpMaxByLevel(nLevel));
		// After a level-up the gain is the rest of the old bar plus the new fill. From 0.7 at
		// level 3 to 0.2 at level 4 this gives 0.3 + 0.2 = 0.5.
		if(cLevel < nLevel)
		{
			return (1 - cExpRation) + nExpRation;
		}
		else
		{
			return nExpRation - cExpRation;
		}
	}
	public int GetTrainLevelCur()
	{
		return GrowLineDataManager.instance.GetTrainLevelPrev();
	}
	public int GetTrainLevelAdd()
	{
		int cLevel = GrowLineDataManager.instance.GetTrainLevelPrev();
		int nLevel = GrowLineDataManager.instance.GetTrainLevel();
		// Prev level 3 and current level 5 give 2.
		return nLevel - cLevel;
	}
	public void ShowPrizeCupUI()
	{
		PrizeCupMainPanel.Show();
	}
	public int GetOwnCupNum()
	{
		int ownCupNum = PrizeCupDataManager.instance.getOwnCupNum(true);
		// Returns -1 once every trophy is owned, for example 10 of 10.
		if(ownCupNum >= PrizeCupDataManager.instance.vecPrizeCupVO.Count)
			ownCupNum = -1;
		return ownCupNum;
	}

	public int GetRealCoin(int coin)
	{
		return BufferManager.CalcCoin(coin);
	}

	public int GetTrainCanUpgradeNum()
	{
		int canUpgradeNum = 0;
		// The list position is cast to GrowType, so list order must match the GrowType order.
		for(int i = 0; i < GrowLineDataManager.instance.GrowValueIdList.Count; i++)
		{
            int itemId = GrowLineDataManager.instance.GrowValueIdList[i];
            Item item = ItemManager.instance.GetItem(itemId);
            // Item levels start at 1, so an item is counted only below level 10 and when its next
            // step is not locked.
            int itemLevel = item.Level - 1;
			if(itemLevel < 9)
			{
				if(!GrowLineDataManager.instance.IsLockedGrowValue((GrowType)i, itemLevel))
				{
					canUpgradeNum++;
				}
			}
		}
		return canUpgradeNum;
	}

	//判断是否需要修改召唤成就解锁
	public bool NeedChangeSummonToUnLock()
	{
		return DataController.instance.NeedChangeSummonToUnLock();
	}

	//保存飞行获得星星数量
	public void SetNeedFlyStarNum(int needFlyStarNum)
	{
		// Stored through PlayerUtils so GetNeedFlyStarNum can read it back later.
		PlayerUtils.Save("needFlyStarNum", needFlyStarNum);
	}

	//获得飞行获得星星数量
	public int GetNeedFlyStarNum()
	{
		return PlayerUtils.GetInt("needFlyStarNum");
	}

	public void ShowComplainUI()
	{
		UIOnlineComplain.Show();
	}

	public void OpenWeaponEnchantUI()
    {
        WeaponPropertyPanel.Show(EnterWeaponFrom.GameLevelPanel, "Game_LevelPanel");
    }

    public void TryOpenDoubleGiftBoxUI()
    {
        DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.选关界面);
    }

    public void EnterPVE()
    {
        //进入两周年活动UI
        UIActivityTwoYears.Show();
    }

    public bool GetIsIos()
    {
        return DataController.IsIos;
    }

    public void PlayVideo(int _pos, int _itemId, int _count, CallBack_Void _callBack)
    {
        // The reward passed on is always ten diamonds. PlayAndroidVideo passes the same reward on
        // Android.
        IosFreeVideoManager.PlayVideo(_pos, (int)ItemID.Diamond, 10, _callBack);
    }

    public bool GetIsCanShowAd()
    {
        return IosFreeVideoManager.IsCanShowAd();
    }

    public void PlayAndroidVideo(int _pos, int _itemId, int _count, CallBack_Void_B _callBack)
    {
        GMGSDKAssist.AndroidPlayVideo(_pos, (int)ItemID.Diamond, 10, _callBack);
    }

    public bool IsCanPlayAndroidVideo()
    {
        return GMGSDKAssist.isADVideoOpen();
    }
}
