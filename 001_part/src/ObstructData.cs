using UnityEngine;

/// <summary>
/// One obstacle of a road piece, kept as data and created by MapObstructManager once the player
/// comes near: the pool name, its place under the piece, and the settings of its kind.
/// </summary>
[System.Serializable]
public class ObstructData
{
    public string name;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localScale;
    public int roadIndex;
    public AirFlyData airFlyData;
    public BombPlaneData bombPlaneData;
    public SnailData snailData;
    public SnowBallData snowBallData;
}

/// <summary>
/// The flight over a springboard: its time and the start, top and end points.
/// </summary>
[System.Serializable]
public class AirFlyData
{
    public float totalTime;
    public Vector3[] localPosition;
}

[System.Serializable]
public class BombPlaneData
{
    public BombRange[] bombRange;
}

[System.Serializable]
public class SnailData
{
    public float distance;
    public float speed;
}

[System.Serializable]
public class SnowBallData
{
    public Vector3 movePosition;
    public SnowBallParam[] snowBallParam;
}

[System.Serializable]
public class SnowBallParam
{
    public string snowName;
    public Vector3 offset;
    public Quaternion localRotate;
    public float speed;
}

/// <summary>
/// The obstacles of one enemy group of a road piece and the points where a collectible can lie.
/// </summary>
[System.Serializable]
public class ObstructDataGroup
{
    public ObstructData[] obstructs;
    public Vector3[] collectPoint;
}
