/*
 * Serializable group of cheap-buy UI references, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class cheapbuy
{
	
	public GameObject cheapBuyObj;
	public UILabel timeLeftLabel;
	public GameObject OldBtnObj;



}
