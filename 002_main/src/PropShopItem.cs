/*
 * Plain data for one prop shop entry: shop id, granted item, quantity, pay config and base use
 * duration.
 */
using UnityEngine;

public class PropShopItem {
	public int id;
	public int itemId;
	public int nums;
	public int payConfigId;
	public float time;
}
