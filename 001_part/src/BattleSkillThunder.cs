/*
 * Spawns pooled objects by name at target's position. PlaySkill sets the name, count and interval,
 * and Logic spawns one object per interval while pruning entries that have gone inactive. The
 * skill ends once nothing is left to spawn and every spawned object is inactive, and Reset returns
 * the live ones to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSkillThunder : BattleSkillBase
{
    public Transform target;
    string skillName;
    int skillCount;
    float interval;
    float curTime;
    List<GameObject> list = new List<GameObject>();

    /// <summary>
    /// 由BattleRoleSkillTime调用
    /// </summary>
    public override void Logic()
    {
        if (playSkill)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Decrementing i after RemoveAt re-checks the element that shifted into the freed
                // slot.
                if (!list[i].activeSelf)
                    list.RemoveAt(i--);
            }
            if (skillCount > 0)
            {
                if (curTime < interval)
                {
                    curTime += Time.deltaTime;
                }
                else
                {
                    curTime = 0;
                    skillCount--;
                    AddObject();
                }
            }
            else if (list.Count == 0)
                playSkill = false;
        }
    }

    public override void Reset()
    {
        if (playSkill)
        {
            playSkill = false;
            while (list.Count > 0)
            {
                BattleObjectPool.self.addObject(list[0]);
                list.RemoveAt(0);
            }
        }
    }

    public void PlaySkill(string skillName, int skillCount, float interval)
    {
        this.skillName = skillName;
        this.skillCount = skillCount;
        this.interval = interval;
        // curTime starts at interval, so the first object spawns on the first Logic call.
        curTime = interval;
        playSkill = true;
    }

    void AddObject()
    {
        GameObject go = BattleObjectPool.self.getObject(skillName);
        go.transform.position = target.position;
        // The object is detached so it stays at the world position where it was spawned.
        go.transform.parent = null;
        go.SetActive(true);
        list.Add(go);
    }
}
