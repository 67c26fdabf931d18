/// <summary>
/// Item ids passed as int to the payment calls. A crystal pack is paid with diamonds, and
/// CRYSTAL is what is bought when they run short, so it is the diamond item.
/// </summary>
public enum IDs
{
    CRYSTAL = (int)ItemID.Diamond,
}
