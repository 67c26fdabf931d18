/*
 * Places one pooled item under a randomly chosen child of this object and takes it back when the
 * object is disabled. Initalization always spawns Scroll1. GetItemName can instead pick a name by
 * rolling 0 to 99 and taking the first table entry whose percentage exceeds the roll.
 */
using UnityEngine;

public class ItemListener : MonoBehaviour {

	[System.Serializable]
	public class SkillType{
		public enum ItemsType{
			Type_Mysterybox,
			Type_Stone_Red,
			Type_Stone_Green,
			Type_Stone_Cyan,
			Type_Stone_Yellow,
			Type_Stone_Blue
		}
		public ItemsType itemType;

		/// <summary>
		/// A cumulative threshold out of 100 in ascending order; for example, entries of 30 and 70
		/// give 30 percent and 40 percent chances, and rolls from 70 to 99 match nothing.
		/// </summary>
		public int percentage;

	}

	public SkillType[] skillType;
	public int			rate_percentage = 50;
	
	private GameObject 	curItem;
	private int			pos_id;

	[HideInInspector]
	public bool		isCreateScroll;

	public void Initalization()
	{
		pos_id = UnityEngine.Random.Range(0, transform.childCount);
		CreateItem(pos_id, "Scroll1");
	}
	
	private void CreateItem(int pos_id, string name = null)
	{
		Transform localTrans = transform.GetChild(pos_id);
		
		// A null name falls back to the random table pick.
		curItem    					 = ObjectPool.self.getObject((name == null) ? GetItemName() : name);
		curItem.transform.parent 	 = localTrans;
		curItem.transform.localPosition = Vector3.zero;
		curItem.transform.localRotation = Quaternion.identity;
		curItem.transform.localScale    = Vector3.one;
		curItem.SetActive(true);
	}
	
	private string GetItemName()
	{
		int randomValue = UnityEngine.Random.Range(0, 100);
		SkillType skillType = null; 
		for (int i = 0; i < this.skillType.Length; i++) {
			if(this.skillType[i].percentage > randomValue) {
				skillType = this.skillType[i];
				break;
			}
		}

		// A roll at or above every threshold yields no name.
		if (null == skillType)
			return null;

		switch (skillType.itemType) {
		case ItemListener.SkillType.ItemsType.Type_Mysterybox:
			return "MysteryBox";
		case ItemListener.SkillType.ItemsType.Type_Stone_Blue:
			return "bluefushi";
		case ItemListener.SkillType.ItemsType.Type_Stone_Cyan:
			return "cyanfushi";
		case ItemListener.SkillType.ItemsType.Type_Stone_Green:
			return "greendfushi";
		case ItemListener.SkillType.ItemsType.Type_Stone_Red:
			return "redfushi";
		case ItemListener.SkillType.ItemsType.Type_Stone_Yellow:
			return "yellowdfushi";
		}

		return null;
	}


	void OnDisable()
	{
		// 如果没有被触发过，就把出现的物品隐藏
        if (curItem != null && transform.GetChild(pos_id).childCount > 0) {
            ObjectPool.self.addObject(curItem);
			curItem = null;
        }
        
		// Cleared on every disable, whether or not an item was returned.
		isCreateScroll = false;
    }
}
