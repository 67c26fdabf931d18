/*
 * Shows the pet gift package panel. When its purchase callback reports success, it marks the gift
 * bought and grants the pets: each unowned pet item gets one copy plus its skill item, and any
 * below level 1 is raised to 1. isGet reports the package as obtained once all pets are owned.
 */
using UnityEngine;

public class PetDoubleGiftUI:UIPackageBase {
	public const string c_name = "PetDoubleGiftUI";
	protected static PetDoubleGiftUI instance;


	private static CallBack_Void_B eo;

	public void Awake(){
		instance = this;
	}
	
	public static void Show() {
		UIManager.instance.ShowPanel(PetDoubleGiftUI.c_name,UIManager.instance.GetTopPanelZ()+1500);
		instance.init(PetDoubleGiftUI.c_name,true,-1,"petgift",delegate(bool isOK) {
			if(isOK){
				PetManager.SharedPetManager().setPetGiftHasBought();
				
				int totalCount = PetManager.SharedPetManager().GetPetTotalCount();
				// Pet items are read as consecutive ids from 31, e.g. totalCount 4 covers 31 to
				// 34.
				for (int i = 0; i < totalCount;i++)
				{
					Item it = ItemManager.instance.GetItem((ItemID)(31 + i));
					if(it.Count <=0)
					{
						ItemManager.instance.AddItem(it.itemId,1);
						PetSkill skill = PetManager.SharedPetManager().getPetSkill((ItemID)it.itemId);
						ItemManager.instance.AddItem(skill.itemId,1);
					}
					if (it.Level < 1)
					{
						ItemManager.instance.UpgradeItemTo(it.itemId,1);
					}
				}
			}});
	}
	protected override  bool isGet()
	{
		return PetManager.SharedPetManager().hasOwnedAllPet();
	}

	public void OnContinueClick(){
		UIManager.instance.HidePanel(c_name, false);
	}
}
