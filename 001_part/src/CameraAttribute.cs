using UnityEngine;

/// <summary>
/// The follow camera's setting for a part of the world: its place behind the player, fog,
/// background and far plane.
/// </summary>
[System.Serializable]
public class CameraAttribute
{
    public float height;
    public float distance;
    public float heightDamping;
    public float fogStart;
    public float targetFogEnd;
    public Color fogColor;
    public Color backgroudColor;
    public float cameraFarValue;
}
