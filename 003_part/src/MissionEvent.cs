/// <summary>
/// Carries a mission id and success flag, using its class name as event name.
/// </summary>
public class MissionEvent : GameEvent
{
    public int missionId;
    public bool isSuccess;
    public MissionEvent(int missionId, bool isSuccess) : base(nameof(MissionEvent))
    {
        this.missionId = missionId;
        this.isSuccess = isSuccess;
    }
}
