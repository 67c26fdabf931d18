/*
 * Spins the object about its own forward axis at a random speed between 0.3 and 0.7, picked again
 * on each enable.
 */
using UnityEngine;

public class SkillRotate : MonoBehaviour 
{
    private float rotSpeed;
    private Transform tr;

    void Awake()
    {
        tr = transform;
    }

	void Update () 
    {
        tr.RotateAround(transform.forward, Time.deltaTime * rotSpeed);
	}

    void OnEnable()
    {
        rotSpeed = Random.Range(0.3f, 0.7f);
    }
}
