/*
 * When any collider enters, saves the level tutorial as false if levelId is -1 or 0, then clears
 * the road's player protection and refills the hero's hp to MaxHp.
 */
using UnityEngine;

public class SaveDataTrigger : MonoBehaviour 
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponentInParent<Player>() != Player.self)
            return;

        int id = LevelManager.levelId;

        if (id == -1)
        {
            ObjectPool.self.SaveLevelTutorial(false);
        }
        else if (id == 0)
        {
            ObjectPool.self.SaveLevelTutorial(false);
        }

        RoadManager.self.isPlayerProtect = false;

        Player.self.attribute.CurHp = Player.self.attribute.MaxHp;
    }
}
