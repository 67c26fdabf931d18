/*
 * The project's own copy of the tween helper it uses to shake a button (the cheap offer of
 * OpenEggUI): the same shake as iTween.ShakePosition.
 */
using UnityEngine;

public class iTweenCopy2
{
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween.ShakePosition(target, amount, time);
    }
}
