/// <summary>
/// Event tagged WhiteShineMax, dispatched when the story's white flash peaks.
/// </summary>
public class WhiteShineMax: GameEvent
{
    public new const string _TAG = "WhiteShineMax";
    public WhiteShineMax()
        : base(_TAG)
    {

    }
}
