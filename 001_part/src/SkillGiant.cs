/*
 * Starts the giant skill for the current road mode. It forwards the duration and follow flag to
 * enemyLevel when Player.self.isEnemyRoadTouchMode is set, and to obstructLevel otherwise.
 */
using UnityEngine;

public class SkillGiant : MonoBehaviour
{
    public SkillInfo enemyLevel;
    public SkillInfo obstructLevel;
    public float duration;
    public void OnStart(float duration, bool isFollowMan)
    {
        this.duration = duration;
        if (Player.self.isEnemyRoadTouchMode)
        {
            this.enemyLevel.OnStart(duration, isFollowMan);
        }
        else
        {
            this.obstructLevel.OnStart(duration, isFollowMan);
        }
    }
}
