/*
 * Holds one day's login reward row. ParseVO fills in the display name and sprite from ItemManager
 * and leaves both empty when the item is unknown.
 */
using UnityEngine;

public class SevenDayRewardVO
{
    public int DayNum; // 索引天数
    public int ItemId;
    public int nCount;
	public int MultyRation;

    [HideInInspector]
    public string ItemName;
    [HideInInspector]
    public string SpriteName;

    public void ParseVO()
    {
        ItemName = "";
        SpriteName = "";

        Item item = ItemManager.instance.GetItem(ItemId);
        // The sprite depends on DayNum mod 7. Days 1 and 8 use shop_1, days 5 and 12 use shop_2,
        // days 2, 4, 7 and those plus 7 use shop_6, and days 3, 6, 10 and 13 keep the item's own
        // sprite.
        int nDayIndex = DayNum % 7;
        if (null != item)
        {
            this.ItemName = item.name;

            if (1 == nDayIndex)
                SpriteName = "shop_1";
            else if (5 == nDayIndex)
                SpriteName = "shop_2";
            else if (2 == nDayIndex || 4 == nDayIndex || 0 == nDayIndex)
                SpriteName = "shop_6";
            else
                SpriteName = item.spriteName;
        }
    }
}
