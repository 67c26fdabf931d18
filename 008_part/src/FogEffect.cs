/*
 * Scrolls the object down along local y at distancePercent units per second, wrapping from below
 * -700 back to 700 and keeping the x and z captured on enable.
 */
using UnityEngine;

public class FogEffect : MonoBehaviour {

    private float x; 
    private float z; 

    public float distancePercent = 50f;
	// Use this for initialization
	void OnEnable () {
        x = this.transform.localPosition.x;
        z = this.transform.localPosition.z;
	}
	
	// Update is called once per frame
	void Update () {
        float y = this.transform.localPosition.y;
        if (y < -700f)
        {
            y = 700f;
        }
        else
        {
            y -= Time.deltaTime * distancePercent;
        }

        this.transform.localPosition = new Vector3(x, y, z);

    }
}
