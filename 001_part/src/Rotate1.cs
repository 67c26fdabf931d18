/*
 * Spins the object about the up axis at rotSpeed per second, using RotateAround when isWorld is
 * set and RotateAroundLocal otherwise.
 */
using UnityEngine;

public class Rotate1 : MonoBehaviour 
{
    public float rotSpeed = 1;
    public bool isWorld = false;
	void Update () 
    {
        if(isWorld)
        {
            transform.RotateAround(Vector3.up, Time.deltaTime * rotSpeed);
        }
        else
        {
            transform.RotateAroundLocal(Vector3.up, Time.deltaTime * rotSpeed);
        }
	}
}
