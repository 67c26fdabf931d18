/*
 * Keeps two float tables keyed by id; setRate inserts or overwrites an id in both at once, and
 * Reset empties both.
 */
using UnityEngine;
using System.Collections.Generic;

public class BufferItem
{
	public Dictionary<int,float> rates = new Dictionary<int, float>();
	public void setRate (int id, float rate, float num)
	{
		if (!rates.ContainsKey (id))
			rates.Add (id, rate);
		else
			rates [id] = rate;
		if (!nums.ContainsKey (id))
			nums.Add (id, num);
		else
			nums [id] = num;
		
	}
	public Dictionary<int,float> nums = new Dictionary<int, float>();
	
	public void Reset(){
		rates.Clear();
		nums.Clear();
	}
}
