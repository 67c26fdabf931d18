/*
 * Turns three parallel comma-separated strings from the partner data into reward groups, then
 * rolls one item per group. The constructor fills the group table, and getExclusiveReward only
 * reads it, returning an item ID for each group whose roll lands inside its chances.
 */
using ItemManger;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Callarix_Exclusive_Reward
{
    public string activityName;
    public string spriteName;
    public string description;
    public string descUp;


    /// <summary>
    /// Item IDs (key) pair with their percent chances (value) by index.
    /// </summary>
    private Dictionary<List<int>, List<int>> rewardItems = new Dictionary<List<int>, List<int>>();

    public List<int> getExclusiveReward()
    {
        List<int> r = new List<int>();

        int ran;
        int addRate;
        foreach (KeyValuePair<List<int>, List<int>> item in rewardItems)
        {
            ran = UnityEngine.Random.Range(0, 100);

            addRate = 0;
            // Walks the cumulative chances: with 30,50 a roll of 45 fails 30 and passes 80, so the
            // second item is picked. Chances that sum under 100 can leave a group without a pick.
            for (int i = 0; i < item.Value.Count; i++)
            {
                addRate += item.Value[i];
                if (ran < addRate)
                {
                    r.Add(item.Key[i]);
                    break;
                }
            }
        }

        return r;
    }

    public Callarix_Exclusive_Reward(Callarix_DatasClass datas)
    {
        activityName = datas.activityName;
        spriteName = datas.spriteName;
        descUp = datas.descUp;

        List<int> keys = new List<int>();
        List<int> values = new List<int>();
        string[] descStrs = datas.rewardDescStr.Split(',');
        string[] rewardStrs = datas.rewardStr.Split(',');
        string[] rewardRateStrs = datas.rewardRateStr.Split(',');
        for (int i = 0; i < descStrs.Length; i++)
        {
            if (string.IsNullOrEmpty(description))
            {
                description = descStrs[i];
            }
            else
            {
                // A text missing from the description lines so far closes the current group and
                // opens a new one. A text already contained stays in the current group.
                if (Array.IndexOf(description.Split('\n'), descStrs[i]) < 0)
                {
                    //add
                    rewardItems.Add(keys, values);
                    keys = new List<int>();
                    values = new List<int>();

                    description += "\n" + descStrs[i];
                }
            }

            keys.Add(rewardStrs[i].ToInt());
            values.Add(rewardRateStrs[i].ToInt());

            if (i == descStrs.Length - 1)
            {
                rewardItems.Add(keys, values);
            }
        }
    }
}
