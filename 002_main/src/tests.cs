/*
 * On Start, registers itself as instance and closes SelectModePanel.
 */
using UnityEngine;

public class tests : MonoBehaviour {

	public static tests instance;

	void Start () {
		instance = this;
		SelectModePanel.instance.OnClose ();
	}

    void Update()
    {
    }

    public void Test()
    {
    }
}
