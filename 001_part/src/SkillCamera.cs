using UnityEngine;
using System;

/// <summary>
/// The close-up shown when the player picks up a skill or weapon in a skill tutorial: the run
/// waits (Player.isShowSkillCamera) while the camera clip of the pickup plays; at its end the
/// skill is released and the camera goes back to the pool.
/// </summary>
public class SkillCamera : MonoBehaviour
{
    public Animation ani;
    [HideInInspector]
    public EnemySquare enemySquare;

    private Action releaseSkill;
    private string aniName;
    private bool isPause;
    private bool isPlaying;

    /// <summary>
    /// animationId picks the clip ("skillN" or "weaponN"), skillIndex the role's skill (0 or 1)
    /// shown in it.
    /// </summary>
    public void SetSkillEvent(int animationId, Action releaseSkill, bool isWeapon, int skillIndex)
    {
        this.releaseSkill = releaseSkill;
        aniName = (isWeapon ? "weapon" : "skill") + animationId + "_" + (skillIndex + 1);
        isPause = false;
        isPlaying = true;
        Player.self.isShowSkillCamera = true;
        ani.Play(aniName);
    }

    public void SetGamePause(bool pause)
    {
        isPause = pause;
    }

    void Update()
    {
        if (!isPlaying || isPause)
        {
            return;
        }
        if (!ani.IsPlaying(aniName))
        {
            isPlaying = false;
            Player.self.isShowSkillCamera = false;
            releaseSkill();
            ObjectPool.self.addObject(gameObject);
        }
    }

    public void Init()
    {
        isPlaying = false;
        isPause = false;
        releaseSkill = null;
        enemySquare = null;
        ani.Stop();
    }
}
