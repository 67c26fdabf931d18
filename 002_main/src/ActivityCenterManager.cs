/*
 * The activity center of the old main menu: the object that carries it also carries the
 * ActivityCenterTest that opens the activity panel.
 */
using UnityEngine;

public class ActivityCenterManager : MonoBehaviour
{
    public static ActivityCenterManager instance;

    void Awake()
    {
        instance = this;
    }
}
