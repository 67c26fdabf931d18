using UnityEngine;

/// <summary>
/// A skill of the boss battle, driven by its role each frame (Logic) and reset between uses.
/// </summary>
public abstract class BattleSkillBase : MonoBehaviour
{
    public bool playSkill;

    public abstract void Logic();

    public abstract void Reset();
}
