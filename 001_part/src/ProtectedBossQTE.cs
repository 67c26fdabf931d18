/*
 * Runs a boss encounter as a state machine driven by an owner calling Logic each frame, after
 * SetAttribute and then Initalization. The encounter opens with a fall animation, then runs
 * camera-driven QTE rounds in which boss-animation keyframes fire QTE prompts, boss hits, effects
 * and sounds. A round ends through BossCameraStop, which starts a stone phase; once every stone is
 * dropped and recycled, a delay starts the next round through CreateBossCamera. Keyframe times
 * come from totalTime * keyFrame / totalFrame, where totalTime is set by the last PlayAnimation. A
 * failed QTE arrives through the BossQTEResultEvent listener, and death can come from either a QTE
 * or direct damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProtectedBossQTE : MonoBehaviour {
	/// <summary>
	/// State codes held in curState; SetState runs each state's entry work, and Logic has per-frame
	/// handlers only for STATE_ACTION through STATE_FAILED, so STATE_NONE and STATE_STAND just
	/// idle.
	/// </summary>
	public const int STATE_NONE = 0;
	public const int STATE_ACTION = 1;
	public const int STATE_QTE = 2;
	public const int STATE_DEAD = 3;
	public const int STATE_DROP = 4;
	public const int STATE_FAILED = 5;
	public const int STATE_STAND = 6;
	public string actionName;
	public string qteName;
	public string failedName;
	public string deadName;
	public string dropLeftName;
	public string dropRightName;
	public string standName;
	public float slowSpeed;
	public float delay;
	public float stoneInterval;
	public int skillLostBlood;
	public int mustSkillLostBlood;
	/// <summary>
	/// Indexed by QTEConfig.qteId and converted to seconds with qteTotalFrame; bossAttackKeyFrme is
	/// read the same way, and a zero entry there advances without dealing damage.
	/// </summary>
	public int[] qteKeyFrame;
	public int[] bossAttackKeyFrme;
	public int[] qteEffectKeyFrame;
	public int[] soundKeyFrame;
	/// <summary>
	/// Start (min) and end (max) frames of the player's hand effect, measured against
	/// qteTotalFrame.
	/// </summary>
	public SideIntValue handEffectKeyFrame;
	public int qteTotalFrame;
	public KeyFrame fallSoundKeyFrame;
	public KeyFrame dropLeftKeyFrame;
	public KeyFrame dropRightKeyFrame;
	public KeyFrame hitEffectKeyFrame;
	public KeyFrame bossQteKeyFrame;
	public Animation bossAni;
	public Animation bossDeadAni;
	public Animation cameraAni;
	public Animation cameraTargetAni;
	public Animation cameraFailedAni;
	public Animation cameraTargetFailedAni;
	public GameObject livingModel;
	public GameObject deadModel;
	public Transform stonePoint;
	/// <summary>
	/// Integer Random.Range excludes max, so min 2 and max 5 gives 2, 3 or 4 stones.
	/// </summary>
	public SideIntValue bossStoneCount;
	public QTEGroup[] qteGroup;
	/// <summary>
	/// The sign of the rolled shift picks the drop animation, right for zero or more and left below
	/// zero, and is also handed to each stone.
	/// </summary>
	public SideFloatValue stoneShift;
	public GameObject[] qteEffect;
	public GameObject hitEffect;
	public GameObject bossCollider;

	private List<GameObject> stoneList = new List<GameObject>();
	// logical variable
	private int curState;
	/// <summary>
	/// Seconds spent in the current state; SetState zeroes it.
	/// </summary>
	private float curTime;	
	/// <summary>
	/// Length of the last clip played through PlayAnimation divided by its speed; every keyframe
	/// time is a fraction of it.
	/// </summary>
	private float totalTime;
	private float curHp;
	/// <summary>
	/// 0 while waiting for the camera to finish, 1 while the death animation plays.
	/// </summary>
	private int deadState;
	// attribute
	private int maxHp;
    private int attack;
	// temp
	private bool isChangeCamera;
    private bool startGame;
	// animation
	private AnimationState aniState;
	private float curAniSpeed;

	private Transform playerModel;

	// boss stone
	private int curStoneCount;
	private float curSlowSpeed;

	// boss qte
	private int qteCount;
	/// <summary>
	/// Cursors into qteConfig, qteEffect and soundKeyFrame, each advanced at most once per frame
	/// and zeroed for every new round.
	/// </summary>
	private int curQteIndex;
	private int curAttackIndex;
	private int curEffectIndex;
	private int curSoundIndex;
	private QTEGroup curQTEGroup;

	private bool isSpeedSlowDown;

	private bool isBossStone;
	private float curDelay;
	/// <summary>
	/// Countdown between stone drops; a negative value stops the countdown until ApplyDrop rearms
	/// it, so only one drop runs at a time.
	/// </summary>
	private float curInterval;
	private bool isDropStone;

	private float dropKeyFrameTime;

	private float curBossCameraSpeed;
	private string curCameraAniName;

	private float curStoneShift;

	private bool isBusDead;

	private float hitEffectTime;
	private bool isHitEffect;
	private bool isPlayQte;
	private float playQteTime;

	private float handEffectStartTime;
	private float handEffectEndTime;
	/// <summary>
	/// 0 means not shown yet, 1 means shown, and 2 means hidden again.
	/// </summary>
	private int handEffectState;

	private bool isPlayFallSound;
	private float fallSoundTime;

	/// <summary>
	/// maxHp must be set before Initalization, which copies it into curHp, and it is the divisor
	/// for the blood bar.
	/// </summary>
	public void SetAttribute(int maxHp, int attack) {
		this.maxHp = maxHp;
		this.attack = attack;
	}

	/// <summary>
	/// PlayAnimation must run before the key times are computed, because it replaces totalTime with
	/// the new clip's length.
	/// </summary>
	public void SetState(int newState) {
		curState = newState;
		switch(curState) {
			case STATE_ACTION:
				PlayAnimation(actionName);
				isPlayFallSound = false;
				// With totalTime 2 s and frame 15 of 60, the fall sound plays at 0.5 s.
				fallSoundTime = totalTime * fallSoundKeyFrame.keyFrame / fallSoundKeyFrame.totalFrame;
				break;
			case STATE_QTE:
				isPlayQte = false;
				Player.self.modelControl.PlayQte();

				// The index is clamped to the last group: with 3 groups and qteCount 5, group 2 is
				// used again.
				int qteIndex = qteCount < qteGroup.Length ? qteCount : qteGroup.Length - 1;
				curQTEGroup = qteGroup[qteIndex];
				// Measured on the camera clip, because the boss QTE animation has not started yet;
				// ApplyQte compares this time with the camera's time.
				playQteTime = cameraAni[curCameraAniName ?? cameraAni.clip.name].length * bossQteKeyFrame.keyFrame / bossQteKeyFrame.totalFrame;
				break;
			case STATE_DEAD:
				deadState = 0;
				break;
			case STATE_DROP:
				curStoneShift = Random.Range(stoneShift.min, stoneShift.max);
				PlayAnimation(curStoneShift >= 0 ? dropRightName : dropLeftName);
				isDropStone = false;
				KeyFrame stateKeyFrame = curStoneShift >= 0 ? dropRightKeyFrame : dropLeftKeyFrame;
				dropKeyFrameTime = totalTime * stateKeyFrame.keyFrame / stateKeyFrame.totalFrame;
				break;
			case STATE_FAILED:
				PlayAnimation(failedName);
				Player.self.modelControl.PlayQteFailed();

				hitEffectTime = totalTime * hitEffectKeyFrame.keyFrame / hitEffectKeyFrame.totalFrame;
				isHitEffect = false;
				break;
			case STATE_STAND:
				PlayAnimation(standName);
				break;
		}
		curTime = 0;
	}

    /// <summary>
    /// While curDelay is positive, only the countdown and idling run; the state handlers, stones
    /// and drop timer wait until it runs out.
    /// </summary>
    public void Logic() {
		if(startGame) {
			if(curDelay > 0) {
				curDelay -= Time.deltaTime;
				if(curDelay <= 0) {
					// Expiry in the stone phase sets curInterval to 0, so the next frame pushes it
					// negative and the first drop starts at once.
					if(isBossStone == true) {
						curInterval = 0;
					} else {
						// 触发
						CreateBossCamera();
					}
				} else {
					// 站立
					if(bossAni.isPlaying == false && curHp > 0) {
						SetState(STATE_STAND);
					}
				}
			} else {
				switch(curState) {
					case STATE_ACTION:
						ApplyAction();
						break;
					case STATE_QTE:
						ApplyQte();
						break;
					case STATE_DEAD:
						ApplyDead();
						break;
					case STATE_DROP:
						ApplyDrop();
						break;
					case STATE_FAILED:
						ApplyFailed();
						break;
				}
				UpdateStoneList();
				if(isBossStone == true && curDelay <= 0 && curHp > 0) {
					if(curStoneCount > 0) {
						if(curInterval >= 0) {
							curInterval -= Time.deltaTime;
							if(curInterval < 0) {
								SetState(STATE_DROP);
							}
						}
					}
					// The phase ends only when no drops remain and every stone has been recycled;
					// the new delay then leads to CreateBossCamera, because isBossStone is now
					// false.
					if(curStoneCount == 0 && stoneList.Count == 0) {
						isBossStone = false;
						curDelay = delay;
						bossCollider.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// When the fall animation finishes, the first QTE round starts, which moves the state off
	/// STATE_ACTION so this runs to completion only once.
	/// </summary>
	private void ApplyAction() {
		if(curTime < totalTime) {
			curTime += Time.deltaTime;
			if(curTime >= totalTime) {
				// 触发处理
				CreateBossCamera();
			}
			if(!isPlayFallSound && curTime >= fallSoundTime) {
				isPlayFallSound = true;
				AudioManager.self.PlayEffect(24);
			}
		}
	}

	/// <summary>
	/// Waits until the camera reaches playQteTime, then starts the boss QTE clip; after that it
	/// runs the keyframes until the player's QTE animation stops, unless SlowCameraAni has set
	/// speed 0.
	/// </summary>
	private void ApplyQte() {
		if(!isPlayQte) {
			float curCameraTime = cameraAni[curCameraAniName ?? cameraAni.clip.name].time;
			if(curCameraTime >= playQteTime) {
				isPlayQte = true;
				PlayAnimation(qteName);

				handEffectState = 0;
				// totalTime is now the QTE clip length: 3 s with min 30 of 90 frames starts the
				// hand effect at 1 s.
				handEffectStartTime = totalTime * handEffectKeyFrame.min / qteTotalFrame;
				handEffectEndTime = totalTime * handEffectKeyFrame.max / qteTotalFrame;
			}
		} else {
			QteEffectLogic();
			if(curBossCameraSpeed > 0 && !Player.self.modelControl.ani.IsPlaying(Player.self.modelControl.qteName)) {
				// If HP runs out during the round, death is resolved here, because ChangeBossHp
				// skips STATE_DEAD while in STATE_QTE.
				if(curHp <= 0) {
					// 死亡
					RecycleBossCamera();
					SetState(STATE_DEAD);
				} else {
					// 成功
					BossCameraStop();
				}
			}
		}
	}

	private void QteEffectLogic() {
		// Reads the boss QTE clip's own time, so slowing that clip also delays every keyframe.
		float curTime = bossAni[qteName].time;
		if(curHp > 0) {
			if(curQteIndex < curQTEGroup.qteConfig.Length) {
				QTEConfig bossQTEConfig = curQTEGroup.qteConfig[curQteIndex];
				// With totalTime 3, qteKeyFrame[qteId] 45 and qteTotalFrame 90, the prompt fires
				// at 1.5 s.
				float curKeyFrame = (totalTime * qteKeyFrame[bossQTEConfig.qteId]) / qteTotalFrame;
				if(curTime >= curKeyFrame) {
					GameEventDispatcher.dispatcherEvent(null, new BeginQTE(bossQTEConfig.solutionId, 0));
					curQteIndex++;
				}
			}
		}

		// Attacks keep firing after the boss dies; OnHurt then only plays the player's hit sound.
		if(curAttackIndex < curQTEGroup.qteConfig.Length) {
			QTEConfig bossQTEConfig = curQTEGroup.qteConfig[curAttackIndex];
			float curKeyFrame = (totalTime * bossAttackKeyFrme[bossQTEConfig.qteId]) / qteTotalFrame;
			if(curTime >= curKeyFrame) {
				if(curKeyFrame > 0) {
					OnHurt();
				}
				curAttackIndex++;
			}
		}

		// qteEffectKeyFrame is read in step with qteEffect, so it needs at least as many entries.
		if(curEffectIndex < qteEffect.Length) {
			float qteEffectKeyFrameValue = (totalTime * qteEffectKeyFrame[curEffectIndex]) / qteTotalFrame;
			if(curTime >= qteEffectKeyFrameValue) {
				PlayQteEffect();
				curEffectIndex++;
			}
		}

		if(curSoundIndex < soundKeyFrame.Length) {
			float curSoundKeyFrameValue = (totalTime * soundKeyFrame[curSoundIndex]) / qteTotalFrame;
			if(curTime >= curSoundKeyFrameValue) {
				AudioManager.self.PlayEffect(23);
				curSoundIndex++;
			}
		}

		if(handEffectState == 0 && curTime >= handEffectStartTime) {
			handEffectState = 1;
			if(Player.self.modelControl.handEffect != null) {
				Player.self.modelControl.handEffect.SetActive(true);
				GameConfig.PlayParticle(Player.self.modelControl.handEffect);
			}
		} else if(handEffectState == 1 && curTime >= handEffectEndTime) {
			handEffectState = 2;
			if(Player.self.modelControl.handEffect != null) {
				Player.self.modelControl.handEffect.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Keeps running QTE keyframes until the camera stops, then swaps to the dead model, plays the
	/// death clip and records the kill; once that clip ends, the object is disabled and Reset is
	/// called.
	/// </summary>
	private void ApplyDead() {
		if(deadState == 0) {
			if(cameraAni.isPlaying == false) {
				deadState = 1;
				livingModel.SetActive(false);
				deadModel.SetActive(true);
				bossDeadAni.Play(bossDeadAni.clip.name);
				RecycleBossCamera();
				Player.self.attribute.AddEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Stone, 1);
				AudioManager.self.PlayEffect(26);
			} else {
				QteEffectLogic();
			}
		} else {
			if(bossDeadAni.isPlaying == false) {
				// Disabling triggers OnDisable, which removes the result listener.
				gameObject.SetActive(false);
				Reset();
			}
		}
	}

	/// <summary>
	/// Drops one stone at the keyframe, counting it off then rather than at entry; when the
	/// animation ends, it rearms the drop interval and returns to standing.
	/// </summary>
	private void ApplyDrop() {
		if(curTime < totalTime) {
			curTime += Time.deltaTime;

			if(!isDropStone && curTime >= dropKeyFrameTime) {
				curStoneCount--;
				CreateBossStone();
				isDropStone = true;
			}
		} else {
			curInterval = stoneInterval;
			SetState(STATE_STAND);
		}
	}

	/// <summary>
	/// Shows the hit effect once at its keyframe; when the animation ends, it starts the stone
	/// phase, which sets STATE_NONE so this runs only once, and costs the player 1 HP.
	/// </summary>
	private void ApplyFailed() {
		if(curTime < totalTime) {
			curTime += Time.deltaTime;

			if(!isHitEffect && curTime >= hitEffectTime) {
				isHitEffect = true;
				hitEffect.SetActive(true);
				GameConfig.PlayParticle(hitEffect);
			}
		} else {
			BossCameraStop();
			if(Player.self.attribute.CurHp > 0) {
				Player.self.OnHurt(1);
			}
            if(Player.self.attribute.CurHp == 0) {
                Player.self.Dead(true);
            }
		}
	}

	/// <summary>
	/// Takes a pooled stone, zeroes its local transform under stonePoint and tracks it until
	/// UpdateStoneList recycles it.
	/// </summary>
	private void CreateBossStone() {
		GameObject stone = ObjectPool.self.getObject("BossStone");
		stone.transform.parent = stonePoint;
		stone.transform.localPosition = Vector3.zero;
		stone.transform.localRotation = Quaternion.identity;
		stone.transform.localScale = Vector3.one;
		stone.SetActive(true);
		BossStone bossStone = stone.GetComponent<BossStone>();
		bossStone.Initalization(curStoneShift);
		stoneList.Add(stone);
	}

	private void UpdateStoneList() {
		for(int i = 0; i < stoneList.Count; i++) {
			BossStone bossStone = stoneList[i].GetComponent<BossStone>();
			bossStone.Logic();
			if(bossStone.CheckObjectRecycle()) {
				ObjectPool.self.addObject(stoneList[i]);
				// Decrementing i re-checks the stone that shifted into this slot.
				stoneList.RemoveAt(i);
				--i;
			}
		}
	}

	private void ClearStoneList() {
		while(stoneList.Count > 0) {
			ObjectPool.self.addObject(stoneList[0]);
			stoneList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Restores HP and a full blood bar, resets the round count and phase flags, then starts the
	/// opening fall camera, which also enters STATE_ACTION.
	/// </summary>
	public void Initalization() {
		livingModel.SetActive(true);
		deadModel.SetActive(false);
		curHp = maxHp;
		isChangeCamera = true;
		startGame = true;
		playerModel = Player.self.modelControl.transform;
		GameConfig.gameInterface.SetBloodPercent(1, 0);
		GameConfig.gameInterface.SetBloodVisible(true, false);
		qteCount = 0;
		curDelay = 0;
		isSpeedSlowDown = false;

		isBossStone = false;
		isBusDead = false;

		ClearQteEffect();
		hitEffect.SetActive(false);

		CreateBossCameraStart();
	}

	public void Reset() {
		if(isChangeCamera == true) {
			isChangeCamera = false;
            startGame = false;
			GameConfig.gameInterface.SetBloodVisible(false, false);
			RecycleBossCamera();
			ClearStoneList();
		}
	}

	void OnEnable() {
		// The collider stays off until BossCameraStop starts a stone phase.
		bossCollider.SetActive(false);
		GameEventDispatcher.addListener("BossQTEResultEvent", OnBossResultEvent);
	}

	/// <summary>
	/// Every result restores normal camera and QTE speeds; only failure is handled here, since
	/// success is detected by ApplyQte polling the player's animation.
	/// </summary>
	void OnBossResultEvent(object sender, GameEvent evt) {
		ResetCameraAni();
		BossQTEResultEvent bossEvent = (BossQTEResultEvent)evt;
		if(!bossEvent.isSuccess) {
			cameraAni.gameObject.SetActive(false);
			cameraTargetAni.gameObject.SetActive(false);
			cameraFailedAni.gameObject.SetActive(true);
			cameraTargetFailedAni.gameObject.SetActive(true);

			SetState(STATE_FAILED);
			PlayCameraFaildAni();
		}
	}

	void OnDisable() {
		GameEventDispatcher.removeListener("BossQTEResultEvent", OnBossResultEvent);
	}

	/// <summary>
	/// A speed of 0 leaves totalTime and the state speed unchanged; length 2 s at speed 0.5 gives
	/// totalTime 4 s.
	/// </summary>
	private void PlayAnimation(string name, float speed=1) {
		aniState = bossAni[name];
		curAniSpeed = speed;
		if(speed != 0) {
			aniState.speed = speed;
			totalTime = bossAni[name].length / speed;
		}
		bossAni.Play(name);
	}

	/// <summary>
	/// Unlike PlayAnimation, this leaves totalTime alone, so keyframe times stay at normal speed
	/// while the clip runs slower.
	/// </summary>
	private void SetAnimationSpeed(string name,  float speed) {
		bossAni[name].speed = speed;
		aniState = bossAni[name];
		curAniSpeed = speed;
	}

	/// <summary>
	/// Damage is the role attack plus 0 to 9, plus any wing bonus, then ×1.5 truncated with the
	/// double-attack item: 100 + 5 gives 105, then 157.
	/// </summary>
	public void OnHurt() {
		if(curHp > 0) {
            int baseAttack = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
            baseAttack += Random.Range(0, 10);
            if(Player.self.wingControl.CheckWingType(WingType.WING_ATTACK)) {
                baseAttack += (int)Player.self.wingControl.GetWingValue();
            }
            if(ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK)) {
                baseAttack = (int)(baseAttack * 1.5f);
            }
            ChangeBossHp(baseAttack);
		} else {
			Player.self.modelControl.HitSound();
		}
	}

	public void OnSkillHurt() {
        ChangeBossHp(skillLostBlood);
	}

	public void OnMustSkillHurt() {
        ChangeBossHp(mustSkillLostBlood);
	}

    /// <summary>
    /// HP is clamped at 0; the bar shows curHp / maxHp, so 50 of 200 gives 0.25.
    /// </summary>
    private void ChangeBossHp(int attackValue) {
        if(curHp > 0) {
            curHp -= attackValue;
            if(curHp <= 0) {
                curHp = 0;
            }
            Player.self.modelControl.HitSound();
            if(curHp <= 0) {
                // 死亡
                if(curState != STATE_QTE) {
                    SetState(STATE_DEAD);
                }
            }
            GameConfig.gameInterface.SetBloodPercent(1f * curHp / maxHp, 0);
        }
    }

	public bool CheckState(int state) {
		return curState == state;
	}

	public void PauseAnimation() {
		if(aniState != null) {
			aniState.speed = 0;
		}
		PauseCameraAni();
	}

	/// <summary>
	/// Resumes to the stored speeds, so a slow-down applied before the pause survives it; the
	/// failed cameras always resume at 1.
	/// </summary>
	public void ResumeAnimation() {
		if(aniState != null) {
			aniState.speed = curAniSpeed;
		}
		ResumeCameraAni();
	}

	private void CreateBossCameraStart() {
		cameraAni.gameObject.SetActive(true);
		cameraTargetAni.gameObject.SetActive(true);
		cameraFailedAni.gameObject.SetActive(false);
		cameraTargetFailedAni.gameObject.SetActive(false);

		playerModel.position = transform.position;
		PlayCameraAni("fall");

		Player.self.isBossStop = true;
		smoothfollow.self.startCamera.gameObject.SetActive(false);

		SetState(STATE_ACTION);
	}

	/// <summary>
	/// Reset of skills, camera start, STATE_QTE entry, then new cursors; SetState needs
	/// curCameraAniName already set by PlayCameraAni.
	/// </summary>
	private void CreateBossCamera() {
		Player.self.skillManager.Reset();
		cameraAni.gameObject.SetActive(true);
		cameraTargetAni.gameObject.SetActive(true);
		cameraFailedAni.gameObject.SetActive(false);
		cameraTargetFailedAni.gameObject.SetActive(false);

		playerModel.position = transform.position;
		PlayCameraAni("normal");

		Player.self.isBossStop = true;
		smoothfollow.self.startCamera.gameObject.SetActive(false);

		SetState(STATE_QTE);

		qteCount++;
		curQteIndex = 0;
		curAttackIndex = 0;
		curEffectIndex = 0;
		curSoundIndex = 0;
	}

	/// <summary>
	/// Guarded by isBossStop, so later calls do nothing until a camera is created again.
	/// </summary>
	private void RecycleBossCamera() {
		if(Player.self.isBossStop == true) {
			Player.self.isBossStop = false;
			isSpeedSlowDown = false;
			cameraAni.gameObject.SetActive(false);
			cameraTargetAni.gameObject.SetActive(false);
			cameraFailedAni.gameObject.SetActive(false);
			cameraTargetFailedAni.gameObject.SetActive(false);
			smoothfollow.self.startCamera.gameObject.SetActive(true);
			playerModel.forward = Player.self.transform.forward;
			playerModel.localPosition = Vector3.zero;
			ClearQteEffect();
			hitEffect.SetActive(false);
			if(Player.self.modelControl.handEffect != null) {
				Player.self.modelControl.handEffect.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rewinds both camera clips together and records the name that the pause, slow and reset
	/// methods use, falling back to the default clip before the first call.
	/// </summary>
	private void PlayCameraAni(string name) {
		curCameraAniName = name;
		cameraAni[name].time = 0;
		cameraAni[name].speed = 1;
		cameraAni.Play(name);

		cameraTargetAni[name].time = 0;
		cameraTargetAni[name].speed = 1;
		cameraTargetAni.Play(name);

		curBossCameraSpeed = 1;
	}

	private void PlayCameraFaildAni() {
		string aniName = cameraFailedAni.clip.name;
		cameraFailedAni[aniName].time = 0;
		cameraFailedAni[aniName].speed = 1;
		cameraFailedAni.Play(aniName);

		string targetName = cameraTargetFailedAni.clip.name;
		cameraTargetFailedAni[targetName].time = 0;
		cameraTargetFailedAni[targetName].speed = 1;
		cameraTargetFailedAni.Play(targetName);
	}

	private void PauseCameraAni() {
		if(cameraAni.isPlaying) {
			string aniName = curCameraAniName ?? cameraAni.clip.name;
			cameraAni[aniName].speed = 0;
		}

		if(cameraTargetAni.isPlaying) {
			string targetName = curCameraAniName ?? cameraTargetAni.clip.name;
			cameraTargetAni[targetName].speed = 0;
		}

		string curAni;
		if(cameraFailedAni.isPlaying) {
			curAni = cameraFailedAni.clip.name;
			cameraFailedAni[curAni].speed = 0;
		}
		if(cameraTargetFailedAni.isPlaying) {
			curAni = cameraTargetFailedAni.clip.name;
			cameraTargetFailedAni[curAni].speed = 0;
		}
	}

	private void ResumeCameraAni() {
		string aniName = curCameraAniName ?? cameraAni.clip.name;
		cameraAni[aniName].speed = curBossCameraSpeed;

		string targetName = curCameraAniName ?? cameraTargetAni.clip.name;
		cameraTargetAni[targetName].speed = curBossCameraSpeed;

		string failedName = cameraFailedAni.clip.name;
		cameraFailedAni[failedName].speed = 1;

		string failedTargetName = cameraTargetFailedAni.clip.name;
		cameraTargetFailedAni[failedTargetName].speed = 1;
	}

	/// <summary>
	/// Slows the camera, the boss QTE clip and the player QTE clip together and stores the speed
	/// for ResumeCameraAni.
	/// </summary>
	public void SlowCameraAni(float speed) {
		curSlowSpeed = speed;
		string aniName = curCameraAniName ?? cameraAni.clip.name;
		cameraAni[aniName].speed = speed;

		string targetName = curCameraAniName ?? cameraTargetAni.clip.name;
		cameraTargetAni[targetName].speed = speed;
		curBossCameraSpeed = speed;
		isSpeedSlowDown = true;

		SetAnimationSpeed(qteName, speed);
		Player.self.modelControl.SetPlayQteSpeed(Player.self.modelControl.qteName, speed);
	}

	private void ResetCameraAni() {
		string aniName = curCameraAniName ?? cameraAni.clip.name;
		cameraAni[aniName].speed = 1;

		string targetName = curCameraAniName ?? cameraTargetAni.clip.name;
		cameraTargetAni[targetName].speed = 1;
		curBossCameraSpeed = 1;
		isSpeedSlowDown = false;

		SetAnimationSpeed(qteName, 1);
		Player.self.modelControl.SetPlayQteSpeed(Player.self.modelControl.qteName, 1);
	}

	/// <summary>
	/// Ends the current round the same way a success does, then hurts every stone that is still
	/// alive.
	/// </summary>
	public void Revive() {
		BossCameraStop();
		for(int i = 0; i < stoneList.Count; i++) {
			BossStone bossStone = stoneList[i].GetComponent<BossStone>();
			if(!bossStone.CheckDead()) {
				bossStone.OnHurt();
			}
		}
	}

	public void BossCameraStop() {
		RecycleBossCamera();
		isBossStone = true;
		// STATE_NONE has no handler, so nothing runs until curDelay expires and the drops begin.
		curState = STATE_NONE;
		curStoneCount = Random.Range(bossStoneCount.min, bossStoneCount.max);
		curDelay = delay;
		bossCollider.SetActive(true);
	}

	public bool CheckSpeedSlowDown() {
		return isSpeedSlowDown;
	}

	public float GetCurSlowSpeed() {
		return curSlowSpeed;
	}

	/// <summary>
	/// Only the effect at curEffectIndex stays active; the others are hidden.
	/// </summary>
	private void PlayQteEffect() {
		for(int i = 0; i < qteEffect.Length; i++) {
			qteEffect[i].SetActive(i == curEffectIndex);
			if(i == curEffectIndex) {
				GameConfig.PlayParticle(qteEffect[i]);
			}
		}
	}

	private void ClearQteEffect() {
		for(int i = 0; i < qteEffect.Length; i++) {
			if(qteEffect[i].activeSelf) {
				qteEffect[i].SetActive(false);
			}
		}
	}
}

[System.Serializable]
public class QTEConfig {
	public int qteId;
	public int solutionId;
}

[System.Serializable]
public class QTEGroup{
	public QTEConfig[] qteConfig;
}
