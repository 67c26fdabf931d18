/// <summary>
/// Enums for boss attacks, tree tools and their effects, lock states and special entry kinds, plus
/// a holder for a static string-to-int map.
/// </summary>
public enum BossAttackType
{
	_BEG = 0,

	ATK_YJBS = 0,
	ATK_SKILL,
	ATK_TOUCH,
	/// <summary>
	/// DashAttack reuses ATK_TOUCH's value 2, so _END becomes 3.
	/// </summary>
	DashAttack = ATK_TOUCH,

	_END
}
public enum ETreeToolType
{
    /// <summary>
    /// Each value has three names, so Enum.ToString may return any of them.
    /// </summary>
    TreeToolBucket = 1,
    ETreeToolType01 = TreeToolBucket,
    ETreeToolType_QiFu = TreeToolBucket,
    TreeToolMagnifier = 2,
    ETreeToolType02 = TreeToolMagnifier,
    ETreeToolType_Bell = TreeToolMagnifier,
    TreeToolSpade = 3,
    ETreeToolType03 = TreeToolSpade,
    ETreeToolType_Star = TreeToolSpade,
}

public enum ETreeToolEffectType
{
    /// <summary>
    /// These values run one above ETreeToolType, so Bucket is 2 here but 1 there.
    /// </summary>
    Type_None = 1,
    Type_Bucket = 2,
    Type_Magnifier = 3,
    Type_Spade = 4,
}
public enum LockState
{
    Close = -1,//未开启
    Lock = 0,//锁定状态
    Open = 1,//开放状态
    Complete = 100,//完成状态
}

public enum SpecialEnterType
{
    Random,
    RoleUpdate,
    Pet,
    Weapon
}

internal class StringSwitchCache
{
	internal static System.Collections.Generic.Dictionary<string, int> Map;
}
