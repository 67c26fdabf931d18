/*
 * Stores the latest instance in the static self; Reset deactivates the reverse boss and its normal
 * attack object.
 */
using UnityEngine;

public class BossManager : MonoBehaviour
{
    public GameObject storyEnemy;
    public GameObject reverseBoss;

    public static BossManager self;

    void Awake()
    {
        self = this;
    }

    public void Reset()
    {
        ReverseEnemy manager = reverseBoss.GetComponent<ReverseEnemy>();
        manager.normalAttack.SetActive(false);
        manager.gameObject.SetActive(false);
    }
}
