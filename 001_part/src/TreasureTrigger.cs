/*
 * Any trigger contact unlocks the treasure named by treasureId, hides this object and may raise
 * the daily mission counter.
 */
using UnityEngine;

public class TreasureTrigger : MonoBehaviour
{
    public string treasureId = "4000";

    void Awake()
    {
        if (GetComponent<Item01Trigger>() == null)
        {
        }
    }

    void OnTriggerEnter()
    {
        TreasureItem.SetUnlockById(treasureId);
        gameObject.SetActive(false);

        const int MIS1 = 1;
        const int MIS2 = 3;
        const int MIS3 = 7;

        int item = DailyOnLine.self.DailyMissionComplete;

        if (item >= MIS3)
        {
            return;
        }

        // treasureId must parse as an integer or int.Parse throws; a treasureId of 40001 gives 1
        // and adds nothing.
        int id = int.Parse(treasureId) - 40000;

        if (id == 1)
        {
            return;
        }

        // Starting from 0, the counter goes to 1, then 3, then 7, after which the check above
        // stops any further raises.
        if (item < MIS1)
            DailyOnLine.self.DailyMissionComplete += 1;
        else if (item < MIS2)
            DailyOnLine.self.DailyMissionComplete += 2;
        else if (item < MIS3)
            DailyOnLine.self.DailyMissionComplete += 4;
    }
}
