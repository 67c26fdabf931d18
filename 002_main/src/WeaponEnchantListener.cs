/*
 * Plays an enchant effect for a bound weapon. It listens for WeaponEnchantEvent from Awake until
 * OnDestroy. When the event's weaponId equals the equipped value, it messages its parent with
 * bindWeaponId minus 1100.
 */
using UnityEngine;

public class WeaponEnchantListener : MonoBehaviour {

	int bindWeaponId;
	public void Init(int bindWeaponId)
	{
		this.bindWeaponId = bindWeaponId;
	}

	void Awake()
	{
		GameEventDispatcher.addListener("WeaponEnchantEvent", OnEnchant);
	}

	void OnDestroy()
	{
		GameEventDispatcher.removeListener("WeaponEnchantEvent", OnEnchant);
	}
	void OnEnchant(object sender, GameEvent evt)
	{
		// The cast throws InvalidCastException if another event type arrives under this name.
		WeaponEnchantEvent vt = (WeaponEnchantEvent)evt;
		Debug.Log("OnEnchant__" + vt.weaponId + "__" + GameDataManager.getVali(G_DataType.G_VALI_EQUIP, false));
		if (vt.weaponId == GameDataManager.getVali(G_DataType.G_VALI_EQUIP, false))
		{
			gameObject.transform.parent.SendMessage("ShowWeaponEnchantEffect", bindWeaponId - 1100, SendMessageOptions.DontRequireReceiver);
		}
	}
}
