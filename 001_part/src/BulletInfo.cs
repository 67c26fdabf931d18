/*
 * One launch point of a mount weapon with its muzzle effect. PlayEffect shows the effect, restarts
 * every particle system under it and zeroes the timer. UpdateEffect adds frame time and
 * deactivates the effect once effectTime has passed. Visible deactivates it at once.
 */
using UnityEngine;

/// <summary>
/// 子弹信息
/// </summary>
[System.Serializable]
public class BulletInfo
{
	//子弹发射点
	public Transform bulletTrans;
	
	//特效的lineobject
	public GameObject effect;

	//特效时间
	public float effectTime;
	
	//当前时间
	private float curTime;

	/// <summary>
	/// 不可视
	/// </summary>
	public void Visible()
	{
		effect.SetActive(false);
	}

	/// <summary>
	/// 播放特效
	/// </summary>
	public void PlayEffect()
	{
		effect.SetActive(true);
		
		ParticleSystem[] ps = effect.GetComponentsInChildren <ParticleSystem> ();
		for (int i = 0; i < ps.Length; i++) {
			if(ps[i] != null){
				if(ps[i].isPlaying){
					ps[i].Stop();
					ps[i].Clear();
				}
				ps[i].Play();
			}
			
		}
		
		curTime = 0;
	}
	
	/// <summary>
	/// 更新持续时间
	/// </summary>
	public void UpdateEffect()
	{
		if (effect.activeSelf) {
			if(curTime < effectTime){
				curTime += Time.deltaTime;
			}else{
				effect.SetActive(false);
			}
		}
	}
}
