/*
 * When a collider belonging to the player enters, ends the tutorial: it lifts road protection,
 * clears the tutorial flag, refills health and refreshes the interface tools.
 */
using UnityEngine;

public class TutorialEndTrigger : MonoBehaviour 
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponentInParent<Player>() != Player.self)
            return;

        RoadManager.self.isPlayerProtect = false;

        RoadManager.self.IsTutorial = false;

        Player.self.attribute.CurHp = Player.self.attribute.MaxHp;

        GameConfig.gameInterface.SetToolsVisible(true);
        GameConfig.gameInterface.FlushAll();
    }
}
