/*
 * Puts a role picture on an NGUI texture and shows it. Role ids of 100 and above load a numbered
 * bear avatar, and lower ids share one gift image.
 */
using UnityEngine;

public class DefaultRoleModel : MonoBehaviour {
	public UITexture textLogo;
	public int roleId;
	public void ShowAsTexture() {
		textLogo.gameObject.SetActive(true);
	}
	public virtual void BindRole(int roleId) {
		this.roleId = roleId;
		Texture2D texture=null;
		if (roleId >= 100) {
			Item item = ItemManager.instance.GetItem(roleId);
			// The avatar number counts from 1, so roleId 100 loads Avatar/bear_1 and roleId 102
			// loads Avatar/bear_3.
			texture=Resources.Load("Avatar/bear_"+(roleId+1-100)) as Texture2D;
		} else {
			texture=Resources.Load("petegg/roleGift") as Texture2D;
		}
		textLogo.mainTexture=texture;
		textLogo.MakePixelPerfect ();
		textLogo.gameObject.SetActive(true);
	}
}
