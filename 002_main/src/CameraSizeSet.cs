/*
 * Clears the screen to black each frame, so areas no camera draws stay black.
 */
using UnityEngine;

public class CameraSizeSet : MonoBehaviour
{
    public Camera uiCamera;
    private float height = 0;


    public void Start()
    {
        if (Application.isEditor)
        {
        }
    }

    /// <summary>
    /// 黑边处理
    /// </summary>
    public void Update()
    {
        // Clears both depth and color buffers, resetting depth to 1, the far value.
        GL.Clear(true, true, Color.black, 1f);
    }
}
