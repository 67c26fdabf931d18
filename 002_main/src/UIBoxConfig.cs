/*
 * The base of the mystery box of the old result screen (UIBox): a component on the box object.
 */
using UnityEngine;

public class UIBoxConfig : MonoBehaviour
{
}
