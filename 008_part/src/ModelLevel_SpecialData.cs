/// <summary>
/// One special stage of the stage map, read from the config ModelLevelSepcialData
/// (ModelLevel_ReadDatas, List&lt;ModelLevel_SpecialData&gt;) and shown by SpecialLevel.
/// </summary>
public class ModelLevel_SpecialData
{
    public int levelId;         // the stage it stands beside
    public int positionId;      // index into the map's special positions
    public int typeId;          // look of the stage; 0 or more opens enterLevelId on a click
    public int time;            // minutes it stays after it first shows
    public int enterLevelId;    // the stage a click opens
    public int isDestory;       // 0: removed once done, else it stays as a station
    public int enterType;       // SpecialEnterType of the station; 0 picks one at random
}
