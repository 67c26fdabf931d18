/*
 * Destroys the two linked bone objects whenever this object is destroyed.
 */
using UnityEngine;

public class ItemScarf : MonoBehaviour 
{
	public GameObject bone2;
	public GameObject bone3;
	
	void Start()
	{
	}
	public void OnDestroy() {
		Destroy(bone2);
		Destroy(bone3);
	}
}
