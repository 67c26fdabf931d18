/*
 * Plays the super skill in two variants, started by RotateIn or RotateInByMech; both are set up in
 * RotateIn1. Setup saves the camera settings, masks rendering down to the Player layer on black
 * and sets Player.self.superSkillStatus to 1, which keeps Update running. curTime counts down over
 * rotateInTime, then waits for the delay set when playTime runs out, then counts up over
 * rotateOutTime. At the end the camera is restored, status becomes 2 and a coroutine drives the
 * variant's collider forward; PlayOver then sets status back to 0. Reset aborts from any point.
 */
using UnityEngine;
using System.Collections;

public class SuperSkill : MonoBehaviour {
	/// <summary>
	/// m_stateSkill picks the variant. With c_stateNone, GetCameraPosition returns zero and the
	/// end-of-phase switches do nothing.
	/// </summary>
	private const int c_stateYJBS = 0;
	private const int c_stateMech = 1;
	private const int c_stateNone = -1;

	public static SuperSkill self;
	public Transform m_skillTransform;
	public Transform m_skillMechTransform;
	public GameObject m_objectMechSprite;

	public GameObject backGround;
	public GameObject yijibisha;
	public GameObject skillMech;
	//机甲能量兽 
	public GameObject skillMechEffect;
	public GameObject skillCollider;

	//机甲碰撞体
	public GameObject skillColliderMech;
	public GameObject cameraBG;
	public GameObject buffEffect;

	public float radius;
	public float height;

	public float radiusMech;
	public float heightMech;

	public bool isRotateStart;
	public float totalTime;
	public float rotateInTime;
	public float rotateOutTime;
	public float buffTime;
	public float wordTime;
	public float timeOffset;
	public SkillMove skillMove;

	public Vector3 petPosition;
	public Vector3 petRotation;
	private float curTime;
	private float playTime;
	private float delay;
	private float time;
	private int saveCullingMask;
	private CameraClearFlags saveClearFlags;
	private bool isRotateCamera;
	private Vector3 initCameraPosition;
	private Quaternion initCameraRotate;
	private float distance;
	private float fieldOfView;
	private bool isPlayTime;
	private bool showBuffEffect;

	//是否要显示一击必杀
	private bool showYijibisha=true;

	//是否要显示机甲
	private bool showMech = true;
	//技能状态
	private int m_stateSkill = c_stateNone;
	/// <summary>
	/// Seconds the RotateInByMech variant waits after its collider run before leaving mech mode.
	/// </summary>
	public float m_FDelayShoot = 2;
	/// <summary>
	/// Delay used after rotate-in by the RotateInByMech variant, in place of the animation-based
	/// delay.
	/// </summary>
	public float m_fdelayMeskill = 2;
	void Awake() {
		self = this;
	}

	void Update() {
		if (Player.self.superSkillStatus > 0) {
			// time runs from 0 to totalTime. buffEffect appears once at buffTime, and yijibisha
			// once at wordTime, but only in the RotateIn variant, which clears showYijibisha.
			if (time < totalTime) {
				time += Time.deltaTime;
				if (!showBuffEffect && time >= buffTime) {
					showBuffEffect = true;
					buffEffect.SetActive(true);
					GameConfig.PlayParticle(buffEffect);
                }

				if(!showYijibisha && time >= wordTime)
                {
					showYijibisha = true;
					yijibisha.SetActive(true);
					GameConfig.PlayParticle(yijibisha);
				}
				if (!showMech && time >= wordTime) {
					showMech = true;
				}

			}
			if (isRotateStart) {
				if (isPlayTime) {
					// playTime reaching zero is when the variant's end-of-rotate-in step sets
					// delay.
					if (playTime <= 0.0f) {
						isPlayTime = false;
                        switch (m_stateSkill)
                        {
							case c_stateYJBS://一击必杀
								RotateInEnd();
								break;
							case c_stateMech://机甲兽
								RoateInEndMech();
								break;
                        }
						
					} else {
                        playTime -= Time.deltaTime;
                    }
				}

				if (curTime > 0) {
					curTime -= Time.deltaTime;
					if (curTime <= 0.0f) {
						curTime = 0.0f;
                    }

					// During rotate-in GetPercent falls from 1 to 0, so the background appears
					// once half the swing is done.
					if (GetPercent() <= 0.5f && !backGround.activeSelf) {
						backGround.SetActive(true);
						GameConfig.PlayParticle(backGround);
					}
				} else if (delay > 0) {
					delay -= Time.deltaTime;
					if (delay <= 0.0f) {
						delay = 0.0f;
						RotateOut();
					}
				}
			} else {
				if (curTime < rotateOutTime) {
					curTime += Time.deltaTime;
					if (curTime >= rotateOutTime) {
						curTime = rotateOutTime;
                        switch (m_stateSkill)
                        {
							case c_stateYJBS:
								RotateOutEnd();
								// Started by name, so Reset can stop it with StopCoroutine by the
								// same name.
								StartCoroutine("SuperSkillAttackEnemy");
								break;
							case c_stateMech:
								RotateOutEndMech();
								StartCoroutine("SuperSkillAttackEnemy1");
								break;

						}
						
                    }

					// Rotate-out counts curTime up, so GetPercent rises from 0 to 1 and the
					// background hides at the halfway mark.
					if (GetPercent() >= 0.5f && backGround.activeSelf) {
						backGround.SetActive(false);
                    }
				}
			}
		}
	}
	IEnumerator SuperSkillAttackEnemy1()
	{
		skillColliderMech.SetActive (true);
		float tempDistance=0.0f;
		float time = 0.0f;
		while (tempDistance < distance) {
			// Constant-acceleration travel, clamped to distance; the local time shadows the field
			// of that name. With startSpeed 10, accelerate 20 and distance 20, the collider
			// arrives after 1 s.
			tempDistance = skillMove.startSpeed*time + skillMove.accelerate*Mathf.Pow (time, 2) / 2;
			time += Time.deltaTime;
			if(tempDistance>distance)
				tempDistance=distance;
			skillColliderMech.transform.localPosition = Vector3.forward * tempDistance;
			yield return 0;
		}
		skillColliderMech.SetActive (false);
		// Waits m_FDelayShoot seconds after the collider run before leaving mech mode and
		// finishing.
		yield return new WaitForSeconds(m_FDelayShoot);
		Player.self.OnOutMech ();
		PlayOver();
	}
	IEnumerator SuperSkillAttackEnemy() {
		float tempDistance = 0.0f;
		float time = 0.0f;
		while (tempDistance < distance) {
			tempDistance = skillMove.startSpeed*time + skillMove.accelerate*Mathf.Pow (time, 2) / 2;
			time += Time.deltaTime;

			if(tempDistance>distance)
				tempDistance=distance;

			skillCollider.transform.localPosition = Vector3.forward * tempDistance;
			yield return 0;

		}
		PlayOver();
	}

	/// <summary>
	/// Acts only while a skill runs. It restores the camera settings saved in RotateIn1, hides
	/// every effect and collider, and stops both coroutines.
	/// </summary>
	public void Reset() {
		if (Player.self.superSkillStatus > 0) {
			Player.self.superSkillStatus = 0;
			backGround.SetActive(false);
			cameraBG.SetActive(false);
			isRotateStart = false;
			isRotateCamera = false;
            delay = 0.0f;
            playTime = 0.0f;
			smoothfollow.self.startCamera.GetComponent<Camera>().cullingMask = saveCullingMask;
			smoothfollow.self.startCamera.GetComponent<Camera>().clearFlags = saveClearFlags;
			smoothfollow.self.startCamera.GetComponent<Camera>().fieldOfView = fieldOfView;
			yijibisha.SetActive(false);
			skillMech.SetActive(false);
			skillMechEffect.SetActive(false);

			skillCollider.SetActive(false);
			//机甲碰撞体
			skillColliderMech.SetActive(false);
			buffEffect.SetActive(false);
			this.StopCoroutine("SuperSkillAttackEnemy");
			this.StopCoroutine("SuperSkillAttackEnemy1");
			m_stateSkill = c_stateNone;
		}
	}
	public void RotateInByMech(float distance=-1.0f)
	{
		showMech = false;
		m_stateSkill = c_stateMech;
		skillMech.SetActive (true);
		m_objectMechSprite.SetActive (true);
		RotateIn1 (distance);
		Player.self.OnEnterMech ();

	}
	private void RotateIn1(float distance)
	{
		// -1, the default, means skillMove.distance is used.
		if(distance==-1.0f)
		{
			distance=skillMove.distance;
		}
		this.distance = distance;
		Player.self.skillManager.Reset();
		Player.self.modelControl.ResetPlayerHurt();
        // Saved here and restored by RotateOutEnd, RotateOutEndMech or Reset.
        saveCullingMask = smoothfollow.self.startCamera.GetComponent<Camera>().cullingMask;
        saveClearFlags = smoothfollow.self.startCamera.GetComponent<Camera>().clearFlags;
        // &= keeps only the Player layer bit, and only if it was already set in the mask.
        smoothfollow.self.startCamera.GetComponent<Camera>().cullingMask &= 1 << LayerMask.NameToLayer("Player");
        smoothfollow.self.startCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
        smoothfollow.self.startCamera.GetComponent<Camera>().backgroundColor = Color.black;
        fieldOfView = smoothfollow.self.startCamera.GetComponent<Camera>().fieldOfView;
		smoothfollow.self.startCamera.GetComponent<Camera>().fieldOfView = 90;
        Player.self.superSkillStatus = 1;
        Player.self.modelControl.PlayStand();
        isRotateStart = true;
        isRotateCamera = true;
		isPlayTime = true;
		time = 0.0f;
		showBuffEffect = false;
        curTime = rotateInTime;
        Player.self.modelControl.StopParticles();
		GameConfig.gameInterface.ShowUIGameRun(false);
		cameraBG.SetActive(true);
		smoothfollow.self.startCamera.transform.localPosition = Vector3.zero;
		smoothfollow.self.startCamera.transform.localRotation = Quaternion.Euler(Vector3.zero);
        // Camera rig pose restored at the end of rotate-out.
        initCameraPosition = smoothfollow.self.transform.position;
        initCameraRotate = smoothfollow.self.transform.rotation;
        if (ObjectPool.self.pet.activeSelf) {
            ObjectPool.self.pet.transform.localPosition = petPosition;
            ObjectPool.self.pet.transform.localRotation = Quaternion.Euler(petRotation);
        }

        SetPlayTime();
	}

	public void RotateIn(float distance=-1 ) {
		showYijibisha = false;
		m_stateSkill = c_stateYJBS;
		m_objectMechSprite.SetActive (false);
		RotateIn1 (distance);
    }

	private void SetPlayTime() {

		string animationStop = Player.self.modelControl.selectedName[Player.self.modelControl.GetWeaponId()];

		float stopTime = Player.self.modelControl.ani[animationStop].length;
		// Example: totalTime 5 and a 1.5 s animation give playTime 3.5, so in the RotateIn variant
		// that animation starts 3.5 s in and ends at totalTime.
		playTime = totalTime - stopTime;
    }

    public bool CheckUseSuperSkill() {
		// Boss and defend levels block the skill only while the player has not stopped running
		// there.
		bool isBossLevelAll = (RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel()) && !Player.self.stopRunInBossLevel;
		
        // True only when no skill is active and every listed camera, movement, item, wing and
        // level condition is clear.
        return Player.self.superSkillStatus == 0 && !Player.self.hasFlyEnemy && !Player.self.CheckWaveDefendMove() && 
            !Player.self.CheckGamePause() && !smoothfollow.self.isCameraFreeMove && !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) 
            && !Player.self.isWaveCameraMove && !Player.self.isFlyAir && !Player.self.isShowSkillCamera && !isBossLevelAll && !Player.self.skillManager.IsPlayingSkill() && !Player.self.isBossStop && !RoadManager.self.isPlayerProtect
			&& !Player.self.wingControl.CheckWingType(WingType.WING_RUSH);
    }
	private void RoateInEndMech()
	{
		delay = m_fdelayMeskill;

	}
    private void RotateInEnd() {
        string animationStop = Player.self.modelControl.selectedName[Player.self.modelControl.GetWeaponId()];
        string animationStand = Player.self.modelControl.standName[Player.self.modelControl.GetWeaponId()];

        Player.self.modelControl.ani.Play(animationStop);
		Player.self.modelControl.ani.PlayQueued(animationStand);

		if (Player.self.modelControl.wingAni != null) {

			if(Player.self.modelControl.CheckWingAnimation(animationStop)) {
				Player.self.modelControl.wingAni.Play(animationStop);
			}
			if(Player.self.modelControl.CheckWingAnimation(animationStand)) {
				Player.self.modelControl.wingAni.PlayQueued(animationStand);
			}
		}

		// Counted from the animation start once rotate-in is over: length 2, rotateOutTime 0.8 and
		// timeOffset 0.2 give delay 1, so rotate-out ends 0.2 s before the animation.
		delay = Player.self.modelControl.ani[animationStop].length - rotateOutTime - timeOffset;
    }

    public void RotateOut() {
        isRotateStart = false;
		yijibisha.SetActive(false);
		skillMechEffect.SetActive (false);
		buffEffect.SetActive(false);
    }
	private void RotateOutEndMech()
	{
		skillMechEffect.SetActive (true);
		GameConfig.PlayParticle(skillMechEffect);
		smoothfollow.self.startCamera.GetComponent<Camera>().cullingMask = saveCullingMask;
		smoothfollow.self.startCamera.GetComponent<Camera>().clearFlags = saveClearFlags;
		smoothfollow.self.startCamera.GetComponent<Camera>().fieldOfView = fieldOfView;
		cameraBG.SetActive(false);
		skillColliderMech.SetActive (true);
		skillColliderMech.transform.localPosition = Vector3.zero;
		isRotateCamera = false;
		smoothfollow.self.transform.position = initCameraPosition;
		smoothfollow.self.transform.rotation = initCameraRotate;
		// Status 2 holds while the collider coroutine runs; PlayOver sets it back to 0.
		Player.self.superSkillStatus = 2;
		if (ObjectPool.self.pet.activeSelf) {
			ObjectPool.self.pet.transform.localPosition = Vector3.zero;
			ObjectPool.self.pet.transform.localRotation = Quaternion.identity;
		}
	}

	private void RotateOutEnd() {
		smoothfollow.self.startCamera.GetComponent<Camera>().cullingMask = saveCullingMask;
		smoothfollow.self.startCamera.GetComponent<Camera>().clearFlags = saveClearFlags;
		smoothfollow.self.startCamera.GetComponent<Camera>().fieldOfView = fieldOfView;
		skillCollider.SetActive(true);
		cameraBG.SetActive(false);
		skillCollider.transform.localPosition = Vector3.zero;
		isRotateCamera = false;
		smoothfollow.self.transform.position = initCameraPosition;
		smoothfollow.self.transform.rotation = initCameraRotate;
		Player.self.superSkillStatus = 2;
        if (ObjectPool.self.pet.activeSelf) {
            ObjectPool.self.pet.transform.localPosition = Vector3.zero;
            ObjectPool.self.pet.transform.localRotation = Quaternion.identity;
        }
	}
	private void PlayOver()
	{
		skillMech.SetActive (false);
		skillMechEffect.SetActive (false);
		m_stateSkill = c_stateNone;
		Player.self.superSkillStatus = 0;
		GameConfig.gameInterface.ShowUIGameRun(true);
		// The run animation resumes except on defend levels.
		if(!RoadManager.self.levelManager.IsDefendLevelAll())
		{
			Player.self.modelControl.playRun();
		}
		
		skillCollider.SetActive(false);
		skillColliderMech.SetActive(false);
		GameConfig.gameInterface.ResetDatas();
		GameConfig.gameInterface.SetEffectionActive(false);
	}

    public bool CheckRotateCamera() {
        return isRotateCamera;
    }

    public float GetPercent() {
        // Fraction of the phase left during rotate-in (1 to 0), or elapsed during rotate-out (0 to
        // 1).
        return curTime / (isRotateStart ? rotateInTime : rotateOutTime);
    }

    /// <summary>
    /// Orbits the active variant's transform at its height and radius. Percent 1 places the camera
    /// behind it, 0.5 to its right and 0 in front.
    /// </summary>
    public Vector3 GetCameraPosition() {
		Vector3 pos=Vector3.zero;
		switch(m_stateSkill)
		{
		case c_stateMech:
			pos= pos = m_skillMechTransform.position + Vector3.up * heightMech +
				m_skillMechTransform.rotation * Quaternion.Euler(0, 180f * GetPercent(), 0) * Vector3.forward * radiusMech;
			break;
		case c_stateYJBS:
			pos = m_skillTransform.position + Vector3.up * height +
				m_skillTransform.rotation * Quaternion.Euler(0, 180f * GetPercent(), 0) * Vector3.forward * radius;
			break;
		}
		return pos;
    }
}

/// <summary>
/// Motion settings for the skill colliders: initial speed, acceleration and travel length.
/// </summary>
[System.Serializable]
public class SkillMove {
    public float startSpeed;
    public float accelerate;
    public float distance;
}
