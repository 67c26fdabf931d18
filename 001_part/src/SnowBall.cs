/*
 * Holds an inspector-assigned array of game objects, with no behaviour.
 */
using UnityEngine;

public class SnowBall : MonoBehaviour 
{
	public GameObject[] snowBall;
}
