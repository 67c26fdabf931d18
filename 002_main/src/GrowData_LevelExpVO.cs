/// <summary>
/// Level row: NeedExp sets level thresholds; LastExp and CurrExp measure progress inside the level.
/// </summary>
public class GrowData_LevelExpVO
{
    public int Level;
    public int NeedExp;
    public int CurrExp;
    public int LastExp;
}
