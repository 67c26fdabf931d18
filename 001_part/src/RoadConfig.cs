/*
 * Serializable pairing of a road type and a road count, with helpers that classify the type. The
 * boss roads are exactly the three Type_Boss values, and the tutorial roads are the two
 * Type_Tutorial values.
 */
using System;

[Serializable]
public class RoadConfig
{
	public enum RoadType
	{
		Type_Tutorial_Forest,
		Type_Tutorial_Snowfield,
		Type_Forest_Normal,
		Type_Forest_Disaster,
		Type_Forest_Reward,
		Type_Road_Snowfield,
		Type_Road_Palace,
		Type_Boss_Stone,
		Type_Boss_Move,
		Type_Boss_Tree
	}

	public RoadConfig.RoadType roadType;

	public int roadCount;

	public bool IsBossRoad()
	{
		return this.roadType == RoadConfig.RoadType.Type_Boss_Stone || this.roadType == RoadConfig.RoadType.Type_Boss_Move || this.roadType == RoadConfig.RoadType.Type_Boss_Tree;
	}

	public bool IsTutorialRoad()
	{
		return this.roadType == RoadConfig.RoadType.Type_Tutorial_Forest || this.roadType == RoadConfig.RoadType.Type_Tutorial_Snowfield;
	}

	public bool IsForestDisaster()
	{
		return this.roadType == RoadConfig.RoadType.Type_Forest_Disaster;
	}

	public bool IsForestReward()
	{
		return this.roadType == RoadConfig.RoadType.Type_Forest_Reward;
	}

	public bool IsBossStone()
	{
		return this.roadType == RoadConfig.RoadType.Type_Boss_Stone;
	}

	public bool IsBossMove()
	{
		return this.roadType == RoadConfig.RoadType.Type_Boss_Move;
	}

	public bool IsBossTree()
	{
		return this.roadType == RoadConfig.RoadType.Type_Boss_Tree;
	}

	/// <summary>
	/// Both snowfield types, tutorial and road, give 4, and palace gives 3. Every other type,
	/// including forest and boss roads, gives 6.
	/// </summary>
	public int GetRoadLevel()
	{
		switch (this.roadType)
		{
		case RoadConfig.RoadType.Type_Tutorial_Snowfield:
		case RoadConfig.RoadType.Type_Road_Snowfield:
			return 4;
		case RoadConfig.RoadType.Type_Road_Palace:
			return 3;
		}
		return 6;
	}
}
