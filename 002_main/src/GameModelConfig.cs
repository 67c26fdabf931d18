/// <summary>
/// Serializable holder wrapping one string field so it serializes as an object.
/// </summary>
[System.Serializable]
public class GameModelConfig
{
    public string data;
}
