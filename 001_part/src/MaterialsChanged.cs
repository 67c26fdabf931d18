/*
 * Holds inspector data only: target objects, plus old and new material arrays grouped under a
 * parent name.
 */
using UnityEngine;

public class MaterialsChanged : MonoBehaviour {
	
	public GameObject[] parent;
}

[System.Serializable]
public class MaterialsInfo
{
	public string parent;
	public Material[] oldMaterial;
	public Material[] newMaterial;
}
