/*
 * Player lifecycle states; Dead is an alias with the same value as dead.
 */
using UnityEngine;

public enum PlayerState {
	initing,
	normal,
	idle,
	dead,
	pause,
	Dead = dead,
}
