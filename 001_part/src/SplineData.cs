/*
 * Serializable holder for coin count, fruit flags, duration, and local position and rotation
 * arrays.
 */
using UnityEngine;

[System.Serializable]
public class SplineData
{
    public int coinCount = 0;
    public bool isFruit = false;
    public bool closeFruit = false;
    public float duration = 0;
    public Vector3[] localPosition;
    public Quaternion[] localRotate;
};
