/*
 * Turns its own GameObject back on each time it is disabled.
 */
using UnityEngine;

public class BookControl : MonoBehaviour
{
    void OnDisable()
    {
        gameObject.SetActive(true);
    }
}
