/*
 * Logs the object's name to the console each time it is enabled.
 */
using UnityEngine;

public class LogOnEnab : MonoBehaviour {

	void OnEnable()
	{
		Debug.Log (gameObject.name + " 显示" );
	}
}
