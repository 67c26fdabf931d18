using System;

/// <summary>
/// The missions of the old hero screens' equipment cards. A mission's type is written by name in
/// UIReadData (mission_Type, e.g. "Mission_CoinNum"); a mission is done when the hero's value for
/// that type (LTUIInterface.getCurrentMissionTypeValue) reaches the mission's value.
/// </summary>
public class UIMissionSystem
{
    private static UIMissionSystem mInstance;

    public static UIMissionSystem instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UIMissionSystem();
            }
            return mInstance;
        }
    }

    public missionType getCurrentMissionType(string desc)
    {
        if (Enum.IsDefined(typeof(missionType), desc))
        {
            return (missionType)Enum.Parse(typeof(missionType), desc);
        }
        return missionType.Mission_Null;
    }

    /// <summary>Whether hero heroId has done mission missionIndex (from 0) of UIReadData.mission_cons.</summary>
    public bool checkMissionState(int heroId, int missionIndex)
    {
        UIMissonConstruct mission = UIReadData.instance.mission_cons[missionIndex];
        missionType type = getCurrentMissionType(mission.mission_Type);
        return LTUIInterface.instance.getCurrentMissionTypeValue(heroId, type) >= mission.mission_value;
    }
}
