/// <summary>
/// Type of ModelLevel_Gamelevel's field mAdapter, which nothing sets or reads.
/// </summary>
public class GameLevelAdapter
{
}
