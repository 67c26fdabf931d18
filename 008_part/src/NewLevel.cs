/*
 * Drives one level node on the level map. RefreshLevel reads the level's record from
 * ModelLevel_ReadDatas.Alldata and sets the number colors, node and line sprites, stars, gift
 * icon, new-level effect, finger hint and position. RefreshLine then lays a trail of pooled dot
 * sprites toward the next node, and PlayNextLevelTween runs the shineDot coroutine, which turns
 * those dots red one by one and then calls back. Update shrinks the node sprite as it rises on
 * screen. OnClick opens either the gift reward or the level description, then recenters the map.
 * RefreshLevel must run first, because levelId is only set there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NewLevel : MonoBehaviour
{
	public UISprite levelStatus;
	public UISprite levelType;
	public UILabel levelIdLabel;
	public UISprite line;
	public UISprite[] stars;

	public UISprite levelGift;

	public Transform effectContainer;
	public GameObject Dot_Prefab;
	/// <summary>
	/// Pool of dot sprites. createDot only adds to it and hides the surplus, so the active dots
	/// always form a prefix of the list; that is why the loops in RefreshLine and shineDot stop at
	/// the first inactive one.
	/// </summary>
	List<UISprite> dot_effect;

	public GameObject newLevelEffect;
	public GameObject openNewLevelEffect;
	public GameObject finger;

	[HideInInspector]
	public bool isShowFinger;
	/// <summary>
	/// Spacing between dots in local units; createDot divides the path length by it, so it must not
	/// be zero.
	/// </summary>
	public int DISTANCE_BETWEEN_DOT = 50;
	/// <summary>
	/// Scale that calSize gives at world y 0.4; at y -0.8 it gives 1.0.
	/// </summary>
	public float MIN_SIZE_IN_MAP = 0.8f;
	/// <summary>
	/// Stored by PlayNextLevelTween for shineDot, which invokes callBack without a null check.
	/// </summary>
	NewLevel lastLevel;
	CallBack_Void callBack;
	void Awake()
	{
		dot_effect = new List<UISprite>();
		isShowFinger = false;
	}
	
	void Update()
	{
		// Below world y 0.7 the scale follows calSize; from 0.7 up it stays at 0.6. With the
		// defaults, y 0 gives about 0.867 and y 0.6 about 0.767.
		float py = this.transform.position.y;
		if (py < 0.7f)
		{
			levelStatus.transform.localScale = Vector3.one * calSize(py);
		}
		else
		{
			levelStatus.transform.localScale = Vector3.one *0.6f;
		}
	}


	float calSize(float y)
	{
		return calFunc(-0.8f, 0.4f, 1.0f, MIN_SIZE_IN_MAP, y);
	}
	/// <summary>
	/// Straight line through (from, MAX_SIZE) and (end, MIN_SIZE), evaluated at x without clamping:
	/// k = (0.8 - 1.0) / (0.4 + 0.8) ≈ -0.167 and b = 1.0 - k·(-0.8) ≈ 0.867 with the defaults.
	/// </summary>
	float calFunc(float from,float end,float MAX_SIZE,float MIN_SIZE,float x)
	{
		float k = (MIN_SIZE - MAX_SIZE) / (end - from);
		float b = MAX_SIZE - k * from;
		return k * x + b;
	}
	int levelId;

	public void RefreshLevel(int id, Vector2 position)
	{
		openNewLevelEffect.SetActive(false);
		
		levelId = id;
		LittleLevelData data = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(id);
		 levelIdLabel.text = id.ToString();
		if(data.LevelStatue == LockState.Close)
		{


			levelIdLabel.color = new Color(0.2f, 0.2f, 0.2f);
    		levelIdLabel.effectColor = new Color(0.68627451f, 0.68627451f, 0.68627451f);

		}
		else
		{
			

				levelIdLabel.color = new Color(0f, 38.0f / 255.0f, 115.0f / 255.0f);
			levelIdLabel.effectColor = new Color(142.0f / 255, 226.0f / 255, 254.0f / 255);			
		}
		// These branches are checked in order. The node whose next level is lastLevelIndex gets
		// the red line even when complete. The final branch is an opened level that is not yet
		// complete.
		if (ModelLevel_ReadDatas.Alldata.lastLevelIndex() == id + 1)
		{
			levelStatus.spriteName = "red_star";
			line.spriteName = "red_line";
		}
		else if(data.LevelStatue == LockState.Complete)
		{	levelStatus.spriteName = "red_star";
			line.spriteName = "yellow_line";
		}
		else if(data.LevelStatue == LockState.Close)
		{
			levelStatus.spriteName = "blue_star";
			line.spriteName = "blue_line";
		}else
		{//是第二关开始的开启状态
			levelStatus.spriteName = "red_star";
			line.spriteName = "blue_line";
		}
		levelType.spriteName = data.spriteName;
		levelType.MakePixelPerfect();

		// Keeps the button's normal sprite equal to the node sprite, so UIButton state changes
		// keep showing the status chosen above.
		GetComponent<UIButton>().normalSprite = levelStatus.spriteName;

		// Stars appear only when the level has at least one. For example, Star = 2 with three
		// slots gives star, star, star_black, while Star = 0 hides every slot.
		for (int i = 0; i < stars.Length; i++)
		{
			if (data.Star > 0)
			{
				stars[i].gameObject.SetActive(true);
				if (i < data.Star)
					stars[i].spriteName = "star";
				else
					stars[i].spriteName = "star_black";
			}
			else
			{
				stars[i].gameObject.SetActive(false);
			}
		
		}
		transform.localPosition = position;
		// A gift icon replaces the level-type icon only on uncompleted levels whose gift id is
		// positive and present in giftInfos. Its sprite comes from the item of the first drop in
		// rewardIds; item id 2 uses the fixed sprite shop_2.
		if(data.LevelStatue == LockState.Complete)
		{
			levelGift.gameObject.SetActive(false);
			levelType.gameObject.SetActive(true);
		}else
		{
			int giftId = data.levelGift;
			if(giftId > 0 && ModelLevel_ReadDatas.Alldata.giftInfos.ContainsKey(giftId))
			{

				levelGift.gameObject.SetActive(true);
				//显示Gift
				int dropId = ModelLevel_ReadDatas.Alldata.giftInfos[giftId].rewardIds[0];

				int itemsId = ModelLevel_ReadDatas.Alldata.DropLists[dropId].Item_ID;
				if(itemsId==2)
				{
					levelGift.spriteName = "shop_2";
				}else
				{
					levelGift.spriteName = ItemManager.instance.GetItem(itemsId).spriteName;
				}
				levelType.gameObject.SetActive(false);
					
			}else
			{
				levelGift.gameObject.SetActive(false);
				levelType.gameObject.SetActive(true);
			}
		}

		//If NewLevel is Last
		if(levelId == ModelLevel_ReadDatas.Alldata.lastLevelIndex()
		   && ModelLevel_ReadDatas.Alldata.GetLittleLevelData(levelId).LevelStatue!= LockState.Complete)
		{//需要特效
			// Only the node at lastLevelIndex that is not yet complete shows the new-level effect.
			controlNewLevelEffect(true);
			
		}else
		{
			controlNewLevelEffect(false);
		}
		
		// The finger is toggled only when isShowFinger and its active state disagree. OnClick
		// clears isShowFinger, so later refreshes keep the finger hidden.
		if(isShowFinger && !finger.activeSelf)
		{
			UnityEngine.Debug.LogError("更改为显示"+levelId);
			finger.SetActive(true);
		}else if (!isShowFinger && finger.activeSelf)
		{
			finger.SetActive(false);
		}
	}

	/// <summary>
	/// Uses both nodes' local positions, so they are treated as being in the same parent space.
	/// </summary>
	public void RefreshLine(NewLevel next)
	{
		Vector2 start = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y);
		Vector2 end = new Vector2(next.transform.localPosition.x, next.transform.localPosition.y);
		float lineLength = Vector2.Distance(start, end);
		createDot(start, end, line.spriteName);
	}
	public void RefreshLine()
	{
		Vector2 start = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y);
		// With no next node, the trail points nearly straight down: (-1, -20) normalized and
		// scaled to 250 units gives four dots at the default spacing.
		Vector2 end = start + new Vector2(-1,-20).normalized*250;
		createDot(start, end, line.spriteName);

		if (levelId == ModelLevel_ReadDatas.Alldata.getLevelLength())
		{
			effectContainer.gameObject.SetActive(false);
		}
		else
		{
			effectContainer.gameObject.SetActive(true);
		}
		// Overrides the angle set by createDot: the container sits at -85 degrees and each active
		// dot at +85, so the dots stay upright.
		effectContainer.localEulerAngles = new Vector3(0.0f, 0.0f, -85.0f);
		for (int i = 0; i < dot_effect.Count; i++)
		{
			if (dot_effect[i].gameObject.activeSelf)
			{
				dot_effect[i].transform.localEulerAngles = new Vector3(0, 0, 85.0f);
			}else
			{
				break;
			}
		}
	}
	public void PlayNextLevelTween(CallBack_Void callBack, NewLevel lastLevel = null)
	{
		this.lastLevel = lastLevel;
		this.callBack = callBack;
		if (checkHasSpecialLevel())
		{
			showSpecialLevel();
			return;
		}
		StartCoroutine(shineDot());
	}
	IEnumerator shineDot()
	{
		//称上一个老关上线条，变为黄线
		if (lastLevel != null)
		{
			lastLevel.line.spriteName = "yellow_line";
		}
		
		// Re-reads the level data so the node reflects its new status, then forces the red node
		// sprite.
		RefreshLevel(levelId, this.transform.localPosition);
		levelStatus.spriteName = "red_star";
		for (int i = 0; i < dot_effect.Count; i++)
		{
			if (dot_effect[i].gameObject.activeSelf)
			{
				dot_effect[i].spriteName = "red_line";
				// One dot turns red every 0.15 seconds, so a four-dot trail takes 0.6 seconds
				// before the line and the callback follow.
				yield return new WaitForSeconds(0.15f);
			}else
			{
				break;
			}
		}
		line.spriteName = "red_line";
		line.gameObject.SetActive(true);
		callBack();
		if (levelId == 1)
		{
			Debug.Log("当前是第二关开始，等礼包或剧情后出现");
		}
		else
		{
			ModelLevel_Gamelevel.self.ShowOpenNewLevelEffect(levelId + 1);
			ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayOpenNewLevel();
		}
	}
	void createDot(Vector2 from, Vector2 end, string dotName)
	{
		// count is one less than the number of spacing steps: a length of 250 at spacing 50 gives
		// 5 - 1 = 4 dots. A length of 0 gives -1, which hides every pooled dot.
		int count = Mathf.CeilToInt(Vector2.Distance(from, end) / DISTANCE_BETWEEN_DOT);
		count -= 1;
		if (dot_effect.Count < count)
		{
			for (int i = dot_effect.Count; i < count; ++i)
			{
				GameObject gob = NGUITools.AddChild(effectContainer.gameObject, Dot_Prefab);
				dot_effect.Add(gob.GetComponent<UISprite>());
			}
		}
		
		for (int i = 0; i < dot_effect.Count; ++i)
		{
			if (i < count)
			{
				dot_effect[i].gameObject.SetActive(true);
				//设置层级
				dot_effect[i].depth = 0;
				dot_effect[i].spriteName = dotName;
			}
			else
			{
				//多余的点要消除
				dot_effect[i].gameObject.SetActive(false);
			}
		}
		float angle = GetAngle(from, end);
		effectContainer.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
		if (levelId == ModelLevel_ReadDatas.Alldata.getLevelLength())
		{
			effectContainer.gameObject.SetActive(false);
		}
		else
		{
			effectContainer.gameObject.SetActive(true);
		}
		// Dots run along the container's negative x axis; each dot is counter-rotated by -angle to
		// keep its screen orientation.
		for (int i = 0; i < count; ++i)
		{
			dot_effect[i].transform.localPosition = new Vector3(-DISTANCE_BETWEEN_DOT * i, 0, 0);
			dot_effect[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, -angle);
		}
	}
	/// <summary>
	/// Returns the container rotation that points its negative x axis from start toward end. Atan
	/// gives the slope angle, and each branch picks the quadrant. For (0,0) to (100,100) the slope
	/// angle is 45 and the result is -135, so the -x axis (180 degrees) ends at 45. Identical
	/// points fall through to -90.
	/// </summary>
	float GetAngle(Vector2 start, Vector2 end)
	{
		float tanAngle = Mathf.Atan((end.y - start.y) / (end.x - start.x));
		tanAngle = tanAngle / Mathf.PI * 180.0f;
		float angle = 0.0f;
		if (end.y >= start.y && end.x > start.x)
		{
			angle = -(180.0f - tanAngle);
		}
		else if (end.y > start.y && end.x < start.x)
		{
			angle = tanAngle;
		}
		else if (end.y < start.y && end.x > start.x)
		{
			angle = 180.0f + tanAngle;
		}
		else if (end.y < start.y && end.x < start.x)
		{
			angle = tanAngle;
		}
		else if (end.x == start.x && end.y < start.y)
		{
			angle = 90.0f;
		}
		else if (end.y == start.y && end.x < start.x)
		{
			angle = 0.0f;
		}else
		{
			angle = -90.0f;
		}
		return angle;
	}

	public void controlNewLevelEffect(bool isOpen)
	{
		newLevelEffect.SetActive(isOpen);
	}

	bool checkHasSpecialLevel()
	{
		foreach (var kvp in ModelLevel_ReadDatas.Alldata.levelSpecialData)
		{
			if(kvp.levelId == levelId + 1)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// After finding the matching record, this runs shineDot just like the ordinary path.
	/// </summary>
	void showSpecialLevel()
	{
		ModelLevel_SpecialData special = null;
		foreach (var kvp in ModelLevel_ReadDatas.Alldata.levelSpecialData)
		{
			if(kvp.levelId == levelId + 1)
			{
				special = kvp;
				break;
			}
		}
		StartCoroutine(shineDot());
	}
	public void OnClick()
	{
		if(finger.activeSelf)
		{//点完后就不显示手指了
			finger.SetActive(false);
			isShowFinger = false;
		}
		LittleLevelData data = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(levelId);
		// A closed node with a visible gift opens that gift with force, ignoring HasShown. Any
		// other click selects the level, resets STAGE_ID to 0 and shows the description.
		if(levelGift.gameObject.activeSelf && data.LevelStatue== LockState.Close)
		{
			ShowGift(false, levelGift.transform,true);
		}else
		{
			//正常流程
			ModelLevel_Gamelevel.self.curSelectLevelId = levelId;
			GameDataManager.setVal(G_DataType.STAGE_ID, 0);
			GameLevelDescUI.Show(levelId);
		}
		//重置界面位置
		int nowIndex = levelId - ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(ModelLevel_Gamelevel.self.chapterIndex)+1;
		 // nowIndex is the level's 1-based position in the current chapter; if the chapter starts
		 // at level 21, level 23 gives 3.
		 ModelLevel_Gamelevel.self.ResetLevelShowPosition(nowIndex);
	}

	/// <summary>
	/// Opens LevelRewardUI when result or force is true or the gift has not been shown yet, marking
	/// it shown first. The cover stays active until the reward UI's callback hides it.
	/// </summary>
	public void ShowGift(bool result, Transform spGift,bool force = false)
	{
		LittleLevelData data = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(levelId);
		int giftId = data.levelGift;
		if( giftId> 0 &&  ModelLevel_ReadDatas.Alldata.giftInfos.ContainsKey(giftId))
		{

			LevelGiftInfo gift = ModelLevel_ReadDatas.Alldata.giftInfos[giftId];

			//显示Gift
			if (gift != null)
			{
				if (result || !data.HasShown || force) {
					
					data.HasShown = true;
				
					ModelLevel_Gamelevel.self.spCoverForLevelRewardUI.SetActive(true);
					LevelRewardUI.Show(result, levelId, giftId, spGift, new CallBack_Void(() => { 
						ModelLevel_Gamelevel.self.spCoverForLevelRewardUI.SetActive(false);
					}));	
				
				}
			}
		
			
		}
	}

	/// <summary>
	/// Prefers a parent UICenterOnChild and acts only when it is enabled. Otherwise, for a clipped
	/// panel, it springs the panel with strength 6 toward the target offset.
	/// </summary>
	public void ResetPosition()
	{
		UICenterOnChild centerOnChild = NGUITools.FindInParents<UICenterOnChild>(this.gameObject);
		
		UIPanel panel = NGUITools.FindInParents<UIPanel>(this.gameObject);

		if (centerOnChild != null)
		{
			if (centerOnChild.enabled)
			{
				
				centerOnChild.CenterOn(this.transform);
				
			}
		}else if(panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{
			//自己缺少位置就自己补充 
			UIScrollView scrollView = panel.GetComponent<UIScrollView>();
			
			// Negating the node's panel-space position gives the offset that centers the node.
			// Axes the scroll view cannot move keep the panel's current offset, and the -60 leaves
			// the node 60 units below center.
			Vector3 vector3 = -panel.cachedTransform.InverseTransformPoint(this.transform.position);
			if (!scrollView.canMoveHorizontally) vector3.x = panel.cachedTransform.localPosition.x;
			if (!scrollView.canMoveVertically) vector3.y = panel.cachedTransform.localPosition.y;
			vector3 = new Vector3(vector3.x, vector3.y - 60f, vector3.z);
			
			SpringPanel sp = panel.GetComponent<SpringPanel>();
			
			SpringPanel.Begin(panel.cachedGameObject, vector3, 6f);		
		}
		
	}

	public void TestOn()
	{
		ModelLevel_Gamelevel.self.textureCollider.scrollView.restrictWithinPanel = true;
	}
	public void ResetPositionStop()
	{
	}

	public void ShowOpenNewEffect()
	{
		openNewLevelEffect.SetActive(true);
	}
}
