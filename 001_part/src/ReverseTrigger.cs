/*
 * Trigger that sets isMaxSpeed on the ReverseEnemy of its parent when something enters: a
 * near-side trigger sets it true, a far-side one sets it false.
 */
using System.Collections;
using UnityEngine;

public class ReverseTrigger : MonoBehaviour
{
    public enum SideType
    {
        TYPE_NEAR = 0,
        TYPE_FAR = 1
    }

    public SideType sideType;

    private void OnTriggerEnter(Collider collider)
    {
        ReverseEnemy parent = transform.parent.GetComponent<ReverseEnemy>();
        parent.isMaxSpeed = sideType == SideType.TYPE_NEAR;
    }

    /// 一击必杀展示 
    IEnumerator ShowYiJiBiSha()
    {
        // Waits a random 5 to 7 seconds before setting the must-kill item's tool index to 0.
        float time = Random.Range(5f, 7f);
        yield return new WaitForSeconds(time);
        ItemType type = ItemType.ITEM_MUSTKILL;
        GameConfig.gameInterface.setToolsIndex(type, 0);
    }
}
