/*
 * Drives a serializable notice card that hints at the current goal item: a title, two message
 * lines, a logo sprite or pet spine animation, an optional remaining-count badge, and a button
 * that opens the matching upgrade panel. Init picks the NoticeItem for its source, subscribes to
 * the pet equip event and calls Refresh. Refresh splits the message, chooses atlas and visuals by
 * NoticeType and wires the button. OnChange, reached from the equip handler or from outside with
 * an item id, moves mNoticeItem to a follow-up notice type and refreshes. Destroy drops the
 * listener that Init added.
 */
using UnityEngine;
[System.Serializable]
public class NoticeInfoUI
{
	public UIAtlas uiAtlas;
	public UIAtlas petAtlas;
	public UIAtlas callarixPetAtlas;
	public UIButton button;
	public UILabel labTitle;
	public GameObject objNum;
	public UILabel labNum;
	public UILabel lab1;
	public UILabel lab2;
	public UISprite spRoleLogo;
	public SkeletonAnimation petSkeAnim;

	private NoticeItem mNoticeItem;
	private int randomNum;
	private string Name;
	private CallBack_Void onBackEvt;
	private NoticeFrom from;
	private GameObject owner;

	/// <summary>
	/// Set by showPet and by the equip event. Pet notices in OnChange react only when the changed
	/// id matches it, and OnUpgradePet opens the pet panel on it.
	/// </summary>
	private int curNoteId;		//正在预览的专才ID。。。

	/// <summary>
	/// Limits the notice sound to one play per instance: the first Refresh with a positive type
	/// plays it, and later refreshes stay silent.
	/// </summary>
	private bool hasAlreadyPlayedMusic = false;

	public void Init(GameObject owner, string pageName, NoticeFrom from, CallBack_Void onBackEvt = null)
	{
		this.owner = owner;
		this.from = from;
		this.mNoticeItem = NoticeManager.getNoticeItem(from);
		// Rolled once per Init, so every Refresh of this notice shows the same percentage; Unity's
		// integer Range excludes the upper bound, giving 40 to 89.
		randomNum = UnityEngine.Random.Range(40, 90);
		this.Name = pageName;
		this.onBackEvt = onBackEvt;
		// Registered by event name; Destroy removes this same handler, so each Init needs a
		// matching Destroy or callbacks pile up.
		GameEventDispatcher.addListener("PetEquipeStatusChangeEvent", OnPetEquipeEvent);
		Refresh();
	}


	public void Destroy()
	{
		GameEventDispatcher.removeListener("PetEquipeStatusChangeEvent", OnPetEquipeEvent);
	}




	public void Refresh()
	{
		// Refresh needs at least one '|' in the message, since temp[1] is read unconditionally for
		// lab2.
		string[] temp = mNoticeItem.message.Split('|');

		// Every '%%' in the first part becomes the rolled number plus a percent sign, e.g.
		// randomNum 57 turns "up %%" into "up 57%".
		if(temp[0].Contains("%%"))
		{
			string str = randomNum.ToString()+'%';
			temp[0] = temp[0].Replace("%%", str as string);

		}
		this.labTitle.text = mNoticeItem.strTitle;
		this.lab1.text = temp[0];
		this.lab2.text = temp[1];
		// Starts each Refresh with no click handlers; the branches below add back only the one
		// that fits the current type.
		this.button.onClick.Clear();
		
		int gameGoalId = GameDataManager.getVali(G_DataType.ITEM);
		// type picks the notice sound below. It stays -1 for NORMAL and is 0 for weapon collect,
		// so both stay silent.
		int type = -1;

	
		Item itemRole = null;
		// Goal ids of 105 or more take the logo from the selection panel's new-hero atlas; the pet
		// branch can replace this atlas again.
		if(gameGoalId >= 105)
		{
			spRoleLogo.atlas = SelectModePanel.instance.NewHeroAtlas;
		
		}
		else
		{

			spRoleLogo.atlas = uiAtlas;
		
		}

		switch((NoticeType)mNoticeItem.noticeType)
		{
		case NoticeType.NORMAL:
			this.objNum.SetActive(false);
			petSkeAnim.gameObject.SetActive(false);
			spRoleLogo.gameObject.SetActive(true);
			// NORMAL shows the goal item's large logo at unit scale, with no badge and no click
			// handler.
			itemRole = ItemManager.instance.GetItem(gameGoalId);
			RoleShownConfig roleShownInfo = RoleConfig.getRoleShownConfig(itemRole.itemId);
			spRoleLogo.spriteName = roleShownInfo.largeLogoName;
			spRoleLogo.transform.localScale = Vector3.one;
			spRoleLogo.MakePixelPerfect();
			break;
		case NoticeType.Upgrade_Role:
			itemRole = ItemManager.instance.GetItem(gameGoalId);
			// At level 10 or above the badge is hidden and no handler is added. Below that the
			// badge shows the levels left, e.g. level 7 shows 3, and the button opens role
			// upgrade.
			if(itemRole.Level >= 10)
			{
				this.objNum.SetActive(false);
			}
			else
			{
				bool hasDummyMall = GameDataManager.getCurrentChannel() == GameChannel.CO_HERO;
				this.objNum.SetActive(true);
				this.labNum.text = (10-itemRole.Level)+"";
				EventDelegate.Add(button.onClick, OnUpgradeRole);
			}
			roleShownInfo = RoleConfig.getRoleShownConfig(itemRole.itemId);
			petSkeAnim.gameObject.SetActive(false);
			spRoleLogo.gameObject.SetActive(true);
			spRoleLogo.spriteName = roleShownInfo.largeLogoName;
			spRoleLogo.transform.localScale = Vector3.one;
			type = 2;
			spRoleLogo.MakePixelPerfect();
			break;

		case NoticeType.Upgrade_Weapon:
			showWeapon(true);
			type = 1;
			break;
		case NoticeType.Collect_Weapon:
			showWeapon(false);
			type = 0;
			break;

		case NoticeType.Collect_Pet:
		case NoticeType.Upgrade_Pet:
		case NoticeType.PET_MAX:
			// With no stored pet value, the id comes from the goal item: gameGoalId 104 gives 31 +
			// 104 - 100 = 35, which falls to the old pets atlas below.
			int petId = GameDataManager.getVali(G_DataType.PET);

			if(-1 == petId)
			{
				petId = 31 + gameGoalId - 100;
			}
			if( 37 == petId)
			{
				spRoleLogo.atlas = callarixPetAtlas;

			}
			else if(petId >= 36)
			{
				spRoleLogo.atlas = SelectModePanel.instance.NewHeroAtlas;
				
			}
			else
			{
				spRoleLogo.atlas = SelectModePanel.instance.OldPetsAtlas;
			}
			// showPet sets the sprite name first, so MakePixelPerfect sizes the right sprite
			// before the scale is shrunk to 0.6.
			showPet();
			spRoleLogo.MakePixelPerfect();
			spRoleLogo.transform.localScale = 0.6f * Vector3.one;
			type = 3;
			break;

		default:
			type = 2;
			break;
		}

		// Type 1 is weapon upgrade, 2 is role upgrade or any other type, and 3 is pets, which also
		// plays the pet upgrade tip.
		if(!hasAlreadyPlayedMusic)
		{
			if( type >0)
			{
				hasAlreadyPlayedMusic=true;
				UIMusicManager.instance.PlayNoteMusic(type,true);
				if(type == 3)
				{
					UIMusicManager.instance.PlayPetUpgradedTip(true);
				}
			}
		}

	}

	/// <summary>
	/// Only NORMAL and the pet types compare itemId against the goal or previewed pet.
	/// Collect_Weapon moves on for any id, and Upgrade_Role ignores the change.
	/// </summary>
	public void OnChange(int itemId)
	{
		int gameGoalId = GameDataManager.getVali(G_DataType.ITEM);
		if(mNoticeItem!=null)
		{
			if((NoticeType)mNoticeItem.noticeType ==  NoticeType.NORMAL)
			{
				if(gameGoalId == itemId)
				{
					//当前道具等级
					int level = ItemManager.instance.GetItem(itemId).Level;
					// A role at level 10 switches to a weapon notice chosen by weapon status: Max
					// goes back to NORMAL, None to Collect_Weapon, and anything else to
					// Upgrade_Weapon. Below level 10 the notice is only redrawn.
					if(level == 10 )
					{
						//判断武器状态
						WeaponStatus ws = RoleConfig.getRoleWeaponStatus(itemId);
						if(ws == WeaponStatus.Max)
							this.mNoticeItem = NoticeManager.getNoticeItem(NoticeType.NORMAL);
						else if (ws == WeaponStatus.None)
							this.mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Collect_Weapon);
						else
							this.mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon);
					}		

					this.Refresh();
				}	
			}
			else if((NoticeType)mNoticeItem.noticeType ==  NoticeType.Upgrade_Role)
			{
			}
			//------------得到、升级专才-------------
			else if((NoticeType)mNoticeItem.noticeType ==  NoticeType.Collect_Pet)
			{
				// A collect-pet notice becomes an upgrade notice once the previewed pet's item
				// count rises above zero.
				if(curNoteId==itemId)
				{
						Pet pet = PetManager.SharedPetManager().getPet((ItemID)itemId);
						if(pet != null)
						{
							if( ItemManager.instance.GetItem(pet.m_PetId).Count > 0 )
							{
								this.mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Upgrade_Pet);
								Refresh();
							}
						}
				}
			}
			else if((NoticeType)mNoticeItem.noticeType ==  NoticeType.Upgrade_Pet || (NoticeType)mNoticeItem.noticeType ==  NoticeType.PET_MAX)
			{
				if(curNoteId==itemId)
				{
					Pet pet = PetManager.SharedPetManager().getPet((ItemID)itemId);
					if (null!= pet)
					{
						// Any change to the previewed pet redraws the notice, and it switches to
						// PET_MAX once the level reaches MaxLevel.
						if(pet.m_Level >= pet.MaxLevel )
						{
							this.mNoticeItem = NoticeManager.getNoticeItem(NoticeType.PET_MAX);
						}
						this.Refresh();
					}	
				}
			}
			//------------武器升级-------------
			else if((NoticeType)mNoticeItem.noticeType ==  NoticeType.Collect_Weapon)
			{
				
				// A change while a weapon is still to be collected goes straight to the upgrade
				// notice.
				this.mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon);
				Refresh();
			}
			else 
			{
				//当前角色需求武器等级<=角色自带武器等级，角色已达到最高等级。
				if(!WeaponConfig.isCanUpgradeWeapon(itemId))
				{
					//更新提示为Normal,提示角色是否升级
					Item it = ItemManager.instance.GetItem(gameGoalId);
					// Once the weapon can no longer be upgraded, the notice falls back to the
					// role: NORMAL at level 10, otherwise Upgrade_Role.
					if(it.Level == 10 )
						this.mNoticeItem = NoticeManager.getNoticeItem(NoticeType.NORMAL);
					else
						this.mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Upgrade_Role);
					Refresh();
				}
				else
				{
					Refresh();
				}
			}
		}
	}

	/// <summary>
	/// Shows the goal role's weapon sprite and wires one of two handlers. Both handlers are removed
	/// first, so repeated calls never stack them.
	/// </summary>
	private void showWeapon(bool upgrade)
	{
		int gameGoalId = GameDataManager.getVali(G_DataType.ITEM);
		WeaponID wpnId = RoleConfig.getRoleWeaponId(gameGoalId);
		WeaponProperty weaponInfo = WeaponConfig.getWeaponVO((int)wpnId);

		spRoleLogo.gameObject.SetActive(true);
		petSkeAnim.gameObject.SetActive(false);

		spRoleLogo.spriteName = weaponInfo.spriteName;
		
		spRoleLogo.MakePixelPerfect();
		EventDelegate.Remove(button.onClick, OnUpgradeWeapon);
		EventDelegate.Remove(button.onClick, CollectWeapon);
		if(upgrade)
		{
			WeaponLevelProperty info = WeaponConfig.getWeaponLevelInfo(wpnId,-1);

			if(weaponInfo != null && info != null )
			{
				// The badge shows levels left to the maximum, e.g. level 3 of max 8 shows 5. It is
				// hidden at the maximum or when either config lookup returns null.
				if(weaponInfo.GetLevel() >= weaponInfo.maxLevel)
					this.objNum.SetActive(false);
				else
				{
					bool hasDummyMall = GameDataManager.getCurrentChannel() == GameChannel.CO_HERO;
					this.objNum.SetActive(true);

					bool isMax = weaponInfo.GetLevel() == weaponInfo.maxLevel;
					this.labNum.text = isMax? "1":(weaponInfo.maxLevel-weaponInfo.GetLevel())+"";
				}
			}
			else
				this.objNum.SetActive(false);
			// The upgrade handler is added even when the badge is hidden.
			EventDelegate.Add(button.onClick, OnUpgradeWeapon);
		}
		else
		{
			EventDelegate.Add(button.onClick, CollectWeapon);
			this.objNum.SetActive(false);
		}
	}

	/// <summary>
	/// Uses the current pet, or the goal role's own pet when the current id is negative. It records
	/// that pet in curNoteId for OnChange and OnUpgradePet.
	/// </summary>
	private void showPet()
	{
		int petId = GameDataManager.getCurrentPetId();
		if (petId < 0)
		{
			int gameGoalId = GameDataManager.getVali(G_DataType.ITEM);
			RoleShownConfig roleShownInfo = RoleConfig.getRoleShownConfig(gameGoalId);
			petId = roleShownInfo.petId;
		}
		
		this.curNoteId = petId;

		Pet pet = PetManager.SharedPetManager().getPet((ItemID)petId);
		Item petItem = ItemManager.instance.GetItem(pet.m_PetId);
		spRoleLogo.spriteName = petItem.spriteName;

		button.onClick.Clear();
		// The badge hides when the pet is maxed or not owned; otherwise it shows levels left, e.g.
		// level 2 of max 5 shows 3. The upgrade handler is added in both cases.
		if(pet.m_Level >= pet.MaxLevel || ItemManager.instance.GetItem(pet.m_PetId).Count <= 0)
		{
			this.objNum.SetActive(false);
		}
		else
		{
			bool hasDummyMall = GameDataManager.getCurrentChannel() == GameChannel.CO_HERO;
			this.objNum.SetActive(true);
			this.labNum.text =  (pet.MaxLevel-pet.m_Level)+"";
		}
		EventDelegate.Add(button.onClick, OnUpgradePet);

		// Pet ids of 33 and above, except 38, use a spine animation loaded at index petId - 31
		// (e.g. 34 loads 3); the others keep the static sprite.
		if (petId >= 33 && petId != 38)
		{
			spRoleLogo.gameObject.SetActive(false);
			petSkeAnim.gameObject.SetActive(true);
			PetSpineAnimationManager.instance.LoadPetSpineAnimAsset(this.petSkeAnim, petId - 31);
		}
		else
		{
			spRoleLogo.gameObject.SetActive(true);
			petSkeAnim.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Activates only the object at index and deactivates the rest; an index outside the array
	/// hides all of them.
	/// </summary>
	private void ShowPetSkeAniPreView(GameObject[] skeletonAnimation, int index)
	{
		for (int i = 0; i < skeletonAnimation.Length; i++)
		{
			skeletonAnimation[i].gameObject.SetActive(i == index);
		}
	}
	/// <summary>
	/// Hides this page, opens the weapon panel with onBackEvt, then hides the run UI;
	/// OnUpgradeWeapon takes the same steps.
	/// </summary>
	private void CollectWeapon()
	{
		UIManager.instance.HidePanel(Name, false);
		WeaponPropertyPanel.Show(EnterWeaponFrom.Normal, null, this.onBackEvt);
		GameRunUI.Hide();
	}

	public void OnUpgradeRole()
	{
		UIManager.instance.HidePanel(Name, false);
		int gameGoalId = GameDataManager.getVali(G_DataType.ITEM);
		
		Item item = ItemManager.instance.GetItem(gameGoalId);
		// A role at exactly level 5 opens the wake tab; any other level opens the upgrade tab.
		if(item.Level == 5)
			RolePropertyPanel.Show(SELECT_INDEX.WAKE,null, this.onBackEvt, false);
		else
			RolePropertyPanel.Show(SELECT_INDEX.UPGRADE,null, this.onBackEvt, false);
		GameRunUI.Hide();
	}

	private void OnUpgradeWeapon()
	{
		UIManager.instance.HidePanel(Name, false);
		
		WeaponPropertyPanel.Show(EnterWeaponFrom.Normal,null, this.onBackEvt);
		GameRunUI.Hide();
	}
	
	private void OnUpgradePet()
	{
		// Opens the pet panel on the previewed pet without hiding this page first.
		UIPetMain.Show(EnterPetFrom.Normal,curNoteId,GameDataManager.getCurrentRoleId(),-1,false,null,null );
	}
	

	
	
	
	
	//专才装备状态改变事件处理
	public void OnPetEquipeEvent(object sender, GameEvent evt)
	{
		// Ignored while the owner object is inactive. A positive equipped id becomes the previewed
		// pet before OnChange runs, so the pet branches there match it.
		if( owner.activeSelf )
		{
			PetEquipeStatusChangeEvent ccEvt = (PetEquipeStatusChangeEvent)evt;
			if(ccEvt.curEquipId > 0 )
			{
				curNoteId = ccEvt.curEquipId;
				OnChange(ccEvt.curEquipId);
			}
		}
		
	}
}
