/*
 * Describes purchasable charges. ChargeItemTmp holds a charge entry whose content is one delimited
 * string, and Parse turns it into a ChargeItem whose content is a list of entries, each with an
 * item id, a count and an optional charge id. ChargeData groups such items with their configs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GameUtil;
using CallBack;
using ItemManger;

public class ChargeData
{


    public List<ChargeItem> chargeItems;
    public List<chargeConfig> configs;

}
[Serializable]
public class ChargeItem
{
    public List<ChargeItemContent> content;
    public int id = 0;
    public int itemId= 0;
    public int type = 0;
    public string tag = "tag";
    public string desciption= "desc";


}
[Serializable]
public class ChargeItemTmp
{
    public int id = 0;
    public int itemId = 0;
    public int type = 0;
    public string tag = "tag";
    public string content="";

    /// <summary>
    /// Example: content "3_10,5_2_7" yields two entries, (3, 10, 0) and (5, 2, 7); desciption is
    /// not copied, so it keeps its default.
    /// </summary>
    public ChargeItem Parse()
    {
        ChargeItem item = new ChargeItem();
        item.id = this.id;
        item.itemId = this.itemId;
        item.type = this.type;
        item.tag = this.tag;
        var strArr = this.content.Split(',');
        int len = strArr.Length;
        item.content = new List<ChargeItemContent>();
        for (int i = 0; i < len; i++)
        {
            // Empty segments, such as one left by a trailing comma, are skipped.
            if (string.IsNullOrEmpty(strArr[i])) continue;
            var contents = strArr[i].Split('_');
            ChargeItemContent temp = new ChargeItemContent();

            // TryParse stores 0 in a field whose text isn't a number.
            int.TryParse(contents[0], out temp.itemId);
            int.TryParse(contents[1], out temp.nums);
            if (contents.Length > 2)
            {
                int.TryParse(contents[2], out temp.chargeId);
            }
            item.content.Add(temp);
        }
        return item;
    }
}
 [Serializable]
public class ChargeItemContent
{
    public int itemId;
    public int nums;
    public int chargeId;
    
    
}
