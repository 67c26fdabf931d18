/*
 * Scene singleton that exposes per-level enemy stats through the static self set in Awake.
 */
using UnityEngine;
using System;

public class EnemyAttribute : MonoBehaviour {
	
	public static EnemyAttribute self;
	public EnemyLevel[] enemyLevel;
	
	private void Awake() {
		self = this;
	}
}

[Serializable]
public class EnemyLevel {
	
	public int hitPoint;
	public int experience;
	public int sceneCount;
}
