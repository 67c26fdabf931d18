/*
 * Start gives this object's own renderer material the render queue. Later changes to renderQueue
 * are written to targetMat, and PrerenderQueue makes sure the write happens only when the value
 * changes.
 */
using UnityEngine;

/// <summary>
/// 如果材质一样但是特效不同,
/// 就需要通过不同的材质球来区分不同特效，以至于不同特效需要分开管理
/// 修改渲染队列是一个选择，之前通过改变材质的渲染队列以达到不同特效间渲染队列的控制
/// 但是实例化该材质的每个对象都要去修改材质队列，因此导致变化一个材质对象变化所有使用这个材质的所有对象，
/// 此脚本通过修改渲染队列来解决这个问题
/// </summary>
public class TargetMatQueue : MonoBehaviour {

	/// <summary>
    /// 不同特效的材质
	/// </summary>
	public Material targetMat ;

	int PrerenderQueue ;
	
	public int renderQueue = 3100;

    void Start()
	{
		PrerenderQueue = renderQueue;
		gameObject.GetComponent<Renderer>().material.renderQueue = renderQueue;
	}

    void Update()
    {
        if(PrerenderQueue != renderQueue)
        {
            PrerenderQueue = renderQueue;

            // targetMat is the assigned Material itself, so every renderer using that material
            // gets the new queue.
            targetMat.renderQueue = renderQueue;
        }
    }

}
