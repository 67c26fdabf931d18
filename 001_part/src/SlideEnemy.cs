/*
 * Swaps this enemy for a dead-state copy and back again.
 */
using UnityEngine;

public class SlideEnemy : MonoBehaviour
{
    public GameObject deadPrefab;
    private GameObject enemyDead;

    public void EnablePrefab()
    {
        // The copy takes this object's position, rotation, scale and parent before this object
        // hides, and it is kept so that DisablePrefab can remove it.
        enemyDead = Instantiate(deadPrefab) as GameObject;
        enemyDead.transform.position = transform.position;
        enemyDead.transform.rotation = transform.rotation;
        enemyDead.transform.localScale = transform.localScale;
        enemyDead.transform.parent = transform.parent;
        gameObject.SetActive(false);
    }

    public void DisablePrefab()
    {
        // DisablePrefab still reactivates when no copy exists, and clearing the field stops a
        // second Destroy.
        if (enemyDead != null)
        {
            Destroy(enemyDead);
            enemyDead = null;
        }
        gameObject.SetActive(true);
    }
}
