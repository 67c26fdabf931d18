/*
 * Holds one inspector flag, haveEquip, for other code to read, and has no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// 神秘奖励.
/// </summary>
public class MysteryBox : MonoBehaviour 
{
	public bool haveEquip;	// 掉落方式
}
