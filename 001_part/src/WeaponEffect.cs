using UnityEngine;
using System;

/// <summary>
/// 武器特效
/// </summary>
[Serializable]
public class WeaponEffect {
	public GameObject[] effect;
}
