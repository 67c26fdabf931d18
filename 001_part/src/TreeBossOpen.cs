/*
 * Replays the boss and camera intro clips on every enable. Once the longer clip's length has
 * elapsed, it calls the assigned callback one time.
 */
using UnityEngine;

public class TreeBossOpen : MonoBehaviour {
	
	public Animation bossAni;
	public Animation cameraAni;
	
	public delegate void BossEvent();
	private BossEvent	bossEvent;
	
	public	BossEvent	OnBossEvent{
		get{return bossEvent;}
		set{bossEvent = value;}
	}
	
	private float	totalTime;
	private	float 	curTime;

	void Awake() {
		float   bossAniTime = bossAni[bossAni.clip.name].length;
		float   cameraAniTime = cameraAni[cameraAni.clip.name].length;
		totalTime = Mathf.Max(bossAniTime, cameraAniTime);
	}

	void Update() {
		if (curTime < totalTime) {
			curTime += Time.deltaTime;
		} else {
			if (bossEvent != null) {
				bossEvent();
				// Cleared after firing, so a new callback must be assigned before the next enable.
				bossEvent = null;
			}
		}
	}

	// 外部接口, 每次移动地图到游戏妖魔面前时调用
	void OnEnable () {
		if (bossAni.isPlaying)
			bossAni.Stop();
		bossAni.Play(bossAni.clip.name);

		if (cameraAni.isPlaying)
			cameraAni.Stop(); 
		cameraAni.Play(cameraAni.clip.name);

		curTime = 0;
	}
}
