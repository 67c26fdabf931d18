/*
 * Merges the map data of several MapRandom components into one MapRandom on this GameObject,
 * adding the component if it is missing. Combine sizes the target arrays from the summed source
 * lengths. It then copies each source in turn into the slots after the previous sources. Three
 * running offsets are shared by the helper methods. Within each source's content entries, every
 * Random_Map or Package_Map ID is shifted by the matching offset, so it still indexes its own
 * source's entries inside the merged mapLib or mapPackage arrays.
 */
using UnityEngine;

/**
 * 合并两个或以上的关卡地图随机数据
 **/
public class CombineMapRandom : MonoBehaviour 
{
    public MapRandom[] mapRandoms;

    /// <summary>
    /// Start index in the merged mapContentArrList for the source being copied; it equals the
    /// summed lengths of the sources already copied.
    /// </summary>
    int mapContentArrOffset = 0;
    /// <summary>
    /// Start index in the merged mapLib, also added to Random_Map IDs; read by CopyMapContents and
    /// ConcatMapLibs.
    /// </summary>
    int randomOffset = 0;
    int packageOffset = 0;

    [ContextMenu("Combine")]
    public void Combine()
    {
        // Offsets are cleared so that running Combine again starts at index 0 instead of past the
        // end of the new arrays.
        mapContentArrOffset = 0;
        randomOffset = 0;
        packageOffset = 0;
        
        if(mapRandoms.Length > 0)
        {
            // The merged result replaces this GameObject's own MapRandom arrays, so any data
            // already in them is discarded.
            MapRandom mapRandom = gameObject.GetComponent<MapRandom>();
            if (mapRandom == null)
            {
                mapRandom = gameObject.AddComponent<MapRandom>();
            }
            
            
            int totalMapContentArrLength = 0;
            int totalRandomMapsLength = 0;
            int totalPackagesLength = 0;
            for (int i = 0; i < mapRandoms.Length; i++)
            {
                totalMapContentArrLength += mapRandoms[i].mapContentArrList.Length;
                totalRandomMapsLength += mapRandoms[i].mapLib.Length;
                totalPackagesLength += mapRandoms[i].mapPackage.Length;
            }
            
            mapRandom.mapContentArrList = new MapContentArr[totalMapContentArrLength];
            mapRandom.mapLib = new MapLib[totalRandomMapsLength];
            mapRandom.mapPackage = new MapLib[totalPackagesLength];
            
            for (int i = 0; i < mapRandoms.Length; i++)
            {
                MapRandom mr = mapRandoms[i];
                
                // The copy has to run before the offsets below grow, because CopyMapContents reads
                // randomOffset and packageOffset for the current source.
                ConcatMapContentArr(mr.mapContentArrList, ref mapRandom.mapContentArrList);
                ConcatMapLibs(mr.mapLib, ref mapRandom.mapLib, randomOffset);
                ConcatMapLibs(mr.mapPackage, ref mapRandom.mapPackage, packageOffset);   
                
                // Example: if source A has 3 mapLib entries, source B's entries land at 3 and 4,
                // and a Random_Map content of B with mapID 1 becomes 4.
                mapContentArrOffset += mr.mapContentArrList.Length;
                randomOffset += mr.mapLib.Length;
                packageOffset += mr.mapPackage.Length;

            }
        }
        else
        {
            Debug.LogError("待合并的地图配置为空！");
        }
        
    }
    
    /**
     * 合并两个MapContentArr数组 这种深度复制方法 需要对MapContentArr做Copy处理
     **/
    private void ConcatMapContentArr(MapContentArr[] source, ref MapContentArr[] des)
    {
        for(int i=0;i<source.Length;i++)
        {
            // A new MapContentArr is built for each slot so that the shifted IDs below never
            // change the source components.
            des[i + mapContentArrOffset] = new MapContentArr();

            des[i + mapContentArrOffset].mapContents = new MapContent[source[i].mapContents.Length];
            
            CopyMapContents(source[i].mapContents,ref des[i + mapContentArrOffset].mapContents);
            
            des[i + mapContentArrOffset].SceneID = source[i].SceneID;
        }
    }

    /**
     * 深度复制 将默认赋值的随机地图和地图包添加offset
     * 为什么合并两个MapRandom就一定要重新创建一个新的MapRandom？
     * 因为随机地图和地图包的ID需要进行偏移处理，所以如果不复制的话，就会对源地图造成影响
     * 为什么不用CopyMapContentArr方法呢，因为CopyMapContentArr是没有别的需要做的偏移处理的，因此如果用CopyMapContentArr复制的话，
     * 如果还是要对ID进行偏移处理，就会对源地图造成影响，因此必须自行复制修改
     **/
    private void CopyMapContents(MapContent[] source,ref MapContent[] des)
    {
        for (int i = 0; i < source.Length; i++)
        {
            // The copy is built only from type, mapID, obstacleID and speed, so it is separate
            // from the source entry.
            MapContent temp = new MapContent(source[i].type,source[i].mapID,source[i].obstacleID,source[i].speed);

            if (source[i].type == MapType.Random_Map)
            {
                temp.mapID += randomOffset;
            }
            else if (source[i].type == MapType.Package_Map)
            {
                temp.mapID += packageOffset;
            }
            
            des[i] = temp;
        }
    }
    
    /**
     * 合并两个MapLib数组
     * 这种深度复制方法 浅复制的话 源MapLib和新MapLib会相互影响
     **/
    private void ConcatMapLibs(MapLib[] source, ref MapLib[] des,int offset)
    {
        // Each slot gets a fresh MapLib whose info and maps are taken from the source, placed at
        // offset + i.
        for (int i = 0; i < source.Length; i++)
        {
            des[i + offset] = new MapLib();
            des[i + offset].info = source[i].info;
            des[i + offset].maps = source[i].maps;
        }
    }


}
