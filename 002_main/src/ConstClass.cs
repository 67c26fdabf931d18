/// <summary>
/// Holds static flags shared across the game, with their starting values. Instances carry no state.
/// </summary>
public class ConstClass 
{
    public ConstClass()
    {
    }

    public static bool isGameRun = false;//是否正在游戏中
    public static bool showLevelInSelect = true;//系列赛是否显示关卡列表
}
