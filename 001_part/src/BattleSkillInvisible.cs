/*
 * Hides the model's clothes in PlaySkill and shows them again when Logic finds that UpdateCount
 * has brought the count to zero, or immediately on Reset. PlaySkill(0) reveals them on the next
 * Logic call.
 */
using UnityEngine;

public class BattleSkillInvisible : BattleSkillBase
{
    public ModelControl modelControl;

    int count;

    /// <summary>
    /// 由BattleRoleSkillTime调用
    /// </summary>
    public override void Logic()
    {
        if (playSkill)
        {
            if (count == 0)
            {
                modelControl.VisibleClothes(true);
                playSkill = false;
            }
        }
    }

    public override void Reset()
    {
        if (playSkill)
        {
            modelControl.VisibleClothes(true);
            playSkill = false;
        }
    }

    /// <summary>
    /// 由StartCounter100%调用
    /// </summary>
    public void PlaySkill(int count)
    {
        this.count = count;
        playSkill = true;
        modelControl.VisibleClothes(false);
    }

    /// <summary>
    /// 由BattleRoleSkillTime调用
    /// </summary>
    public void UpdateCount()
    {
        if (count > 0)
            count--;
    }
}
