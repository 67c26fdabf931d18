/// <summary>
/// What the pet system asks of the rest of the game (sounds, gifts, shop, weapon page, channel
/// activity), registered with PetManager.RegisterInf (PetInfImpl).
/// </summary>
public interface PetInf
{
	void PlayDownloadRole();

	void PlayDownloadPet();

	void PlaySkill(int skillId);

	void PlayCheapBuyBtn();

	bool CanBuyWarriorGift();

	void MarkBuyWarriorGift();

	void OpenShop();

	int getWeaponIndex(int roleId = -1);

	void BuyAllPet(PayPos pos);

	void OpenChannelActivitySuperEgg();

	void ShowLuckyComeAni();

	bool isYunYingShang();

	void PVEPetDownloadResult();
}
