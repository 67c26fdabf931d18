/// <summary>Where the pet page was opened from (OpenEggUI logs it as a number).</summary>
public enum EnterPetFrom
{
    None = 0,
    Normal = 1,
    Manual = 2,
    BagSelect = 3,
    GasStation = 4,
    ActiveLevelWithoutPet = 5,
}
