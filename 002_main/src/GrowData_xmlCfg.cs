#region 服务器xml配置文件数据
// 每一级的相关数值//////////////////
public class GrowData_AdditionConfig
{
    /// <summary>
    /// GetDetailConfigId picks rows by list position, not by this field. Each ConfigId field below
    /// is an id in the detail table.
    /// </summary>
    public int level;
    public int scoreAddConfigId;
    public int coinAddConfigId;
    public int itemtimeAddConfigId;
    public int attackAddConfigId;
    public int critAddConfigId;
}
/// <summary>
/// Detail row keyed by id, holding a growth level's bonus, unlock threshold, progress needed and
/// costs.
/// </summary>
public class GrowData_DetailConfig
{
    public int id;
    public int AddValue;
    public int UnLockStarNum;
    public int NeedUpgradeTime;
    public int coinCostNum;
    public int costItemId;
    public int costItemNum;
    public int ForceUnlockDiamondNum;
}
#endregion
