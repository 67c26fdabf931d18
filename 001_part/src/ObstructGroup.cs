/*
 * Component holding an assignable array of GameObjects.
 */
using UnityEngine;

public class ObstructGroup : MonoBehaviour
{
	public GameObject[] obstructions;
}
