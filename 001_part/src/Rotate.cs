/*
 * Spins the object about its local up axis at a random speed between 4 and 6, picked again each
 * time the object is enabled.
 */
using UnityEngine;

public class Rotate : MonoBehaviour 
{
    private float rotSpeed;
    private Transform tr;

    void Awake()
    {
        tr = transform;
    }

	void Update () 
    {
        tr.RotateAroundLocal(Vector3.up, Time.deltaTime * rotSpeed);
    }

    void OnEnable()
    {
        rotSpeed = Random.Range(4f, 6f);
    }
}
