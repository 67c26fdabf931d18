/*
 * Hands out a looping sequence of map segments, each a scene, ground ID, obstacle ID and speed,
 * built from per-scene lists of MapContent entries set in the Inspector. GetNextMapContent reads
 * the entry at SceneMapId in scene SceneID, resolves random-library and package entries into
 * concrete ground_obstacle pairs from the mapLib and mapPackage tables, and moves the cursors on.
 * SceneID, SceneMapId and ArrayMapId are the shared cursor state that GetNextMapContent, SkipMap
 * and ResetMapRandom change. Start must run first, because it creates sceneLoopCount and sets the
 * starting cursors.
 */
using UnityEngine;

public class MapRandom : MonoBehaviour
{
    /// <summary>
    /// Set in Start to the last enabled instance, so other code can reach the cursor state without
    /// a reference.
    /// </summary>
    public static MapRandom self;
    /// <summary>
    /// One-based index into mapContentArrList, not the SceneID value stored inside each
    /// MapContentArr; wraps back to 1 after the last scene.
    /// </summary>
    public int SceneID;
    [HideInInspector]
    private int GroundID;
    [HideInInspector]
    private int ObstaclesID;
    [HideInInspector]
    private float Speed;
    [HideInInspector]
    public int[] sceneLoopCount;

    // 场景数量
    public int sceneNum = 3;
    //场景地图索引表

    public MapContentArr[] mapContentArrList = new MapContentArr[0];
    // 场景设置表
    private MapContent[] mapIndexTable;
    /// <summary>
    /// Each MapLib holds a comma-separated list of "ground_obstacle" pairs; a 随机 entry with mapID n
    /// picks from mapLib[n - 1].
    /// </summary>
    private MapLib[] mapTable;
    /// <summary>
    /// Scratch holder for the library or package resolved by the most recent GetNextMapContent
    /// call.
    /// </summary>
    private MapLib m_mapLib;
    //素材包表
    public MapLib[] mapLib = new MapLib[]
    {
        new MapLib("3_1,3_2,3_3,3_4,3_5,3_15","纯岩石"),
        new MapLib("1_1,1_3,1_5,1_8,1_10,1_11,2_13,3_24,4_6","简单"),
        new MapLib("1_2,2_9,3_2,3_3,3_4,3_13,3_16,3_19,3_20","中等"),
        new MapLib("1_4,1_7,2_1,2_3,2_4,2_8,3_6,3_14,3_15,3_18,3_23,4_1,4_2,4_5","困难"),
        new MapLib("2_2,2_6","极难"),
        new MapLib("1_5,1_10,1_11,1_13,2_1,2_6,2_11,2_12,2_13,3_6,3_23,3_24,4_1,4_2,4_8,4_11,4_13","跳台"),
        new MapLib("1_13,3_7,3_8,3_9,3_25,4_3,4_4,4_10","小鲨鱼"),
        new MapLib("1_2,1_3,1_4,1_7,2_8,2_13,3_13,3_14,3_19,3_20","渔网"),
        new MapLib("2_7,3_12,4_5,4_6,4_7","青蛙"),
        new MapLib("1_2,1_3,1_5,1_9,1_12,2_2,2_3,2_4,2_9,3_14,3_16,3_19,3_20,3_21,3_23,3_24,3_25,4_8","螃蟹"),
        new MapLib("1_5,1_6,1_7,1_13,2_2,2_5,2_10,2_11,2_12,2_13,3_10,3_18,4_3,4_4,4_11","炸弹"),
        new MapLib("3_24,4_7,4_8,4_10,4_12","信标"),
        new MapLib("1_2,2_9,3_2,3_3,3_4,3_16","中等"),
        new MapLib("3_2,3_6,3_10,3_11,4_1,4_2,4_6","简单"),
        new MapLib("3_1,3_3,3_4,3_8,4_3,4_4,4_5,4_7,4_8,4_9,4_10,5_4,5_5,5_6,5_7,5_9,5_10","中等"),
        new MapLib("3_5,5_1,5_2,5_3","困难"),
        new MapLib("3_5,3_8,4_8,4_9,4_10,5_4","固定食人鱼"),
        new MapLib("3_5,3_8,5_5","移动食人鱼"),
        new MapLib("3_1,3_6,3_10,3_11,3_14,4_1,4_2,4_3,4_5,4_6,4_10,5_2,5_3,5_6,5_7,5_11","钟乳石"),
        new MapLib("3_1,3_3,3_5,3_6,3_8,3_10,3_11,4_1,4_2,5_1,5_2,5_6,5_7,5_9,5_10","石柱"),
        new MapLib("3_2,3_10,3_11,4_1,5_4,5_6,5_10","鸭子"),
        new MapLib("3_2,3_8,4_3,4_9,5_4","跳台"),
        new MapLib("1_1,1_7,1_8,2_1,2_2,2_6,2_8,3_1,3_2,3_3,3_4,3_5,3_6,3_8,4_1,4_2,4_5,5_2,5_4,5_7","青蛙"),
        new MapLib("1_2,1_5,3_5,4_5,5_5","礁石"),
        new MapLib("1_2,1_4,1_6,2_2,3_2,3_4,3_6,5_2","鳄鱼"),
        new MapLib("1_3,2_4,2_8,3_2,3_8,4_2,4_3,4_4,4_8,5_2,5_3,5_6,5_7,5_8","跳台"),
        new MapLib("1_3,1_4,2_3,2_4,2_5,3_1,3_3,4_1,4_3,5_1,5_3,5_4,5_6,5_7","螃蟹"),
        new MapLib("1_6,2_6,2_7,3_6,4_6,5_6","食人花"),
        new MapLib("2_8,3_8,4_8,5_8","海豚"),
        new MapLib("3_7,3_8,4_2,4_4,5_5,5_7","鲨鱼"),
        new MapLib("1_4,2_5,2_6,3_4,4_4,5_4","观赏鱼"),
        new MapLib("3_2,4_1,4_6,5_3,5_8","小黄鸭"),
        new MapLib("1_2,1_3,1_5,1_6,1_7,1_8,2_1,2_4,2_5,2_7","简单"),
        new MapLib("1_1,1_4,2_2,2_3,2_6,2_8,3_2,3_3,3_7,3_8,4_1,4_2,4_3,4_4,4_7,4_8,5_1,5_2,5_5,5_6,5_7,5_8","中等"),
        new MapLib("3_1,3_4,3_5,3_6,4_5,4_6,5_3,5_4","困难")};
    //素材包表
    public MapLib[] mapPackage = new MapLib[]
    {
        new MapLib("1_16,1_17","连续螃蟹难"),
        new MapLib("2_15,3_29","连续螃蟹过度至连续鳄鱼"),
        new MapLib("2_16,2_17","连续鳄鱼"),
        new MapLib("3_30,2_19","连续滑动"),
        new MapLib("2_18,3_31","连续滑动"),
        new MapLib("3_32,4_14","连续滑动"),
        new MapLib("4_15,4_16","连续滑动"),
        new MapLib("4_6,3_14,5_11","连续钟乳石"),
        new MapLib("3_5,3_15","山洞难"),
        new MapLib("4_5,5_13","山洞难"),
        new MapLib("3_16,5_14","山洞难"),
        new MapLib("3_17,3_9","山洞难"),
        new MapLib("5_8,5_15","山洞难"),
        new MapLib("5_16,3_18","山洞难"),
        new MapLib("3_9,5_9","螃蟹礁石"),
        new MapLib("3_9,5_9","螃蟹礁石"),
        new MapLib("4_9,3_10","渔网礁石"),
        new MapLib("4_10,2_9,5_10","螃蟹食人花"),
        new MapLib("1_9,5_11","渔网鲨鱼"),
        new MapLib("3_11,2_10","鳄鱼礁石"),
        new MapLib("2_11,4_11","螃蟹礁石"),
        new MapLib("5_12,4_12,5_13","木板螃蟹")
    };

    //生成当前场景id
    [HideInInspector]
    public int SceneMapId = 0;
    /// <summary>
    /// Position inside the current 打组 package; SceneMapId stays on the package entry until this has
    /// walked through every pair.
    /// </summary>
    [HideInInspector]
    public int ArrayMapId = 0;
    // Use this for initialization
    void Start()
    {
        // sceneLoopCount is sized to the scene list here, so ResetMapRandom and the scene wrap in
        // GetNextMapContent need Start to have run.
        self = this;
        sceneLoopCount = new int[mapContentArrList.Length];

        if (!isDebug)
        {
            SceneID = 1;
            SceneMapId = 0;
        }
        else
        {
            //调试第几个地图库
            SceneMapId = mapContentStartID - 1;
            // Example: mapContentStartID = 0 gives -1, clamped to the first entry.
            if (SceneMapId < 0) SceneMapId = 0;
        }

    }
    //获取当前场景的所有地图id
    [ContextMenu("GetAllSceneID")]

    public int[] GetAllSceneID()
    {
        // Collects the SceneID stored in each MapContentArr, in list order, and logs each one.
        int[] arry = new int[mapContentArrList.Length];
        for (int i = 0; i < mapContentArrList.Length; i++)
        {
            arry[i] = mapContentArrList[i].SceneID;
            Debug.Log(arry[i]);
        }

        return arry;

    }
    //返回id对应的路线数
    public int GetRoadCount(int id)
    {
        // id is one-based, so id 1 reads mapContentArrList[0].
        MapContent[] mapIndexTable = mapContentArrList[id - 1].mapContents;


        int count = 0;
        foreach (MapContent m_content in mapIndexTable)
        {
            // 指定 and 随机 entries add one segment each, a 打组 entry adds as many as its package
            // lists, and 特殊 entries fall to default and add none.
            switch (m_content.type)
            {
                case MapType.指定:

                    count++;
                    break;
                case MapType.随机:

                    count++;

                    break;
                case MapType.打组:
                    // Example: mapID 2 refers to mapPackage[1], "2_15,3_29", which adds 2 to the
                    // count.
                    if (m_content.mapID <= mapPackage.Length)
                    {
                        MapLib m_mapLib = mapPackage[m_content.mapID - 1];
                        string[] maps = m_mapLib.maps.Split(',');
                        count += maps.Length;
                    }
                    else
                    {
                        Debug.LogError("打组ID超过组数量");
                    }
                    break;
                default:

                    break;
            }
        }
        Debug.Log("GetRoadCount:" + count);
        return count;
    }

    /// <summary>
    /// The "ground_obstacle" string picked most recently, such as "3_15".
    /// </summary>
    private string roadStr = "";

    //返回场景max mapconfig
    public MapConfig GetNextMapContent()
    {
        // Re-read on every call, because the scene may have changed on the previous call.
        mapIndexTable = mapContentArrList[SceneID - 1].mapContents;

        if (isDebug)
        {
            // In debug mode the cursor cycles only through entries mapContentStartID to
            // mapContentEndID (one-based, inclusive) of the current scene.
            if (SceneMapId > mapContentEndID - 1)
            {
                SceneMapId = mapContentStartID - 1;
                ArrayMapId = 0;
            }
        }
        //加载地图数量超过长度
        if (SceneMapId >= mapIndexTable.Length)
        {
            // Scene list used up: count the loop, move to the next scene from its first entry, and
            // retry there.
            sceneLoopCount[SceneID - 1]++;
            SceneMapId = 0;
            ArrayMapId = 0;
            SceneID++;
            // Example: with 3 scenes, SceneID goes from 3 to 4 and is brought back to 1.
            if (SceneID > mapContentArrList.Length) SceneID -= mapContentArrList.Length;
            // The retry reads the next scene's list; a scene whose list is empty would lead
            // straight into another wrap.
            return GetNextMapContent();
        }
        else
        {
            MapContent content = mapIndexTable[SceneMapId];

            switch (content.type)
            {
                case MapType.指定:
                    SceneMapId++;
                    return new MapConfig(content.type, mapContentArrList[SceneID - 1].SceneID, content.mapID, content.obstacleID, content.speed);
                case MapType.随机:
                    m_mapLib = mapLib[content.mapID - 1];
                    string[] maps = m_mapLib.maps.Split(',');


                    // Random.Range with int arguments leaves out the upper bound, so each pair in
                    // the library has the same chance.
                    roadStr = maps[Random.Range(0, maps.Length)];
                    GroundID = int.Parse(roadStr.Split('_')[0]);
                    ObstaclesID = int.Parse(roadStr.Split('_')[1]);

                    maps = null;

                    SceneMapId++;
                    // The pick is returned as 指定 because it is now a concrete ground and obstacle
                    // pair.
                    return new MapConfig(MapType.指定, mapContentArrList[SceneID - 1].SceneID, GroundID, ObstaclesID, content.speed);
                case MapType.特殊:
                    SceneMapId++;
                    // Boss entries carry no obstacle, so 0 is sent.
                    return new MapConfig(content.type, mapContentArrList[SceneID - 1].SceneID, content.mapID, 0, content.speed);
                case MapType.打组:
                    m_mapLib = mapPackage[content.mapID - 1];
                    maps = m_mapLib.maps.Split(',');

                    // Hands out one pair of the package per call, in listed order.
                    roadStr = maps[ArrayMapId];

                    GroundID = int.Parse(roadStr.Split('_')[0]);
                    ObstaclesID = int.Parse(roadStr.Split('_')[1]);

                    ArrayMapId++;
                    // Example: "2_15,3_29" gives 2/15 with ArrayMapId 1, then 3/29; at 2 the
                    // cursor moves past the package entry and ArrayMapId goes back to 0.
                    if (ArrayMapId >= maps.Length)
                    {
                        SceneMapId++;
                        ArrayMapId = 0;
                    }


                    return new MapConfig(MapType.指定, mapContentArrList[SceneID - 1].SceneID, GroundID, ObstaclesID, content.speed);
                default:

                    break;
            }



        }
        // Reached only for a type value outside the four cases handled above.
        return null;
    }

    /// <summary>
    /// Moves skipNum entries forward in the current scene, then returns the segment there; skipNum
    /// 0 just fetches the next segment and keeps the package position.
    /// </summary>
    public MapConfig SkipMap(int skipNum)
    {
        SceneMapId += skipNum;
        // A package entered part-way would otherwise keep an ArrayMapId left over from a different
        // package.
        if (skipNum != 0) ArrayMapId = 0;
        return GetNextMapContent();

    }


    public int GetSceneMapID()
    {
        return SceneMapId;

    }

    //重置地图为0
    public void ResetMapRandom()
    {
        // Puts every cursor back to the first entry of scene 1 and clears the loop counters.
        SceneMapId = 0;
        ArrayMapId = 0;
        SceneID = 1;
        for (int i = 0; i < sceneLoopCount.Length; i++)
        {
            sceneLoopCount[i] = 0;
        }
    }

    /// <summary>
    /// Turns on the mapContentStartID and mapContentEndID window used by Start and
    /// GetNextMapContent.
    /// </summary>
    public bool isDebug;
    public int mapContentStartID;
    public int mapContentEndID;


}

[System.Serializable]
public class MapLib
{
    /// <summary>
    /// Pairs are "ground_obstacle"; the part before the underscore becomes mapID and the part after
    /// it becomes obstacleID.
    /// </summary>
    public string maps = "3_1,3_2,3_3,3_4,3_5,3_15";
    public string info = "地图库描述";

    public MapLib() { }
    public MapLib(string maps, string info)
    {
        this.maps = maps;
        this.info = info;
    }
}

/// <summary>
/// The finished result of one GetNextMapContent call; sceneID is copied from MapContentArr.SceneID.
/// </summary>
public class MapConfig
{
    public int sceneID;
    public int mapID;
    public int obstacleID;
    public float speed;
    public MapType type = MapType.指定;

    public MapConfig(MapType type, int sceneID, int mapID, int obstacleID, float speed)
    {
        this.type = type;
        this.sceneID = sceneID;
        this.mapID = mapID;
        this.obstacleID = obstacleID;
        this.speed = speed;
    }
}

[System.Serializable]
public class MapContentArr
{
    /// <summary>
    /// Used in order by GetNextMapContent; SceneMapId indexes into this array.
    /// </summary>
    public MapContent[] mapContents;
    public int SceneID = 1;


}
[System.Serializable]
public class MapContent
{
    public MapType type = MapType.指定;
    /// <summary>
    /// For 指定 this is the ground ID; for 随机 and 打组 it is a one-based index into mapLib or
    /// mapPackage.
    /// </summary>
    public int mapID = 1;
    public int obstacleID = 1;
    public float speed;


    public MapContent() { }



    //传入类型字符串A
    public MapContent(string maps)
    {

        // Accepted forms are "A:ground_obstacle:speed", "R:lib:speed", "Z:package:speed" and
        // "Boss:speed"; any other prefix keeps the field defaults.
        string[] groundStr = maps.Split(':');
        if (groundStr[0] == "A")
        {
            type = MapType.指定;
            string[] idArry = groundStr[1].Split('_');
            mapID = int.Parse(idArry[0]);
            obstacleID = int.Parse(idArry[1]);
            speed = float.Parse(groundStr[2]);
        }
        else if (groundStr[0] == "R")
        {
            type = MapType.随机;
            mapID = int.Parse(groundStr[1]);
            speed = float.Parse(groundStr[2]);
        }
        else if (groundStr[0] == "Z")
        {
            type = MapType.打组;

            mapID = int.Parse(groundStr[1]);
            speed = float.Parse(groundStr[2]);
        }
        else if (groundStr[0] == "Boss")
        {
            type = MapType.特殊;
            // Boss has no ID part, so the speed is the second field.
            speed = float.Parse(groundStr[1]);
        }



    }

    /// <summary>
    /// 输入地图策略类型，地图ID，包内地图ID，速度
    /// </summary>
    public MapContent(MapType type, int mapID, int obstacleID, float speed)
    {
        this.type = type;
        this.mapID = mapID;
        this.obstacleID = obstacleID;
        this.speed = speed;

    }


}

/// <summary>
/// Random_Map, Package_Map and MAP_TYPE_SPECIAL are aliases that share the values of 随机, 打组 and 特殊,
/// so they compare equal to them.
/// </summary>
public enum MapType
{
    指定,
    随机,
    打组,
    特殊,
    Random_Map = 随机,
    Package_Map = 打组,
    MAP_TYPE_SPECIAL = 特殊,

}
