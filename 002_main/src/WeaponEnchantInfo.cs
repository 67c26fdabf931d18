/*
 * Builds a weapon's enchant state from its config. It parses the comma-separated fragment costs
 * and enchant item ids, then reads item ownership from ItemManager to find the current unlock
 * index and the enchant step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponEnchantInfo
{
	public int weaponId;
	public List<int> EnchantIdList;
	public List<int> EnchantLevelValues;
	public int costFragmentId;
	public List<int> costFragmentNumList;
	public int SuperEnchantPayId;
	public EnchantStep curEnchantStep;

	public int curUnLockIndex = 0;

	public WeaponEnchantInfo(WeaponEnchantConfig weCfg)
	{
		weaponId = weCfg.WeaponId;
		costFragmentId = weCfg.costFragmentId;
		string nums = weCfg.costFragmentNums;
		// Each comma-separated piece must be an integer. The empty default splits into one empty
		// piece, and int.Parse throws FormatException on it.
		string[] inums = nums.Split(',');
		costFragmentNumList = new List<int>();
		for (int i = 0; i < inums.Length; i++)
		{
			costFragmentNumList.Add(int.Parse(inums[i]));
		}

		SuperEnchantPayId = weCfg.PayId;

		EnchantIdList = new List<int>();
		EnchantLevelValues = new List<int>();
		string ids = weCfg.WeaponEnchantIds;
		string[] itemIds = ids.Split(',');
		// curUnLockIndex ends at the first unowned item, or at the last index if every item is
		// owned. Example: counts 1,0,0 give 1; counts 1,1,1 give 2.
		bool findCurUnLock = true;
		for (int i = 0; i < itemIds.Length; i++)
		{
			int itemId = int.Parse(itemIds[i]);
			EnchantIdList.Add(itemId);
			// Stores each item's Level minus one, in the same order as EnchantIdList.
			EnchantLevelValues.Add(ItemManager.instance.GetItem(itemId).Level - 1);

			if (findCurUnLock)
			{
				curUnLockIndex = i;
			}
			if (ItemManager.instance.GetItem(itemId).Count > 0)
			{
				findCurUnLock = true;
			}
			else
			{
				findCurUnLock = false;
			}
		}

		CheckEnchantStep();
	}

	public void CheckEnchantStep()
	{
		// Any unowned item gives Normal. When all are owned, exactly three ids give Max and any
		// other count gives NeedEvo.
		if (EnchantIdList.Count == 3)
		{
			for (int i = 0; i < EnchantIdList.Count; i++)
			{
				if (ItemManager.instance.GetItem(EnchantIdList[i]).Count == 0)
				{
					curEnchantStep = EnchantStep.Normal;
					return;
				}
			}
			curEnchantStep = EnchantStep.Max;
		}
		else
		{
			for (int i = 0; i < EnchantIdList.Count; i++)
			{
				if (ItemManager.instance.GetItem(EnchantIdList[i]).Count == 0)
				{
					curEnchantStep = EnchantStep.Normal;
					return;
				}
			}
			curEnchantStep = EnchantStep.NeedEvo;
		}

	}
	public bool isMaxLevel()
	{
		// True only when the unlock index sits on the last id and that item is owned.
		if (curUnLockIndex < EnchantIdList.Count - 1)
			return false;
		if (ItemManager.instance.GetItem(EnchantIdList[curUnLockIndex]).Count > 0)
		{
			return true;
		}

		return false;
	}
}
