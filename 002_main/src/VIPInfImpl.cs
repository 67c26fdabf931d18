using UnityEngine;

/// <summary>
/// Implements VIPInf by forwarding each call to a game singleton: gift purchase state to
/// UIBigGiftsManager, payment notes to DataController under the VIP note system, and effects to the
/// animation and sound managers.
/// </summary>
public class VIPInfImpl : VIPInf {

	public bool CanBuyWarriorGift()
	{
		return UIBigGiftsManager.instance.CanBuyWarriorGift();
	}

	public void MarkBuyWarriorGift()
	{
		UIBigGiftsManager.instance.MarkBuyWarriorGift();
	}

	public void TryShowPaymentNote(UILabel lab, float price)
	{
		DataController.instance.TryShowPaymentNote(lab, price, 1);
	}

	public void ShowLuckyComeAni()
	{
		LuckyComeAni.Show();
	}

	public void PlayCheapBuyBtn()
	{
		UIMusicManager2.instance.PlayEffect(UIMusicManager2.instance.cheapBuyBtnAudio);
	}

	public bool isYunYingShang()
	{
		return DataController.instance.isYunYingShang();
	}

}
