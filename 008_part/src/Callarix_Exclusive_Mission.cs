/*
 * Builds a platform mission record from a shared data object. It copies the name, sprite and upper
 * description, keeps every given level entry except the last, and turns the comma-separated reward
 * text into item ids.
 */
using System.Collections.Generic;



public class Callarix_Exclusive_Mission
{


    public string activityName;
    public string spriteName;

    public List<LittleLevelData> levelData;


    public List<int> rewardItem;

    public string descUp;

    public Callarix_Exclusive_Mission(Callarix_DatasClass datas, List<LittleLevelData> levelData)
    {

        this.levelData = new List<LittleLevelData>();

        rewardItem = new List<int>();

        activityName = datas.activityName;
        spriteName = datas.spriteName;
        this.levelData.AddRange(levelData);
        // The final entry is always dropped, and an empty input list makes RemoveAt(-1) throw.
        this.levelData.RemoveAt(this.levelData.Count - 1);



        descUp = datas.descUp;




        string[] spRewards = datas.rewardStr.Split(new char[] { ',' });

        foreach (string oneRewards in spRewards)
        {

            rewardItem.Add(oneRewards.ToInt());

        }



    }
}
