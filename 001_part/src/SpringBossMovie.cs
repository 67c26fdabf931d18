/*
 * Runs a three-stage boss cutscene: Initalization starts the boss action under an animated camera,
 * Logic then advances it on each call, and Reset hides the skybox and restores the player. The
 * action and QTE stages read the boss clip's current time and fire effects, sounds and hits once
 * that time passes each key frame scaled to seconds. When the boss clip stops, the action stage
 * hands over to the QTE stage. The QTE stage then hands over to a frozen stand stage with a fixed
 * camera and a white screen.
 */
using UnityEngine;

/// <summary>
/// Serializable data for one QTE move; its frame fields count against qteTotalFrame, and
/// soundKeyFrame and soundId pair up by index.
/// </summary>
[System.Serializable]
public class BossQTEInfo {
    public string qteName;										// 动作动画的名称
    public string playerQteName;								// 人物动画的名称
    public int qteCameraIndex;									// QTE动作时相机的角度
    public int[] qteKeyFrame;									// 产生飞剑的关键帧数
    public int[] bossAttackKeyFrme;								// 加血的关键帧数,-1表示开始，0表示结束
    public int[] soundKeyFrame;									// 音效的关键帧数
    public int qteTotalFrame;									// 动作的总时间
    public int[]    soundId;									// 音效的资源ID
    public BossEffectInfo[]     qteEffectInfo;					// QTE动作中对应待处理的特效详细Info
    public QTEGroup[]   qteGroup;                               // qte效果分组
}



/// <summary>
/// Timing data for the opening boss action: each key frame becomes seconds as clipLength * keyFrame
/// / totalFrame, and soundKeyFrame[i] plays soundId[i].
/// </summary>
[System.Serializable]
public class BossActionEffect {
    public int             totalFrame;							// 动作的总时间
    public int[]           soundKeyFrame;						// 音效的关键帧数
    public int[]    soundId;									// 音效的资源ID
    public BossEffectInfo[]    actionEffectInfo;				// 全局对应的特效详细Info
} 



/// <summary>
/// One timed effect: effectId is used as an index into allEffects, and point gives the world
/// position the effect is moved to when it fires.
/// </summary>
[System.Serializable]
public class BossEffectInfo {
    public int           keyFrame;								// 特效播放的关键帧数
    public int           effectId;								// 特效的个数
    public Transform     point;									// 特效需要放置的位置, 记得要放在相应的Actor下 
}



/// <summary>
/// 漫长一击后， boss处理能力
/// </summary>
public class SpringBossMovie : MonoBehaviour {

	public const int STATE_NONE = 0;								
	public const int STATE_ACTION = 1;
    public const int STATE_QTE = 2;
	public const int STATE_STAND = 3;

	public string   actionName;										// boss动作名称
	public string   playerQteName;                                  // 玩家QTE动作名称
	public string   qteName;                                        // boss进行QTE时，对自己的动作名称
	public string   standName;                                      // boss坐立等待玩家通过时的名称
	public Animation bossAni;										// boss动画
	public Animation cameraActionAni;								// 产生动作时相机视角动画
    public Animation cameraQteAni;
	public Camera   camera;											// 主相机
	public Transform playerPos;										// 角色运行到某地点后再执行逻辑
	public GameObject[] allEffects;									// 所有要使用到的特效
	public BossActionEffect bossActionEffect;                       // Boss动作特效信息
	public int[]    bossAttackKeyFrme;								// 攻击玩家的关键帧数(血量减少控制，表明显示UI上的B、boss激怒、及boss正常结束时为0)
	public int[]    soundKeyFrame;									// 音效的关键帧数
    /// <summary>
    /// Shared divisor for the attack, effect and sound key frames of the QTE stage.
    /// </summary>
    public int      qteTotalFrame;									// 所有qte动作用的总时间
    public int[]    soundId;										// 音效的资源ID
    public BossEffectInfo[]     qteEffectInfo;						// QTE动作中对应待处理的特效详细Info

    public Vector3          endCameraPosition;						// 等待相机位置
    public Vector3          endCameraRotation;						// 等待相机方向

    int             curState;                                       // 当前状态
    int             curAttackIndex;                                 // 当前状态下的攻击状态记录
    int             curEffectIndex;									// 当前状态下的特效播放状态
	int				curSoundIndex;									// 当前状态下的音效播放状态
    /// <summary>
    /// Length in seconds of the boss clip for the current stage, used to scale key frames.
    /// </summary>
    float           totalAniTime;                                   // 播放的总时间
    /// <summary>
    /// Player position saved when the QTE stage moves the player; Reset puts it back.
    /// </summary>
    Vector3         initPlayerPos;
    
	// 外部调用接口
	public void Initalization () {
        // 动作状态初始化
        InitActionState();
		// Shows the skybox shrunk to a fifth of its size; Reset hides it again.
		RoadManager.self.skybox.SetActive(true);
		RoadManager.self.skybox.transform.localScale = Vector3.one * 0.2f;
		SkyboxMove trans = RoadManager.self.skybox.GetComponent<SkyboxMove>();
		trans.SetHeight(1201);

	}

	/// <summary>
	/// Does nothing in STATE_NONE and STATE_STAND, so the stand stage lasts until Reset.
	/// </summary>
	public void Logic () {
		if (curState == STATE_ACTION) {
            ApplyActionState();
		} else if (curState == STATE_QTE) {
            ApplyQteState();
        }
	}

	public void Reset () {
		RoadManager.self.skybox.SetActive(false);
		Player.self.modelControl.transform.position = initPlayerPos;
	}

	// ====================================== 逻辑控制 ======================================
    
	// 动作状态
	void InitActionState() {
		bossAni.Play(actionName);						   // 播放boss动作
		// Freezes the player on the first frame of the QTE clip while the boss acts.
		PlayHeroStand();									// 玩家角色停在此处

		// Parenting the main camera to the animated rig makes it follow the rig's clip.
		SetCameraParent(cameraActionAni.transform);			// 设置成boss视角
		cameraActionAni.gameObject.SetActive(true);
		cameraActionAni.Play(cameraActionAni.clip.name);

        curState = STATE_ACTION;
        curEffectIndex = 0;
        curSoundIndex = 0;
        totalAniTime = bossAni[actionName].length;
    }

    void ApplyActionState() {
        // 播放相应的特效
        float  curTime = bossAni[actionName].time;
        // Each check fires at most one entry per call, so entries sharing a key frame fire on
        // successive calls, and each array must be in ascending key-frame order because only the
        // next entry is tested.
        if (curEffectIndex < bossActionEffect.actionEffectInfo.Length) {
            BossEffectInfo  info = bossActionEffect.actionEffectInfo[curEffectIndex];
            // Multiplying by the float length first keeps the division in floating point; for
            // example, a 3 s clip, totalFrame 90 and keyFrame 45 give 1.5 s.
            float   showTime = totalAniTime * info.keyFrame / bossActionEffect.totalFrame;
            if (curTime >= showTime) {
                GameObject  obj = allEffects[info.effectId];
                obj.SetActive(true);
                obj.transform.position = info.point.position;
                GameConfig.PlayParticle(obj);
                curEffectIndex ++;
            }
        }

		//播放相应的音效
		if (curSoundIndex < bossActionEffect.soundKeyFrame.Length) {
			float   showTime = totalAniTime * bossActionEffect.soundKeyFrame[curSoundIndex] / bossActionEffect.totalFrame;
			if (curTime >= showTime) {
				AudioManager.self.PlayEffect(bossActionEffect.soundId[curSoundIndex]);
				curSoundIndex ++;
			}
		}
        
        // 动作播放结束时，播放QTE状态
        if (!bossAni.isPlaying) {
			// Once the boss clip stops, the action camera is hidden and the QTE stage begins.
			cameraActionAni.gameObject.SetActive(false);
            InitQteState();
        }
    }

    void InitQteState() {
        // 播放动作
        bossAni.Play(qteName);
		Player.self.modelControl.PlayNianBossQte(playerQteName);
		// Saved before the player is moved to playerPos.
		initPlayerPos = Player.self.modelControl.transform.position;
		Player.self.modelControl.transform.position = playerPos.position;

		// 播放相机动作
		SetCameraParent(cameraQteAni.transform);
		cameraQteAni.gameObject.SetActive(true);
		cameraQteAni.Play(cameraQteAni.clip.name);

        // 初始化数字
        curAttackIndex = 0;
        curEffectIndex = 0;
        curSoundIndex = 0;
        totalAniTime = bossAni[qteName].length;
        curState = STATE_QTE;
    }

    void ApplyQteState() {
        float       curTime = bossAni[qteName].time;
        if (curAttackIndex < bossAttackKeyFrme.Length) {
            float       showTime = totalAniTime * bossAttackKeyFrme[curAttackIndex] / qteTotalFrame;
            if (curTime >= showTime) {
                // Only positive times play a hit; key frames of zero or below still advance the
                // cursor.
                if (showTime > 0)
                    Player.self.modelControl.HitSound();
                curAttackIndex ++;
            }
        }
        // 播放相应的特效
        if (curEffectIndex < qteEffectInfo.Length) {
            BossEffectInfo  info = qteEffectInfo[curEffectIndex];
            float   showTime = totalAniTime * info.keyFrame / qteTotalFrame;
            if (curTime >= showTime) {
                GameObject  obj = allEffects[info.effectId];
                obj.SetActive(true);
                obj.transform.position = info.point.position;
                GameConfig.PlayParticle(obj);
                curEffectIndex ++;
            }
        }

		//播放相应的音效
		if (curSoundIndex < soundKeyFrame.Length) {
			float   showTime = totalAniTime * soundKeyFrame[curSoundIndex] / qteTotalFrame;
			if (curTime >= showTime) {
				AudioManager.self.PlayEffect(soundId[curSoundIndex]);
				curSoundIndex ++;
			}
		}

        if (!bossAni.isPlaying) {
			cameraQteAni.gameObject.SetActive(false);
            InitStandState();
        }
    }


    void InitStandState() {
		// 切回相机
		SetCameraParent(cameraQteAni.transform.parent);
		camera.transform.localPosition = endCameraPosition;
		camera.transform.localRotation = Quaternion.Euler(endCameraRotation);

		// 切回Boss
        bossAni.Play(standName);															// 播放boss停止动作
        PlayHeroStand();																	// 玩家角色停在此处

		curState = STATE_STAND;
		GameConfig.gameInterface.ShowWhiteScreen();
		// 关掉相机打到英雄身体上的光
		camera.GetComponent<Camera>().cullingMask &= ~(1 << LayerMask.NameToLayer("Player"));
	}

	// ------------------------------------- 私有函数 -------------------------------------

	void SetCameraParent(Transform parent) {
		camera.transform.parent = parent;
		camera.transform.localPosition = Vector3.zero;
		// Each reparent snaps the camera onto its new parent and turns it 180 degrees about Y
		// relative to that parent.
		camera.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		camera.transform.localScale = Vector3.one;
	}

    void PlayHeroStand() {
        // Setting time 0 with speed 0 holds the clip on its first frame instead of playing it.
        Player.self.modelControl.ani[playerQteName].time = 0;
        Player.self.modelControl.ani[playerQteName].speed = 0;
        Player.self.modelControl.ani.Play(playerQteName);
        if (Player.self.modelControl.wingAni != null) {
			// The wing copy is frozen only when wingAni exists and has the same clip.
			if(Player.self.modelControl.CheckWingAnimation(playerQteName))
			{
				Player.self.modelControl.wingAni[playerQteName].time = 0;
				Player.self.modelControl.wingAni[playerQteName].speed = 0;
				Player.self.modelControl.wingAni.Play(playerQteName);
			}
        }
    }

    public bool CheckMovieStart() {
        // True from Initalization onward; Reset does not return the state to STATE_NONE.
        return (curState != STATE_NONE);
    }
}
