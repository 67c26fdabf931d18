/*
 * Event tagged WeaponUpgradeEvent that carries the WeaponID passed to its constructor.
 */
using UnityEngine;

public class WeaponUpgradeEvent : GameEvent {
	public const string WEAPON_UPGRADE_TAG = "WeaponUpgradeEvent";
	public WeaponID weaponId;
	public WeaponUpgradeEvent(WeaponID id):base(WEAPON_UPGRADE_TAG) {
		weaponId = id;
	}
}
