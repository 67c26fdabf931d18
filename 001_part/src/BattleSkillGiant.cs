/*
 * Grows the model to scaleMultiple, holds it while count stays above zero and then shrinks it back
 * to 1. PlaySkill starts the cycle, Logic advances it each frame, UpdateCount counts turns down,
 * and Reset snaps the scale back at once.
 */
using UnityEngine;

public class BattleSkillGiant : BattleSkillBase
{
    public float scaleMultiple;
    public float scaleSpeed;
    public GameObject model;

    int count;
    Vector3 initScale;
    float curScale;
    bool start;

    /// <summary>
    /// 由BattleRoleSkillTime调用
    /// </summary>
    public override void Logic()
    {
        if (playSkill)
        {
            if (start)
            {
                // Lerp closes a fraction scaleSpeed * deltaTime of the remaining gap, so it only
                // approaches the goal and the 0.01 margin ends the growth. For example, from 1
                // toward 2 with speed 5 and dt 0.02, the scale becomes 1.1.
                curScale = Mathf.Lerp(curScale, scaleMultiple, scaleSpeed * Time.deltaTime);
                if (curScale >= scaleMultiple - 0.01f)
                {
                    curScale = scaleMultiple;
                    start = false;
                }
                model.transform.localScale = Vector3.one * curScale;
            }
            else if (count == 0)
            {
                curScale = Mathf.Lerp(curScale, 1, scaleSpeed * Time.deltaTime);
                if (curScale <= 1.01f)
                {
                    curScale = 1;
                    playSkill = false;
                }
                model.transform.localScale = Vector3.one * curScale;
            }
        }
    }

    /// <summary>
    /// 由StartCounter100%调用
    /// </summary>
    public void PlaySkill(int count)
    {
        this.count = count;
        playSkill = true;
        initScale = model.transform.localScale;
        curScale = 1;
        start = true;
    }

    /// <summary>
    /// 由BattleRoleSkillTime调用
    /// </summary>
    public void UpdateCount()
    {
        if (count > 0)
            count--;
    }

    public override void Reset()
    {
        if (playSkill)
        {
            model.transform.localScale = Vector3.one;
            playSkill = false;
        }
    }
}
