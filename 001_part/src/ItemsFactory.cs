/*
 * Keeps a countdown of the remaining seconds for each ItemType and ticks it down every frame. It
 * runs the end action for shape change and firecracker when their timers hit zero, and shows each
 * item's model only while its timer is positive. Pickups reach it through the static factory
 * reference and call UseItem. UseItem first checks CheckUseItem, then runs any start action for
 * the item, then stores the duration. Other code reads or overrides a timer directly through
 * CheckAItemUsed, GetItemValue and SetItemValue.
 */
using System;
using GameUtil;
using UnityEngine;
using System.Timers;

public class ItemsFactory : MonoBehaviour
{
	/// <summary>
	/// Sizes both arrays, which are indexed by casting an ItemType to int. Any ItemType whose int
	/// value is 8 or more would throw when it is used here.
	/// </summary>
	public const int ITEM_COUNT = 8;
	
	private float[] itemLastTime = new float[ITEM_COUNT];// 道具使用的剩余时间
	public GameObject[] models = new GameObject[ITEM_COUNT];
	/// <summary>
	/// Assigned in Awake, so it is null until this component has awoken, and the last instance to
	/// wake replaces any earlier one.
	/// </summary>
	public static ItemsFactory factory;

	private void Awake()
	{
		factory = this;
	}

	private void Update()
	{
		// While paused or during the super skill, timers freeze and model visibility is not
		// updated either, so no item runs out during those periods.
		if (Player.self.CheckGamePause() || Player.self.superSkillStatus > 0)
		{
			return;
		}
		// 判断磁铁功能是否使用
		if (Player.self.wingControl.CheckWingType(WingType.WING_MAGNET))
		{
			// The magnet wing drains on its own value rather than through itemLastTime, so it has
			// no slot in the loop below.
			Player.self.wingControl.ReduceWingValue(Time.deltaTime);
		}
		for (int i = 0; i < itemLastTime.Length; i++)
		{
			if (itemLastTime[i] > 0)
			{
				itemLastTime[i] -= Time.deltaTime;
				if (itemLastTime[i] <= 0)
				{
					// Clamps the overshoot, for example 0.01 minus a 0.016 frame gives -0.006, to
					// exactly zero. On the next frame the "> 0" test fails, so the end actions
					// below fire only once.
					itemLastTime[i] = 0;					
				    if (i == (int)ItemType.ITEM_SHAPECHANGED)
				    {
						Player.self.ShapeChangedEnd();
				    }
					else if (i == (int)ItemType.ITEM_FIRECRACKER)
				    {
						Player.self.springBoss.EndFirecracker();
				    }
				}
			}
			// 设置模型的显示
			if (models[i] != null)
			{
				if (itemLastTime[i] <= 0)
				{
					if (models[i].activeSelf)
					{
						// The shield model stays visible after its timer ends for as long as the
						// protected wing is active.
						if (i == (int)ItemType.ITEM_PROTECT)
						{
							if (!Player.self.wingControl.CheckWingType(WingType.WING_PROTECTED))
							{
								models[i].SetActive(false);
							}
						}
						else
						{
							models[i].SetActive(false);
						}
					}
				}
				else
				{
					if (!models[i].activeSelf)
					{
						models[i].SetActive(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Zeroes every timer and hides the models without calling ShapeChangedEnd or EndFirecracker.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < itemLastTime.Length; i++)
		{
			itemLastTime[i] = 0;
			if (models[i] != null && models[i].activeSelf)
			{
				models[i].SetActive(false);
			}
		}
	}
	
	public bool CheckItemsUsed()
	{
		for (int i = 0; i < itemLastTime.Length; i++)
		{
			if (itemLastTime[i] > 0)
			{
				return true;
			}
		}
		return false;
	}
	
	public bool IsItemInvisible()
	{
		return CheckAItemUsed(ItemType.ITEM_PROTECT) || CheckAItemUsed(ItemType.ITEM_SHAPECHANGED);
	}
	
	public bool IsItemProtected()
	{
		return CheckAItemUsed(ItemType.ITEM_PROTECT);
	}
	
	public bool CheckAItemUsed(ItemType itemType)
	{
		return itemLastTime[(int)itemType] > 0;
	}
	
	/// <summary>
	/// Returns false when the item is refused. A magnet is also refused while the magnet wing is
	/// active and is not recorded under ITEM_COUNT, and a shape change is refused while one is
	/// already running.
	/// </summary>
	public bool UseItem(ItemType itemType, float value)
	{
		if (!CheckUseItem(itemType) || (itemType == ItemType.ITEM_SHAPECHANGED && CheckAItemUsed(ItemType.ITEM_SHAPECHANGED)))
		{
			return false;
		}
		if (!itemType.Equals(ItemType.ITEM_MAGNET))
		{
			GameDataManager.setVal(G_DataType.ITEM_COUNT, (int)itemType);
		}
		else if (Player.self.wingControl.CheckWingType(WingType.WING_MAGNET))
		{
			return false;
		}
		
		if (itemType == ItemType.ITEM_ADDBLOOD)
		{
		}
		else if (itemType == ItemType.ITEM_MUSTKILL)
		{
			SuperSkill.self.RotateIn(-1);
		}
		else if (itemType == ItemType.ITEM_SHAPECHANGED)
		{
			if (CheckAItemUsed(ItemType.ITEM_SHAPECHANGED))
			{
				return false;
			}
		}
		else if (itemType == ItemType.ITEM_FIRECRACKER)
		{
			Player.self.springBoss.LightingFirecracker();
			// The firecracker ignores the caller's value and always lasts
			// springBoss.firecrackerTime.
			value = Player.self.springBoss.firecrackerTime;
		}
		
		// Replaces rather than adds to any remaining time: a magnet with 2 s left picked up again
		// with 3 ends up with 3, not 5.
		itemLastTime[(int)itemType] = value;
		
		return true;
	}
	
	// 高级君主模型变身动画
	public void StartChangeItemEffect(float playerHeight, float multiple, Vector3 position)
	{
		Player.self.modelControl.transform.localPosition += Player.self.transform.up * playerHeight;
		Player.self.modelControl.transform.localScale = Vector3.one * multiple;
		Player.self.bossTarget.transform.localScale = Vector3.one * multiple;

		Player.self.downLastTime = -1;
		Player.self.doingAttack = false;
		Player.self.doingJump = false;
		ScreenShake.self.StartUpDownEffect();
		Player.self.changeEffect.SetActive(true);
		Player.self.supermanEffect.SetActive(true);
		Player.self.playerCollider.SetActive(false);
		Player.self.bossTarget.SetActive(true);
		Player.self.roadIndex = 1;
		Player.self.AdjustPosition();
		Player.self.isRoadLocked = false;
		Player.self.m_headTransform.localPosition = position;
		Player.self.modelControl.ChangeSound();
		Player.self.modelControl.PlayChange();
		// PlayQueued makes the stay animation start after the change animation started by
		// PlayChange.
		Player.self.modelControl.ani.PlayQueued(Player.self.modelControl.changeStayName);
		// 高级君主拥有翅膀
		if (Player.self.modelControl.wingAni != null
			&& Player.self.modelControl.CheckWingAnimation(Player.self.modelControl.changeStayName))
		{
			Player.self.modelControl.wingAni.PlayQueued(Player.self.modelControl.changeStayName);
		}
	}
	
	/// <summary>
	/// The checks run in order: a dead player or a finished level refuses everything. The super
	/// skill defers to SuperSkill, and the firecracker is refused where there is no spring boss, while
	/// the boss is stopped or dead, one is already lit, or the spring boss tutorial is running.
	/// </summary>
	public bool CheckUseItem(ItemType itemType)
	{
		if (Player.self.m_playerState == PlayerState.dead)
		{
			return false;
		}
		if (RoadManager.self.levelManager.IsCompleted())
		{
			return false;
		}
		if (itemType == ItemType.ITEM_MUSTKILL)
		{
			return SuperSkill.self.CheckUseSuperSkill();
		}
		if (itemType == ItemType.ITEM_FIRECRACKER)
		{
			if (Player.self.springBoss == null || Player.self.isBossStop || Player.self.springBoss.CheckDead() || CheckAItemUsed(ItemType.ITEM_FIRECRACKER) || Player.self.IsSpringBossTutorial())
			{
				return false;
			}
		}
		return true;
	}

	public float GetItemValue(ItemType itemType)
	{
		return itemLastTime[(int)itemType];
	}

	/// <summary>
	/// Writes the timer directly, skipping CheckUseItem, any start actions and the ITEM_COUNT
	/// record.
	/// </summary>
	public void SetItemValue(ItemType itemType, float value)
	{
		itemLastTime[(int)itemType] = value;
	}
	
	//清理ITEM_PROTECT
	public void ClearProtectedItem()
	{
		Player.self.StartBigStarEffect();
		factory.SetItemValue(ItemType.ITEM_PROTECT, 0);
		GameConfig.gameInterface.ClearProtectItemCdTime();
		Player.self.modelControl.SetPlayerHurt();
	}
}
