// Stand-in for the channel SDK's record of the player's dungeon progress TencentItem (not the
// real SDK): saving only writes a line.
using UnityEngine;

public static class TencentItem
{
	public static void SaveStoneData(int value1, int value2, int value3)
	{
		Debug.Log("TencentItem: SaveStoneData " + value1 + " " + value2 + " " + value3);
	}
}
