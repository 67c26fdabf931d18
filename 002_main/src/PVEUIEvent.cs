/// <summary>
/// Game event that carries a text message under one shared tag.
/// </summary>
public class PVEUIEvent : GameEvent
{
    public const string _TAG = "UIAndGameEvent";

    public string message;

    public PVEUIEvent(string msg)
        : base(_TAG)
    {
        message = msg;
    }
}
