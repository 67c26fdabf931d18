using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A street: a road piece with end triggers "endN" along it. The first end trigger the player
/// passes marks it triggered; the next piece goes at its RoadUtil end.
/// </summary>
public class StreetUtil : MonoBehaviour
{
    public RoadUtil myRoadUtil;
    public bool isStreet = true;
    /// <summary>
    /// Index of the last end trigger of the street.
    /// </summary>
    public int roadCount = 1;

    private bool isTriggered;
    private int curIndex;

    public bool IsTriggered()
    {
        return isTriggered;
    }

    public void TriggerRoad(int index)
    {
        isTriggered = true;
        curIndex = index;
    }

    /// <summary>
    /// True when the player has reached the street's last end trigger.
    /// </summary>
    public bool CheckCurRoads()
    {
        return curIndex >= roadCount;
    }

    public Vector3 GetEndLocation()
    {
        return myRoadUtil.getNextPosition();
    }

    public Quaternion GetEndRotation()
    {
        return myRoadUtil.getNextRotation();
    }

    /// <summary>
    /// Readies the placed street for the player: nothing triggered yet.
    /// </summary>
    public IEnumerator createNextRoad(List<NewRoadInfo> roadInfos)
    {
        isTriggered = false;
        curIndex = 0;
        yield return null;
    }

    /// <summary>
    /// Before the street goes back to the pool: its end triggers are switched on again.
    /// </summary>
    public IEnumerator recycleRoads()
    {
        Collider[] colliders = GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].name.StartsWith("end"))
            {
                colliders[i].enabled = true;
            }
        }
        isTriggered = false;
        curIndex = 0;
        yield return null;
    }
}
