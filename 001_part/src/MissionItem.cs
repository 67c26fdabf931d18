/*
 * Describes a mission whose progress and claimed state live in PlayerPrefs under id +
 * "_cur_progress" and id + "_completed", encoded through MD5Code. Writing CurProgress equal to the
 * target grants the rewards by adding each reward's amount to the same "_amount" keys that
 * ConsumerItem reads, so rewards land in consumable counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 任务信息
/// </summary>
[Serializable]
public class MissionItem
{
    [SerializeField]
    public string id;           //任务ID  
    [SerializeField]
    public string name;         //名称
    [SerializeField]
    public string description;  //描述
    [SerializeField]
    public int number;          //数量
    [SerializeField]
    public int progress;        //完成指标（可能是某事件发生的次数，可能是其他事件）

    [SerializeField]
    public int order;           //排序
    [SerializeField]
    public int score;           //分数

    [SerializeField]
    public List<RewardItem> rewards;

    public RewardItem this[int index]
    {
        get
        {
            return this.rewards[index];
        }
    }

    // 记录任务完成的进度,会保存到磁盘
    public int CurProgress 
    {
        get{
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(id + "_cur_progress"), MD5Code.Encode("0"))));  
        }

        set{
            PlayerPrefs.SetString(MD5Code.Encode(id + "_cur_progress"), MD5Code.Encode(value + ""));
            // Rewards fire only on exact equality with progress, and again each time that value is
            // written.
            if (value == this.progress)
            {
                this.MissionComplete();
            }
        } 
    }

    // 记录是否已领取
    public int Completed
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(id + "_completed"), MD5Code.Encode("0"))));
        }

        set
        {
            PlayerPrefs.SetString(MD5Code.Encode(id + "_completed"), MD5Code.Encode(value + ""));
        }
    }

    public void AddReward(RewardItem ri)
    {
        if (null == this.rewards)
        {
            this.rewards = new List<RewardItem>(); 
        }
        this.rewards.Add(ri);
    }

    public void MissionComplete()
    {
        // Needs rewards to be filled, by serialization or AddReward; a stored count of 3 with a
        // reward amount of 2 becomes 5.
        int rewardLength = this.rewards.Count;
        RewardItem ri = null;
        int amount = 0; 
        for (int i = 0; i < rewardLength; ++i)
        {
            ri = this[i];  
            amount = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(ri.id  + "_amount"), MD5Code.Encode("0"))));       
            PlayerPrefs.SetString(MD5Code.Encode(ri.id + "_amount"), MD5Code.Encode((ri.amount + amount) + ""));
        }
    }

    public static void SetCompleteById(string _id)
    {
        // Writes "1" only when the id is not already marked.
        if (1 != int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(_id + "_completed"), MD5Code.Encode("0")))))
        {
            PlayerPrefs.SetString(MD5Code.Encode(_id + "_completed"), MD5Code.Encode("1"));
        } 
    }
}
