/*
 * Serializable min/max pairs, float and int, editable in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class SideFloatValue
{
    public float min;
    public float max;
}

[System.Serializable]
public class SideIntValue
{
    public int min;
    public int max;
}
