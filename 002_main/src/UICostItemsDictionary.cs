/*
 * Counts spent items in a static map keyed by item id; the first item with an id is stored itself,
 * with Count set to one.
 */
using UnityEngine;
using System.Collections.Generic;
public class UICostItemsDictionary:MonoBehaviour
{
    static public Dictionary <int,Item> CostItemList =new Dictionary<int,Item> ();
    public void CostItem(Item item)
    {
       if(CostItemList.ContainsKey(item.itemId))
       {
            CostItemList[item.itemId].Count += 1;
       }
       else
       {
            item.Count = 1;
            CostItemList.Add(item.itemId, item);
       }
    }


}
