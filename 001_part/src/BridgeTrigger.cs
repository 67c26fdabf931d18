/*
 * On the first entry since Reset, may swap the bridge for a broken copy placed at the same spot;
 * Reset restores the bridge and destroys the copy.
 */
using UnityEngine;

public class BridgeTrigger : MonoBehaviour
{
    public GameObject bridge;                   //桥梁对象
    public GameObject prefab;
    public int rate_percentage;                 //断桥概率

    private GameObject breakBridge;
    public BridgeTrigger bridgeTrigger;
    private bool isBroken;

    void OnTriggerEnter()
    {
        // With rate_percentage 30, the bridge breaks on Random.Range results 0 to 29, which is 30
        // of 100 values. There is no break while an item makes the player invisible.
        if (!isBroken && Random.Range(0,100) < rate_percentage && !ItemsFactory.factory.IsItemInvisible())
        {
            bridge.SetActive(false);
            breakBridge = Instantiate(prefab) as GameObject;
            breakBridge.transform.position = bridge.transform.position;
            breakBridge.transform.parent = bridge.transform.parent;
            breakBridge.transform.localRotation = Quaternion.identity;
        }

        // Set whatever the roll's result, so each bridge rolls only once until Reset.
        isBroken = true;
    }

    public void Reset()
    {
        if (!bridge.activeSelf)
        {
            bridge.SetActive(true);
        }

        if (breakBridge != null)
        {
            Destroy(breakBridge);
            breakBridge = null;
        }

        isBroken = false;
    }
}
