/*
 * anaylseData parses both reward strings into item groups, and each getter returns one group at
 * random; anaylseData must run before either getter.
 */
using System;
using System.Collections.Generic;

public class OnlineRewardData
{
    public int index;
    public int time;
    public string rewards;
    public string doubleRewards;
    [NonSerialized]
    private List<List<Item>> onlineRewards;
    [NonSerialized]
    private List<List<Item>> onlineDoubleRewards;
    public void anaylseData()
    {
        onlineRewards = explainString(rewards);
        onlineDoubleRewards = explainString(doubleRewards);
    }
    public List<Item> getRewards()
    {
        return onlineRewards[UnityEngine.Random.Range(0, onlineRewards.Count)];
    }
    public List<Item> getDoubleRewards()
    {
        return onlineDoubleRewards[UnityEngine.Random.Range(0, onlineDoubleRewards.Count)];
    }
    private List<List<Item>> explainString(string rewards)
    {
        List<List<Item>> returnlist=new List<List<Item>>();
        // Groups are split by '#', items by ',', and each item is id_count; "1_5,2_3#4_1" gives
        // two groups, the first holding id 1 ×5 and id 2 ×3. A part without '_' or a number
        // throws.
        foreach(string perItem in rewards.Split('#')){
            List<Item> perList=new List<Item>();
            foreach(string stone in perItem.Split(',')){
                int itemId=int.Parse(stone.Split('_')[0]);
                int itemCount=int.Parse(stone.Split('_')[1]);
                perList.Add(ItemManager.instance.CloneItem(itemId,itemCount));
            }
            returnlist.Add(perList);
        }
        return returnlist;
    }
}
