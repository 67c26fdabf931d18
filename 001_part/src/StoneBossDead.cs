/*
 * Hides itself and its parent 5 seconds after being enabled; OnEnable restarts the timer each time
 * it is shown again.
 */
using UnityEngine;

public class StoneBossDead : MonoBehaviour {

    private float curTime;

    void Update()
    {
        if (curTime < 5)
        {
            curTime += Time.deltaTime;
        }
        else
        {
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        curTime = 0;
    }
}
