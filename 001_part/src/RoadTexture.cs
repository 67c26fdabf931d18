/*
 * Assigns each configured texture to _MainTex of the material slot at its index on this object's
 * Renderer, once in Awake, skipping entries without a texture.
 */
using UnityEngine;

public class RoadTexture : MonoBehaviour {

	[System.Serializable]
	public class TextureData{
		public int index;
		public Texture texture;
	}
	
	public TextureData[] textureData;
	
	void Awake()
	{
		foreach(TextureData data in textureData)
		{
			if(data.texture!=null)gameObject.transform.GetComponent<Renderer>().sharedMaterials[data.index].SetTexture("_MainTex",data.texture);
		}	
	}
}
