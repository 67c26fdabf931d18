/*
 * The picture shown in place of a pet whose model is not there (Pets/default/Pet): the pet's
 * avatar texture.
 */
using UnityEngine;

public class DefaultPetModel : MonoBehaviour {
	public UITexture textLogo;
	public int petId;
	public void BindPet(int petId) {
		this.petId = petId;
		Texture2D texture = Resources.Load("Avatar/pet_" + (petId + 1 - 31)) as Texture2D;
		textLogo.mainTexture = texture;
		textLogo.MakePixelPerfect();
		textLogo.gameObject.SetActive(true);
	}
}
