/*
 * Static helpers that parse config strings into cloned items or '#'-separated fields, and give
 * today's local midnight.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VipHelp
{

	//从字符串解析物品的方法
	public static List<Item> changeStringToItems (string str, out List<Item> showResult)
	{
		showResult = new List<Item> ();
		List<Item> result = new List<Item> ();
		string[] items = str.Split (',');
		foreach (string item in items) {
			// Each comma-separated entry needs three underscore-separated integers, or parsing
			// throws; a third value of 1 also adds the same item to showResult, so "5_2_1,7_1_0"
			// yields two items, one shown.
			string[] item_info = item.Split ('_');
			Item _ite = ItemManager.instance.CloneItem (int.Parse (item_info [0]), int.Parse (item_info [1]));
			result.Add (_ite);
			if (int.Parse (item_info [2]) == 1)
				showResult.Add (_ite);
		}
		return result;
	}

	/// <summary>
	/// 将字符串解析成一个列表（以#分割）用于开箱子特殊显示
	/// 开关箱子的概率表中iten_value,动作，箱子类型，箱子名字，箱子备图，标记必中,物品数组
	/// 比如-1#0#5000#新手箱#exbox_1#0#1_1000,-1_1001
	/// </summary>
	/// <returns>The string to strings.</returns>
	public static List<string> changeStringToStrings (string str)
	{
		List<string> result = new List<string> ();
		result.AddRange (str.Split ('#'));
		return result;
	}

	/// <summary>
	/// 获取今天的时间，大约是今天的0时0分0秒
	/// </summary>
	public static DateTime getToday ()
	{
		DateTime dtNow = DateTime.Now;
		// Keeps only the date part of local now, so any time of day becomes 00:00:00.
		DateTime dt = new DateTime (dtNow.Year, dtNow.Month, dtNow.Day);
		return dt;
	}
}
