/*
 * Plain data for one shop entry: ids, quantity, name, sprite, price and type.
 */
using UnityEngine;

public class ShopItem{
	public int id;
	public int itemID;
	public int nums;
	public string name;
	public string spriteName;
	public float money;
	public string type;

}
