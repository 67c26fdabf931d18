/*
 * Result codes for feeding and evolving a pet, plus per-level requirement records for each.
 */
using ItemManger;

public enum FeedPetResult {
    MaxLevelLimited,
    EvoLevelLimited,
    InsufficientItem,
    Success
}

public enum EvoResult {
    NonQualified,
    InsufficientItem,
    Success
}

public class LevelUpData {
    public int m_LevelFrom;
    public Item m_ItemRequired;
    public int m_CountConsume;
    public int m_ExpRequired;
}

public class EvolutionData {
    public int m_EvoLevelFrom;
    /// <summary>
    /// Pet level needed, separate from the evolution stage held in m_EvoLevelFrom.
    /// </summary>
    public int m_LevelRequired;
    public Item m_ItemRequired;
    public int m_CountConsume;
}
