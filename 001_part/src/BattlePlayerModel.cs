/// <summary>
/// Holds a player's role id together with its pet's id.
/// </summary>
public class BattlePlayerModel
{
    public int id;
    public int petId;
}
