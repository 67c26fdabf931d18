using UnityEngine;

/// <summary>
/// Sets the render queue of this object's material. UIRoleController adds it to the parts of a
/// role model named by the role's config and sets renderQueue right after adding it, so the
/// value is applied in Start.
/// </summary>
public class RenderQ : MonoBehaviour
{
    public int renderQueue;

    void Start()
    {
        GetComponent<Renderer>().material.renderQueue = renderQueue;
    }
}
