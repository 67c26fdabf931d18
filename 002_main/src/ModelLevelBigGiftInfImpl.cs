/*
 * Shows the warrior big gift at the _Beg position when UIBigGiftsManager allows it, saving the
 * open time first, and returns whether it was shown.
 */
using UnityEngine;

public class ModelLevelBigGiftInfImpl : ModelLevel_BigGiftsInterface {


	public bool ShowEnterChooseLevelBigGifts(bool isFromRolePanel){
		if(UIBigGiftsManager.instance.CanShowWarriorGift(BigGiftsShowPostion._Beg)){
			UIBigGiftsManager.instance.SaveGiftAlreadyOpenTime(BigGiftsShowPostion._Beg);
			UIBigGifts.Show(BigGiftsType.Warrior,BigGiftsShowPostion._Beg);
			UIBigGiftsManager.instance.isFirstFromRolePanel = false;
			return true;
		}else return false;
	}
}
