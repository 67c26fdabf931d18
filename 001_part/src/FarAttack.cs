/*
 * Spawns an unparented copy of prefab at the start object's position, facing the way this object
 * faces, at unit scale.
 */
using UnityEngine;

public class FarAttack : MonoBehaviour
{

    public GameObject prefab;
    public GameObject start;

    public int keyFrame;
    public int totalFrame;

    [HideInInspector]
    public bool hasCreated;

    public void Create()
    {
        GameObject obj = Instantiate(prefab) as GameObject;
        obj.transform.position = start.transform.position;
        obj.transform.rotation = transform.rotation;
        obj.transform.localScale = Vector3.one;
        obj.transform.parent = null;

    }

}
