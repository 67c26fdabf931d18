/*
 * Serializable lottery entry holding an item id, a count and a rate.
 */
using System;
[Serializable]
public class LotteryItem
{
	public int itemId;

	public int nums;

	public float rate;

}
