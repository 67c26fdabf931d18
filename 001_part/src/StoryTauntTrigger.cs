/*
 * Places and resets BossManager's shared story enemy when this trigger is enabled, starts it
 * running when something enters, and removes it when the trigger is disabled.
 */
using UnityEngine;

public class StoryTauntTrigger : MonoBehaviour {
    public Transform enemyTrans;
    /// <summary>
    /// With no collider parameter, any collider entering fires this; it turns the enemy back to
    /// enemyTrans's rotation as it starts running.
    /// </summary>
    void OnTriggerEnter()
    {
        StoryTauntEnemy taunt = BossManager.self.storyEnemy.GetComponent<StoryTauntEnemy>();
        taunt.StartRun();
        BossManager.self.storyEnemy.transform.rotation = enemyTrans.rotation;
    }

    void OnEnable()
    {
        if (Player.self != null)
        {
            BossManager.self.storyEnemy.SetActive(true);
            BossManager.self.storyEnemy.transform.position = enemyTrans.position;
            StoryTauntEnemy taunt = BossManager.self.storyEnemy.GetComponent<StoryTauntEnemy>();
            taunt.Reset();

            //Start camera is perspective, The character can't da jia ku.
            BossManager.self.storyEnemy.transform.rotation = Quaternion.Euler(enemyTrans.eulerAngles.x, enemyTrans.eulerAngles.y + 180, enemyTrans.eulerAngles.z);
        }
    }

    void OnDisable()
    {
        if (Player.self != null && BossManager.self.storyEnemy != null)
        {
            // Cleans up only if the enemy is still active, so a second disable does nothing.
            if (BossManager.self.storyEnemy.activeSelf)
            {
                StoryTauntEnemy taunt = BossManager.self.storyEnemy.GetComponent<StoryTauntEnemy>();
                taunt.DestroyHero();
                BossManager.self.storyEnemy.SetActive(false);
            }
        }
    }
}
