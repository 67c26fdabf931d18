/// <summary>
/// Game event with tag TAG that reports a level's id, whether it succeeded, and whether it is a big
/// level.
/// </summary>
public class LevelStatueEvent : GameEvent
{
    public const string TAG = "LevelStatueEvent";

    public int levelId;

    public bool isSuccess;

    public bool isBigLevel;

    public LevelStatueEvent(int levelId, bool statue, bool isBigLevel) : base(LevelStatueEvent.TAG)
    {
        this.levelId = levelId;
        this.isSuccess = statue;
        this.isBigLevel = isBigLevel;
    }
}
