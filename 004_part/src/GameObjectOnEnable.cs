/*
 * Logs an error-level message whenever the object is enabled or disabled.
 */
using UnityEngine;
public class GameObjectOnEnable : MonoBehaviour
{
	void OnEnable()
	{
		Debug.LogError("OnEnable");
	}
		
		void OnDisable()
	{
		Debug.LogError("OnDisable");
	}
}
