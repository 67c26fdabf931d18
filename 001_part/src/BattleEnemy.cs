/*
 * Drives the arena opponent on top of BattleRoleBase. SetModelControl loads the enemy's weapon,
 * hit points, attack and crit rate from ArenaDataManager and sets up the blood bar. OnSelfHurt
 * drains that bar and raises an ArenaBloodEvent, and Update rescales the model by its distance to
 * moveTarget while it closes in. SetModelControl must run before Update or OnSelfHurt, because
 * blood, fDiff and the stats are only set there.
 */
using UnityEngine;

public class BattleEnemy : BattleRoleBase
{
    enemyBloodPlane blood;
    int attack;
    int rate;

    float fDiff;

    public override void SetModelControl(Transform roleTrans, string data, GameObject pet)
    {
        base.SetModelControl(roleTrans, data, pet);
        gameObject.transform.localScale = Vector3.one * fOriginScale;
        // fDiff is the starting z-gap to moveTarget. Update divides the current gap by it, so the
        // ratio is 1 at the start position and 0 at the target.
        fDiff = Mathf.Abs(Mathf.Abs(moveTarget.position.z) - Mathf.Abs(gameObject.transform.localPosition.z));

        modelControl.SetWeaponId(ArenaDataManager.instance.GetEnemyVO().nWeaponID);
        modelControl.Initalization(false);
        modelControl.PlayStand();
        blood = modelControl.GetComponentInChildren<enemyBloodPlane>();
        int allBlood = ArenaDataManager.instance.GetArenaData(true, EArenaData.EAD_HP);
        blood.Reset(allBlood, 1);
        attack = ArenaDataManager.instance.GetArenaData(true, EArenaData.EAD_ATTACK);
        rate = ArenaDataManager.instance.GetArenaData(true, EArenaData.EAD_RATE);
    }


    protected override void OnFinished()
    {
    }

    protected override void OnHurt()
    {
        startShake();
    }

    public override bool OnSelfHurt(int lostBlood, bool isCrit)
    {
        // Only a living enemy loses blood or raises the event. Once the bar is at zero, later hits
        // change nothing and still return true.
        if (blood.curValue > 0)
        {
            blood.curValue -= lostBlood;
            if (blood.curValue <= 0)
            {
                blood.curValue = 0;
                AnimationState state = modelControl.EnableRagdoll(true);
            }
            GameEventDispatcher.dispatcherEvent(null, new ArenaBloodEvent(EArenaData.EAD_ENEMY_HP, lostBlood, isCrit));
        }
        return blood.curValue == 0;
    }

    public override void UpdateRateInfo()
    {
        // rate is a percentage: Random.Range(0, 100) yields integers 0–99, so a rate of 25 crits
        // on 25 of the 100 values, and a rate of 0 never crits.
        isCrit = Random.Range(0, 100) < rate;
    }

    void Update()
    {
        if (isAttackState)
        {
            if (playSkill)
            {
                gameObject.transform.localScale = Vector3.one * fOriginScale;
            }
            else
            {
                if (startAttack == false)
                {
                    float curPos = Mathf.Abs(Mathf.Abs(moveTarget.position.z) - Mathf.Abs(gameObject.transform.localPosition.z));
                    // The scale blends from fOriginScale at the start to fTargetScale at the
                    // target. For example, with origin 1, target 2 and the gap halved, the scale
                    // is 2 + (1 - 2) * 0.5 = 1.5.
                    gameObject.transform.localScale = Vector3.one * fTargetScale + Vector3.one * (fOriginScale - fTargetScale) * ((curPos) / fDiff);
                }
                else
                {
                    if (modelControl.ani.isPlaying == false)
                    {
                    }
                    else if (keyFrameTimes != null && keyFrameTimes.Length > 0)
                    {
                    }
                }
            }
        }
        base.Update();
    }
}
