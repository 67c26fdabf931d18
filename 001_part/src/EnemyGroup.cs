/*
 * Holds the transforms of a group of enemies.
 */
using UnityEngine;

//敌人组队
public class EnemyGroup : MonoBehaviour {
	public Transform[] enemys;
}
