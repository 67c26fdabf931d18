using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A street: a road piece with end triggers "endN" along it, followed by the pieces of the rest of
/// its batch (RoadManager.generateNextRoad). The first end trigger the player passes marks it
/// triggered; the next street goes at the end of its last piece. The following pieces are no
/// streets of their own, so their end triggers add nothing, and they go back to the pool with it.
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
    private List<StreetUtil> nextRoads = new List<StreetUtil>();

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

    RoadUtil LastRoad()
    {
        return nextRoads.Count > 0 ? nextRoads[nextRoads.Count - 1].myRoadUtil : myRoadUtil;
    }

    public Vector3 GetEndLocation()
    {
        return LastRoad().getNextPosition();
    }

    public Quaternion GetEndRotation()
    {
        return LastRoad().getNextRotation();
    }

    /// <summary>
    /// Readies the placed street for the player (nothing triggered yet) and lays the batch's other
    /// pieces one after another from its end.
    /// </summary>
    public IEnumerator createNextRoad(List<NewRoadInfo> roadInfos)
    {
        isTriggered = false;
        curIndex = 0;
        isStreet = true;
        for (int i = 0; i < roadInfos.Count; i++)
        {
            RoadUtil last = LastRoad();
            StreetUtil next = MapManager.self.CreateRoadObject(roadInfos[i], last.getNextPosition(), last.getNextRotation()).GetComponent<StreetUtil>();
            next.isStreet = false;
            nextRoads.Add(next);
        }
        yield return null;
    }

    /// <summary>
    /// Before the street goes back to the pool: its following pieces go back with their enemies and
    /// obstacles, and its end triggers are switched on again.
    /// </summary>
    public IEnumerator recycleRoads()
    {
        for (int i = 0; i < nextRoads.Count; i++)
        {
            yield return StartCoroutine(nextRoads[i].recycleRoads());
            MapManager.self.RecycleEnemys(nextRoads[i].gameObject);
            ObjectPool.self.addObject(nextRoads[i].gameObject);
        }
        nextRoads.Clear();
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
