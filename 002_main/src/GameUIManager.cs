/*
 * Chooses the panel shown after a level. A weapon offer comes first when the role's weapon index
 * is at most 0 and a scene index exists; otherwise a partner offer; otherwise the level-over or
 * score panel. Both offers are skipped on one excluded channel or when the SDK uses its validation
 * UI.
 */
using UnityEngine;

public class GameUIManager{
	public static void TryShowResult(){
		int petId = GameDataManager.getVali ((G_DataType)105, false);

		int sceneIndex = GameDataManager.getVali ((G_DataType)98, false) - 1;
		int roleId=GameDataManager.getCurrentRoleId ();

		int currentIndex = RoleConfig.getRoleWeaponIndex (roleId);
		int weaponId = -1;
		int partnerId = -1;
		if (currentIndex <= 0 && sceneIndex >= 0) {
			weaponId=RoleConfig.getRoleWeaponIdByIndex(roleId,sceneIndex);
		}

		if (weaponId < 0) {
			partnerId=GameDataManager.getVali((G_DataType)99,false);
			// Values 1 to 30 are shifted by 30, so a stored 5 becomes 35.
			if(partnerId>0){
				if(partnerId<31)
					partnerId+=30;
			}
			if(partnerId>0){
				Pet p=PetManager.SharedPetManager().getPet((ItemID)partnerId);
				EvolveInfo evInfo = PetManager.SharedPetManager ().getEvolutionData ((ItemID)p.m_PetId, p.m_Level);
				if(ItemManager.instance.GetItem(p.m_PetId).Count<=0 || evInfo!=null){
				}else{
					partnerId=-1;
				}
			}
		}
		bool hideBuyNotice = GameDataManager.getCurrentChannel ()==GameChannel.huawei || AldeniaManager.instance.aldeniaSDK.UseValidateUI ();
		if (weaponId > 0 && !hideBuyNotice) {
			CollectWeaponUI.Show (weaponId);
		} else if (partnerId > 0 && !hideBuyNotice) {
			NoticeBuyPetUI.Show(partnerId,ItemManager.instance.GetItem(partnerId).Count>0,true,-1);
		} else {
			if (petId!=-1) {
				GameLevelOverUI.Show ();
			}else{
				UIManager.instance.ShowPanel ("ScoreCountUI", 0);
			}
		}
	}
}
