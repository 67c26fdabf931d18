/// <summary>
/// Character skill ids (indexes of ObjectPool.skillControl; role N has skills 2N and 2N+1).
/// </summary>
public enum eSkill
{
    FIREARROW = 0,
    SHAPECHANGED = 1,
    INVISIBLE = 2,
}

/// <summary>
/// Tip indexes of the game run UI (5-7 are the attack tips).
/// </summary>
public enum TeachingType
{
    TYPE_TEACHING_CROWENEMY = 6,
}

/// <summary>
/// Slots of G_DataType.FUSHI_COUNT: 0-4 the five rune colours, then the QQ rune.
/// </summary>
public enum FushiType
{
    FUSHI_QQ = 5,
}

/// <summary>
/// Player.superSkillStatus: 0 none, 1 and 2 while the super skill plays.
/// </summary>
public enum SuperSkillStatus
{
    None = 0,
}

/// <summary>
/// The tag of BeginQTE sent by the spring boss: 0 starts a round, 2 shows the objects hidden
/// during the QTE again, 3 starts a guided round.
/// </summary>
public static class GameQTE
{
    public const int TutorialQTE_Normal = 0;
    public const int TutorialQTE_Success = 2;
    public const int TutorialQTE_Guide = 3;
}

/// <summary>
/// Values of the current run.
/// </summary>
public static class DynamicData
{
    public static float RunTime;
}
