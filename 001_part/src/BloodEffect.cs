using UnityEngine;

/// <summary>
/// 血液特效类。添加此类对不同的血液特效做不同的回收处理。
/// </summary>
public class BloodEffect : MonoBehaviour 
{
	private float maxDuration; //这是血液特效中持续时间最长的一个
	private float curTime; //当前已经持续的时间

	/// <summary>
	/// Awake this instance. 获得最大持续时间
	/// </summary>
	void Awake()
	{
		ParticleSystem[] arr_ps = transform.GetComponentsInChildren<ParticleSystem>();
		maxDuration = arr_ps[0].duration;
		for(int index = 1; index < arr_ps.Length; index++)
		{
			maxDuration = Mathf.Max(maxDuration, arr_ps[index].duration);
		}
	}

	/// <summary>
	/// Raises the enable event. 设置当前持续时间为0
	/// </summary>
	void OnEnable()
	{
		curTime = 0;
	}

	/// <summary>
	/// Update this instance. 如果超过最大持续时间，回收。
	/// </summary>
	void Update () 
	{
		if(curTime < maxDuration)
		{
			curTime += Time.deltaTime;
		}
		else
		{
			ObjectPool.self.addObject(gameObject);
		}
	}
}
