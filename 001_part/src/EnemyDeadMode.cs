/*
 * MonoBehaviour that only exposes three public GameObject fields and has no behaviour.
 */
using UnityEngine;

public class EnemyDeadMode : MonoBehaviour {
	
	public GameObject groundAniDead;
	public GameObject groundDead;
	public GameObject jumpDead; 
}
