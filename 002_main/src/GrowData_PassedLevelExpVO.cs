/// <summary>
/// Experience per stage, keyed by PassLevel; a fully starred stage counts StarAllExp, not Star3Exp.
/// </summary>
public class GrowData_PassedLevelExpVO
{
    public int PassLevel;
    public int Star1Exp;
    public int Star2Exp;
    public int Star3Exp;
    public int StarAllExp;
}
