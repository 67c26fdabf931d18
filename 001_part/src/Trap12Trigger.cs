/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class Trap12Trigger : MonoBehaviour {
}
