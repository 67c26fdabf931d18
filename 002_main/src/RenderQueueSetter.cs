using UnityEngine;

public class RenderQueueSetter : MonoBehaviour {

	/// This script is used to set the material's render queue from a script dynamically.
	/// This allows GUI objects to render in the correct order and in front of the 3D scene background.
	
	/// The queue to apply to GUI
	public int renderQueue;
    private int PrerenderQueue;

    public void Awake()
    {
        PrerenderQueue = renderQueue;
        gameObject.renderer.material.renderQueue = renderQueue;
    }

	void Update () {
        if (PrerenderQueue != renderQueue)
        {
            PrerenderQueue = renderQueue;
            gameObject.renderer.material.renderQueue = renderQueue;
        }
    }
}
