/*
 * Holds one bonus-dungeon activity built from partner data and the last level of a given list, and
 * decides the drop after a clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Callarix_Exclusive_Dungeons
{
    public string activityName;
    public string spriteName;
    public int itemID;
    public int itemRate;
    public string descUp;
    public string descDown;
    public LittleLevelData levelData;

    public int getReward(bool firstTime)
    {
        // A first clear always drops the item. Otherwise a 0-99 roll below itemRate wins, so an
        // itemRate of 30 gives a 30% chance. -1 means no drop.
        if (firstTime || itemRate > UnityEngine.Random.Range(0, 100)) return itemID;
        else return -1;
    }

    public Callarix_Exclusive_Dungeons(Callarix_DatasClass datas, List<LittleLevelData> levelData)
    {

        activityName = datas.activityName;
        spriteName = datas.spriteName;
        itemID = datas.rewardStr.ToInt();
        itemRate = datas.rewardRateStr.ToInt();
        this.levelData = levelData[levelData.Count - 1];
        descUp = datas.descUp;
        descDown = datas.descDown;
    }
}
