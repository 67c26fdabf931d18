/*
 * Runs the player character of a lane-based runner, once per physics step from FixedUpdate. That
 * step lets a boss movie run alone, freezes animation while the UI pauses, and otherwise ticks the
 * level, skill, pet and tutorial helpers. It then moves the player either along a spline (NaviRun)
 * or through the CharacterController (NormalRun). A single pending gesture, stored by
 * SetGestureId, is consumed by the jump, attack, slide, turn and lane-shift handlers in the same
 * step and is cleared at the end of it. Lane shifts are animated by PlayerShift and add up in
 * naviShift. Death runs a coroutine that either revives the player or reports failure, while Init,
 * Restart and SetModel reset the shared state.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	private CharacterController controller;
	/// <summary>
	/// Set in Awake, so the last Player to wake is the one all other code reaches through
	/// Player.self.
	/// </summary>
	public static Player self;
	
	/// <summary>
	/// In sensor mode each input is clamped to ±0.2 and then scaled by this value, so with 400 one
	/// source gives at most 80 units per second sideways.
	/// </summary>
	public float m_shiftSpeed = 400;
	public float m_rotationSpeed = 10;
	public float m_moveSpeed = 15;
	/// <summary>
	/// GetMoveSpeed returns this value instead of any other speed while winCamera is active.
	/// </summary>
	public float m_winSpeed = 180;
	/// <summary>
	/// With the default values, NaviRun's jump height is 1000t - 250t². It peaks at 1000 when t = 2
	/// s and lands when t = 4 s.
	/// </summary>
	public float jumpSpeed = 1000;
	public float jumpGravity = -500;
	public float jumpAttackSpeed = 225;
	/// <summary>
	/// Forward speed multiplier. It grows by 0.001 per second and is clamped to 1..1.5, so from 1.0
	/// it takes 500 s of running to reach the cap. Init puts it back to 1.
	/// </summary>
	public float playTime = 1.0f;
	
	/// <summary>
	/// Velocity in local space. z is forward speed, y is vertical speed, and x is sideways speed in
	/// sensor mode only. NormalRun turns it into world space with TransformDirection.
	/// </summary>
	private Vector3 moveDirection = Vector3.forward;
	/// <summary>
	/// Holds at most one pending gesture. Handlers clear it when they consume it, and FixedUpdate
	/// clears it at the end of every running step so an unused gesture does not carry over.
	/// </summary>
	private Gesture m_gestureId = Gesture.none;
	public PlayerState m_playerState;
	public bool openAutoAttack = true;
	
	[HideInInspector]
	public bool openSensor = false;
	/// <summary>
	/// HandShift rewrites the sign on every shift (negative for left). AdjustPosition uses only its
	/// absolute value as the lane width.
	/// </summary>
	public float shiftDistance = 2.0f;
	/// <summary>
	/// Lane index from 0 to 2, with 1 the middle lane. HandShift keeps it inside that range, and
	/// Init and Revive set it back to 1.
	/// </summary>
	public int roadIndex = 1;
	public float totalShiftTime = 0.2f;
	[HideInInspector]
	public ChooseRoad m_chooseRoad;
	public Transform m_playerContainer;
	public Transform m_mechContainer;
	/// <summary>
	/// applyState lowers this by the frame time on every running step. While it is positive,
	/// NormalRun uses m_accelerationSpeed as the forward speed.
	/// </summary>
	public float accelerationLastTime;
	public float m_accelerationSpeed;
	/// <summary>
	/// Remaining slide time. -1 means no slide, and jump landing plays its animation only while the
	/// value is still -1, so a slide started mid-air suppresses that animation.
	/// </summary>
	public float downLastTime;
	public bool canHit;
	public bool canRun;
	public bool isFlyAir;
	public bool isFlyStop;
	/// <summary>
	/// Jump buffer. A jump gesture sets it to 0.1 s, and the jump fires on the first grounded step
	/// before it runs out.
	/// </summary>
	private float doingJumpTime;
	private float doingJumpAttackTime;
	public bool doingJump;
	public bool doingAttack;
	public float playerChangedTime = 10.0f;
	
	public float startAccelerate = 1.0f;
	public float enemyFlyDistance = 5.0f;
	public Transform m_headTransform;
	public Vector3 m_forwardDirection;
	public Transform m_curRoad;
	private int turnDirection;
	private bool canTurn;
	
	public bool quickAttack = true;
	
	[HideInInspector]
	public float curTimeScale = 1f;
	
	[HideInInspector]
	public IPlayerShiftListener listener = null;
	
	public float enemyVisibleDistance = 1000;
	public int enmeyLevel = 0;
	public float attackDistance = 250;
	
	
	public enum TurnType {
		none = 0,
		left = 1,
		right = 2,
		both = 3,
		turned = 4
	}
	/// <summary>
	/// applyTurn turns the player only while this is not none, and it resets the value to none
	/// after a turn.
	/// </summary>
	private TurnType turnType;
	private float turnDelayTime;
	private Transform turnTrans;
	private Vector3 motion;
	private Transform tr;
	private Transform curRoleTrans;
	public Transform bloodPoint;
	public Transform startRoad;
	private Vector3 reviveTrans;
	public ModelControl modelControl;
	private Quaternion m_targetRot;
	private Vector3 initLocation;
	private Quaternion initRotation;

	public PlayerAttribute attribute;
	public int curLevel;
	public AudioSource fireSound;
	public AudioSource waterSound;
	public AudioSource backgroundSound;

	public enum LeanWall {
		none = 0,
		left = 1,
		right = 2
	}
	public LeanWall leanWall;
	public Chase chase;
	public FollowMan followMan;

	public bool autoNavigation;
	public SplineController naviSpline;
	/// <summary>
	/// Limit on naviShift in sensor mode, set by EnterNavi.
	/// </summary>
	private float naviMaxShift;
	public GameObject shadow;
	[HideInInspector]
	public float naviShift;
	/// <summary>
	/// Parameter passed to the spline. NaviRun advances it by curSpeed * speedMultiple, and
	/// NaviReset sets it back to 0.
	/// </summary>
	private float naviTime;
	public float naviAcceleration;
	public Vector3 naviPos;
	private Vector3 naviPrePos;
	private Vector3 naviNextPos;
	public bool naviCanJump;
	private float naviJumpHeight = 0;
	public Vector3 naviLookPoint;
	public float normalLookHeight;
	public Vector3 deathForce;
	private float jumpTime = 0;
	private float attackTime = 0;
	/// <summary>
	/// Length of the current weapon's attack clip. The attack ends once attackTime reaches this
	/// value.
	/// </summary>
	private float attackTotalTime;
	private bool isComboAttack;
	private bool isComboFlag;
	[HideInInspector]
	public bool isPlayAttack1 = false;
	private float curComboTime = 0;
	private bool isPlayCombo;
	public bool isFogMode;
	
	public GameObject itemModels;
	
	public GameObject pickEffect;
	public GameObject accelerateEffect;
	public GameObject flyEffect;
	public GameObject changeEffect;
	public GameObject forzenEffect;
	public GameObject bigStartEffect;
	public GameObject supermanEffect;
	public GameObject winEffect;
	/// <summary>
	/// Filled on the first call to StartStarEffect and reused after that.
	/// </summary>
	private ParticleSystem[] pickParticles;

	
	[HideInInspector]
	public float curShiftDistance;
	private PlayerShift playerShift;
	private bool isShowFail = false;
	private float curPlayerChangedTime = 0;
	private SkillLocked[] skillLocked;
	/// <summary>
	/// Distance from the player to each SkillLocked child, measured in Init. NaviRun places each
	/// one this far ahead along the path.
	/// </summary>
	private float[] skillDistance;
	[HideInInspector]
	public float skill_y;
	
	private FarAttack farAttack;
	[HideInInspector]
	public HitPointEffect hitPoint;
	public ChangeControl changeControl;
	/// <summary>
	/// Eases from 0 toward 1 during the start animation and scales the run speed there. Init sets
	/// it back to 0.
	/// </summary>
	private float runAccelerate = 0;

	private PlayerAttackTrigger playerAttack;
	[HideInInspector]
	public bool hasKilledEnemy = false;
	[HideInInspector]
	public float curSpeed = 0;
	[HideInInspector]
	public bool isEnemyRoadTouchMode;
	[HideInInspector]
	public int touchChangedMode;
	
	[HideInInspector]
	public bool hasFlyEnemy;
	[HideInInspector]
	public bool hasFlyEnemyStart;
	
	public bool stopRunInBossLevel;
	public int superSkillStatus;
	
	public TutorialManager tutorialManager;
	public SkillManager skillManager;
	public bool isRestart;
	public StoryManager storyManager;
	public GameObject bossTarget;
	public GameObject playerCollider;
	
	public float quickSpeed;
	/// <summary>
	/// Countdown of the period in which roads are safe. Revive sets it to 2, and when it crosses
	/// zero FixedUpdate calls ShowAllRoadsSafe once more.
	/// </summary>
	private float safeTime;
	public float preStartTime;
	
	public int CharacterIndex = 0;
	
	public GameObject bossStone;
	
	public float speedMultiple;
	private bool isJumpGround = false;
	
	[HideInInspector]
	public bool isRoadLocked;
	
	public PlayerAccelerate playerAccelerate;
	private bool isGameSuccess;
	
	//选择加速道具创建
	public AirCross airCross;
	
	[HideInInspector]
	public float playerSpeed;
	[HideInInspector]
	public Vector3 initHeadPos;
	
	public GuideSign guideSign;
	
	public bool ShowFruit;
	public int fruitCoinCount;
	public string[] fruitName;
	public SideIntValue fruitRange;
	
	[HideInInspector]
	public bool isShowWinCamera;
	public GameObject winCamera;
	
	private bool isLevelFinished;
	
	public SkillPetChange skillPetChange;
	[HideInInspector]
	public bool isShowSkillCamera;
	[HideInInspector]
	public GameObject skillCameraObj;
	private SkillCamera skillCamera;
	
	public float standEnemyActiveDis;
	
	public PetCoinManager petCoinManager;
	
	[HideInInspector]
	public SchoolBus schoolBus;
	
	[HideInInspector]
	public SpringBoss springBoss;
	
	[HideInInspector]
	public SpringBossMovie movie;
	

	public Transform petPoint;
	[HideInInspector]
	public PetControl petControl;
	private float bgSoundVolume;

	public Vector3 initPostion;
	public Vector3 initProtectedPosition;
	[HideInInspector]
	public Vector3 initDefendPosition;
	
	[HideInInspector]
	public bool isBossStop;
	
	[HideInInspector]
	public bool isWaveCameraMove;
	
	public WaveDefend waveDefend;
	public ObstructTutorial obstructTutorial;
	public Vector3 forestHeadPos;
	public Vector3 enemyHeadPos;
	
	/// <summary>
	/// When this reaches zero, FixedUpdate calls StartCountdown on the level manager once.
	/// </summary>
	private float countdown;
	public PetFailed petFailed;

	[HideInInspector]
	public GameObject scollEffect;
	public WingControl wingControl;
	[HideInInspector]
	public bool needShowHightestEffect = false;

	private MechModelControl m_mechControl;
	/// <summary>
	/// Weapon held before entering the mech. OnOutMech restores it, so OnEnterMech must have run
	/// first.
	/// </summary>
	private int m_tmpWeaponID;

	/// <summary>
	/// Stores the starting pose as both the restart point and the revive point, builds the helper
	/// objects, and registers three event handlers that OnDestroy removes again.
	/// </summary>
	void Awake () {
		needShowHightestEffect = false;

		DynamicData.RunTime = 0;

		self = this;
		controller = GetComponent<CharacterController>();
		playerAttack = this.GetComponentInChildren<PlayerAttackTrigger>();
		storyManager = GetComponent<StoryManager>();
		tr = transform;

		attribute = new PlayerAttribute();
		initLocation = tr.position;
		initRotation = tr.rotation;
		reviveTrans = initLocation;
		m_targetRot = tr.rotation;
		
		playerShift = new PlayerShift(totalShiftTime);
		skillManager = new SkillManager();
		playerAccelerate = new PlayerAccelerate();
		airCross = new AirCross();
		guideSign = new GuideSign();
		petFailed = new PetFailed();
		petCoinManager = new PetCoinManager();

		// Saved so that Init can put the music volume back after it has been changed.
		bgSoundVolume = backgroundSound.volume;

		// Each of these names and handlers must stay paired with the matching removeListener call
		// in OnDestroy.
		GameEventDispatcher.addListener("PetEquipeStatusChangeEvent", OnPetChangeEvent);
		GameEventDispatcher.addListener("PetUpgradeEvent", OnPetUpgradeEvent);
		GameEventDispatcher.addListener("WhiteShineMax", OnWhiteScreenEvent);
	}

	void OnDestroy() {
		GameEventDispatcher.removeListener("PetEquipeStatusChangeEvent", OnPetChangeEvent);
		GameEventDispatcher.removeListener("PetUpgradeEvent", OnPetUpgradeEvent);
		GameEventDispatcher.removeListener("WhiteShineMax", OnWhiteScreenEvent);
		DestroyScollEffect();
	}

	/// <summary>
	/// Creates the effect only when none exists. Later calls keep the first instance until
	/// DestroyScollEffect clears it.
	/// </summary>
	public void CreateScollEffect(GameObject prefab) {
		if (scollEffect == null)
		{
			scollEffect = Instantiate(prefab) as GameObject;
			scollEffect.SetActive(true);
		}
	}

	public void DestroyScollEffect() {
		if (scollEffect != null)
		{
			GameObject.Destroy(scollEffect);
			scollEffect = null;
		}
	}

	/// <summary>
	/// A negative equip id means no pet is equipped. In that case the pet is rebuilt as index 0 if
	/// index above 0 was held, then marked -1 and hidden. Other ids are offset by 31, so an equip
	/// id of 33 gives pet index 2.
	/// </summary>
	public void OnPetChangeEvent(object sender, GameEvent evt) {
		PetEquipeStatusChangeEvent e = (PetEquipeStatusChangeEvent)evt;
		int petId = e.curEquipId;
		if (petId < 0) {
			if (ObjectPool.self.petId > 0) {
				CreatePet(0, false);
			}
			ObjectPool.self.petId = -1;
			ObjectPool.self.pet.SetActive(false);
		} else {
			petId -= 31;
			CreatePet(petId, false);
		}
	}

	/// <summary>
	/// Rebuilds the pet only when the upgraded pet is the one in use and the upgrade evolved it.
	/// </summary>
	private void OnPetUpgradeEvent(object sender, GameEvent evt) {
		PetUpgradeEvent e = (PetUpgradeEvent)evt;
		if (ObjectPool.self.petId == e.petId - 31 && e.isEvolve) {
			CreatePet(e.petId - 31, false);
		}
	}

	/// <summary>
	/// Acts only while a boss movie is running. It restores the saved weapon if the highest effect
	/// was on, removes the movie, and hands control back to the start camera and start action.
	/// </summary>
	private void OnWhiteScreenEvent(object sender, GameEvent evt) {
		if (movie != null) {
			if (needShowHightestEffect) {
				modelControl.HideWeaponEnchantEffect();
				modelControl.SetWeaponId(GameDataManager.getVali(G_DataType.userCurWeaponId),false);
				needShowHightestEffect = false;
			}
			movie.Reset();
			Destroy(movie.gameObject);
			StartManager.self.startCamera.gameObject.SetActive(true);
			movie = null;
			StartManager.self.StartAction();
			ObjectPool.self.SaveBossMovie();
		}
	}

	public void OnEnterMech() {
		if (m_mechControl == null) {
			// The mech model is built on the first entry and reused after that.
			m_mechControl = MechModelControl.initModel(m_mechContainer);
		}
		m_mechContainer.gameObject.SetActive(true);

		m_mechControl.initModelPlayer(m_playerContainer.gameObject);

		petControl.gameObject.SetActive(false);
		m_mechControl.PlaySkill();

		m_tmpWeaponID = modelControl.GetWeaponId();
		// The player's weapon is remembered and set to 0 while inside the mech.
		modelControl.SetWeaponId(0, false);
	}

	/// <summary>
	/// Puts the player container back under this transform with an identity local transform. It
	/// shows the pet only if one is equipped and restores the weapon saved by OnEnterMech.
	/// </summary>
	public void OnOutMech() {
		m_playerContainer.transform.parent = transform;
		m_playerContainer.transform.localScale = Vector3.one;
		m_playerContainer.transform.localRotation = Quaternion.identity;
		m_playerContainer.transform.localPosition = Vector3.zero;

		petControl.gameObject.SetActive(ObjectPool.self.petId >= 0);
		m_mechContainer.gameObject.SetActive(false);
		modelControl.SetWeaponId(m_tmpWeaponID, false);
	}

	/// <summary>
	/// Changes nothing unless the model is a prefab. When it is, the old pet is replaced, the
	/// effect is parented under the new pet, and the pet's skill prefab is registered by petId.
	/// </summary>
	public void CreatePet (int petId, bool nextLevel) {
		if (petControl.CheckRunTutorial()) {
			petFailed.isTutorialFailed = true;
		}

		PetShownModel pModel = PetModelManager.SharedPetModelManager ().getPetGameShownModel (petId,nextLevel);
		if (pModel.isPrefab)
		{
			ObjectPool.self.petId = petId;

			ObjectPool.self.pet.SetActive(false);
			
			Vector3 pos = Vector3.zero;
			Quaternion rot = Quaternion.identity;
			ObjectPool.self.petEffect.transform.parent = petPoint;
			ObjectPool.self.petEffect.transform.localPosition = Vector3.zero;
			ObjectPool.self.petEffect.transform.localRotation = Quaternion.identity;
			// The pet effect is shown at 0.38 scale under petPoint while the swap runs.
			ObjectPool.self.petEffect.transform.localScale = Vector3.one * 0.38f;
			ObjectPool.self.petEffect.SetActive(true);
			// While the pet tutorial runs, the old pet is only deactivated, and the new one starts
			// at zero local position and rotation instead of taking the old pose.
			if (ObjectPool.self.pet != null && !self.petControl.CheckRunTutorial())
			{
				pos = ObjectPool.self.pet.transform.localPosition;
				rot = ObjectPool.self.pet.transform.localRotation;
				Destroy(ObjectPool.self.pet);
				ObjectPool.self.pet = null;
			}
			
			ObjectPool.self.pet = pModel.gamePrefab;
			ObjectPool.self.pet.transform.parent = petPoint;
			ObjectPool.self.pet.transform.localPosition = pos;
			ObjectPool.self.pet.transform.localRotation = rot;
			ObjectPool.self.pet.transform.localScale = Vector3.one;
			ObjectPool.self.pet.SetActive(true);
			
			petControl = ObjectPool.self.pet.GetComponent<PetControl>();
			ObjectPool.self.petEffect.transform.parent = petControl.petTrans;
			petControl.Initalization();
			
			string skillName = ObjectPool.self.petSkillName[petId];
			ObjectPool.self.AddNewPrefab(skillName);
		}
	}

	/// <summary>
	/// Moves initLocation, reviveTrans and preLocation together. Otherwise calcMotion would count
	/// the jump to the new position as distance run.
	/// </summary>
	public void SetPlayerPosition(bool isProtectedLevel) {
		tr.position = isProtectedLevel ? initProtectedPosition:initPostion;
		
		initLocation = tr.position;
		reviveTrans = initLocation;
		preLocation = initLocation;
		
		if (schoolBus != null)
		{
			schoolBus.transform.position = initPostion;
		}
	}

	public void SetHeadPosition(bool isTouchMode) {
		Vector3 localPosition = isTouchMode ? enemyHeadPos:forestHeadPos;
		m_headTransform.localPosition = localPosition;
		initHeadPos = localPosition;
	}

	/// <summary>
	/// The win camera overrides every other speed. The QTE slow-down applies only on protected or
	/// boss levels. With 15 and a slow factor of 0.5 on a boss level, the result is 7.5.
	/// </summary>
	public float GetMoveSpeed() {
		float speed = m_moveSpeed;
		if (schoolBus != null && schoolBus.GetBossQTE() != null &&
		    schoolBus.GetBossQTE().CheckSpeedSlowDown()) {
			speed *= schoolBus.GetBossQTE().GetCurSlowSpeed();
		}
		if (winCamera.activeSelf)
		{
			return m_winSpeed;
		}else{
			return RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel() ? speed : m_moveSpeed;
		}
	}

	public float GetStandEnemyActiveDis() {
		// On any defend level, stand enemies become active 500 units farther away.
		return RoadManager.self.levelManager.IsDefendLevelAll() ? standEnemyActiveDis + 500: standEnemyActiveDis;
	}

	void FixedUpdate () {
		if (modelControl == null) {
			return;
		}

		modelControl.ShowWing(needShowHightestEffect);

		if (GameConfig.gameInterface.IsOpenMusic() && !backgroundSound.isPlaying && !isRestart)
		{
			backgroundSound.Play();
		}
		
		// While a boss movie exists, the movie is the only thing updated in this step.
		if (movie != null)
		{
			movie.Logic();
		}
		else 
		{
			if (schoolBus != null)
			{
				schoolBus.Logic();
			}
			if (springBoss != null)
			{
				springBoss.Logic();
			}
			
			// UI pause or a won game freezes animation and skips all movement in this step.
			if (CheckGameUIPause() || isGameSuccess)
			{
				modelControl.PauseAnimation();
			}
			else
			{
				modelControl.ResumeAnimation();
				
				if (waveDefend != null) {
					waveDefend.Logic();
				}
				
				if (followMan != null) {
					followMan.Logic();
				}
				bool isGamePause = CheckGamePause();
				if (!isGamePause)
				{
					skillManager.Logic();
					modelControl.HurtLogic();
					petFailed.Logic();
				}
				// During the start animation, the step stops here while the selection clip is
				// playing. Character 4 checks entry 1 of that list, and other characters check the
				// entry for the current weapon.
				if (StartManager.self.startAnimation) {
					if(CharacterIndex==4 && modelControl.ani.IsPlaying(modelControl.selectedName[1]))
					{
						return;
					}

					if (modelControl.ani.IsPlaying(modelControl.selectedName[modelControl.GetWeaponId()]) || StartManager.self.isRunStop){
						return;
					}
				}
				if (StartManager.self.isMainMenu) {
					return;
				}
				
				// isStopped is set to true while any particle is still playing. The effect is
				// hidden only once none are playing.
				if (pickEffect.activeSelf)
				{
					bool isStopped = false;
					for (int i = 0; i < pickParticles.Length; i++ )
					{
						if (pickParticles[i] != null && pickParticles[i].isPlaying)
							isStopped = true;
					}
					
					if (!isStopped)
						pickEffect.SetActive(false);
				}
				
				if (safeTime > 0)
				{
					safeTime -= Time.deltaTime;
					if (safeTime <= 0)
					{
						RoadManager.self.ShowAllRoadsSafe();
					}
				}
				
				// While paused or during a super skill, the camera still follows, but speed is
				// zero and gestures are dropped. With no clip playing in a super skill, the run
				// animation is restarted.
				if (isGamePause || superSkillStatus > 0)
				{
					if (smoothfollow.self != null)
						smoothfollow.self.UpdateFollow();
					
					curSpeed = 0;
					m_gestureId = Gesture.none;
					if (!modelControl.ani.isPlaying && superSkillStatus > 0)
					{
						modelControl.playRun();
					}
				}
				else 
				{
					if (countdown > 0)
					{
						countdown -= Time.deltaTime;
						if (countdown <= 0)
						{
							RoadManager.self.levelManager.StartCountdown();
						}
					}
					// Run time is counted only while the player is not in protect mode.
					if (!RoadManager.self.isPlayerProtect)
					{
						DynamicData.RunTime += Time.deltaTime;
					}
					
					RoadManager.self.levelManager.Logic ();
					playerAccelerate.Logic();
					guideSign.Logic();
					petCoinManager.Logic();
					applyState ();
					
					if (chase != null)
						chase.Logic();
					
					// Chooses the movement path: spline in navi mode, normal running, or the
					// tunnel mode where only sideways shifting and air-cross logic run.
					if (autoNavigation) {
						NaviRun ();
						calcMotion();
					}else {
						if (!isFlyStop)
						{
							NormalRun ();
						}
						else		//隧道可左右飞行
						{
							HandShift ();
							HandShiftLogic ();
							naviShift += curShiftDistance;
							airCross.Logic();
							calcMotion();
						}
					}
					
					// The random idle run action only runs when no start animation, flight, win or
					// skill camera, skill or boss stop is active. Otherwise any action in progress
					// is cancelled.
					if (!StartManager.self.startAnimation && !isFlyAir && !isShowWinCamera && !skillManager.playSkill
					    	&& !isShowSkillCamera && !isBossStop) {
						playerShift.RandomRunLogic();
					}else{
						if (playerShift.showRandomAction)
						{
							playerShift.showRandomAction = false;
						}
					}
					
					m_gestureId = Gesture.none;
					
					if (smoothfollow.self != null)
						smoothfollow.self.UpdateFollow();
				}
			}
		}
	}
	
	/// <summary>
	/// The player counts as paused when the player is paused or dead, the game interface is paused,
	/// or time is frozen.
	/// </summary>
	public bool CheckGamePause()
	{
		return m_playerState == PlayerState.pause || GameConfig.gameInterface.GetGamePauseState() ||
			m_playerState == PlayerState.dead || Time.timeScale == 0;
	}
	
	/// <summary>
	/// Like CheckGamePause, but the fail dialog takes the place of the dead state.
	/// </summary>
	public bool CheckGamePauseWithoutPlayerDead()
	{
		return m_playerState == PlayerState.pause || GameConfig.gameInterface.GetGamePauseState() ||
			isShowFail || Time.timeScale == 0;
	}
	
	/// <summary>
	/// A UI pause that is not caused by the fail dialog.
	/// </summary>
	public bool CheckGameUIPause()
	{
		return GameConfig.gameInterface.GetGamePauseState() && !isShowFail;
	}
	
	public void SetGameSuccess()
	{
		// Guarded so the boss is settled and the success panel is shown only once per run. Init
		// clears the guard.
		if (!isGameSuccess)
		{
			isGameSuccess = true;
			
			if (springBoss != null)
			{
				springBoss.Account();
			}
			
			GameConfig.gameInterface.ShowGameSuccessPanel();
		}
	}
	
	public float SafeTime
	{
		get { return safeTime; }
		set { safeTime = value; }
	}
	
	/// <summary>
	/// Restarts every pick-up particle system from the beginning, clearing any that are still
	/// playing so that repeated pick-ups are each visible.
	/// </summary>
	public void StartStarEffect()
	{
		if (!pickEffect.activeSelf)
			pickEffect.SetActive(true);
		
		if (pickParticles == null)
		{
			pickParticles = pickEffect.GetComponentsInChildren<ParticleSystem>();
		}
		
		for (int i = 0; i < pickParticles.Length; i++)
		{
			if (pickParticles[i] != null)
			{
				if (pickParticles[i].isPlaying)
				{
					pickParticles[i].Stop();
					pickParticles[i].Clear();
				}
				pickParticles[i].Play();
			}
		}
	}
	
	public void StartBigStarEffect()
	{
		bigStartEffect.SetActive(true);
		GameConfig.PlayParticle(bigStartEffect);
	}
	/// <summary>
	/// Moves the player along naviSpline. The path point is set first, then the player is tilted to
	/// the ground normal, then the sideways offset is added, then the jump height, and finally
	/// SkillLocked objects are placed ahead.
	/// </summary>
	private void NaviRun()
	{
		if (!smoothfollow.self.isPauseCamera)
		{
			// With a 0.02 s step, playTime 1 and naviAcceleration 0.8, curSpeed is 0.016, so
			// naviTime advances 0.016 per step when speedMultiple is 1.
			curSpeed = Time.deltaTime * playTime * naviAcceleration;
			
			playTime += Time.deltaTime * 0.001f;
			playTime = Mathf.Clamp(playTime, 1.0f, 1.5f);
		}
		else 
		{
			curSpeed = 0;
		}
		
		naviTime += curSpeed * speedMultiple;
		naviPos = naviSpline.getPointAtTime(naviTime);
		
		// Keeps the previous forward direction when the spline point has not moved, so
		// LookRotation never gets a zero vector.
		if (naviPos != naviPrePos) {
			m_forwardDirection = naviPos - naviPrePos;
		}
		
		tr.position = naviPos;
		
		RaycastHit raycastHit;
		// Casts a ray from 10 units above the player straight down for 50 units. A non-trigger hit
		// sets the target rotation so that up follows the ground normal.
		Ray ray = new Ray(tr.position + tr.up * 10.0f, -tr.up);
		if (Physics.Raycast(ray, out raycastHit, 50)) {
			if (!raycastHit.collider.isTrigger) {
				m_targetRot = Quaternion.LookRotation(m_forwardDirection, raycastHit.normal);
			}
		}
		tr.rotation = Quaternion.Lerp(tr.rotation, m_targetRot, m_rotationSpeed * Time.deltaTime);
		
		if (openSensor) {
			// Tilt and the horizontal axis are each clamped to ±0.2. With 400 and a 0.02 s step,
			// each source adds up to 1.6 to the offset per step.
			naviShift += Mathf.Clamp(Input.acceleration.x, -0.2f, 0.2f) * m_shiftSpeed * Time.deltaTime;
			naviShift += Mathf.Clamp(Input.GetAxis("Horizontal"), -0.2f, 0.2f) * m_shiftSpeed * Time.deltaTime;
			
			naviShift = Mathf.Clamp(naviShift, -naviMaxShift, naviMaxShift);
			
			tr.position += tr.right * naviShift;
		} else {
			HandShift ();
			HandShiftLogic ();
			naviShift += curShiftDistance;
			// The offset is applied to a position that was just reset to the spline point, so only
			// the total offset counts.
			tr.position += tr.right * naviShift;
		}
		
		// Jump, attack and slide input are ignored while flying or stopped by a boss.
		if (!self.isFlyAir && !isBossStop)
		{
			ApplyNaviJump();
			applyAttack ();
			applyDown ();
		}
		tr.position += tr.up * naviJumpHeight;

		applyAnimation ();
		
		// Height-locked objects stay level with the path, while the others also rise with the
		// jump.
		if (skillLocked != null) {
			for (int i = 0; i < skillLocked.Length; i++) {
				if(skillLocked[i].heightLocked)
				{
					skillLocked[i].transform.position = naviPos + skillDistance[i] * m_forwardDirection.normalized; 
				}
				else
				{
					skillLocked[i].transform.position = naviPos + tr.up * naviJumpHeight  + skillDistance[i] * m_forwardDirection.normalized; 
				}
			}
		}
		
		naviPrePos = naviPos;
		naviLookPoint = naviPos;
	}
	
	/// <summary>
	/// Starts a lane change only when no shift animation is running. A left or right gesture is
	/// consumed even when the move is blocked by the lane range or a lock.
	/// </summary>
	private void HandShift()
	{
		if (!ShowShiftAnimation())
		{
			int preRoadIndex;
			if (m_gestureId == Gesture.left) {
				m_gestureId = Gesture.none;
				
				if (roadIndex > 0 && !CheckRoadLocked(1))
				{
					// The post-decrement passes the old lane. From lane 1, preRoadIndex is 1 and
					// roadIndex becomes 0.
					preRoadIndex = roadIndex--;
					SetHandShift(preRoadIndex, true);
					if (ObjectPool.self.pet.activeSelf)
					{
						petControl.PlayLeft();
					}
				}
			} else if (m_gestureId == Gesture.right) {
				m_gestureId = Gesture.none;
				
				if (roadIndex < 2 && !CheckRoadLocked(2))
				{
					preRoadIndex = roadIndex++;
					SetHandShift(preRoadIndex, false);
					if (ObjectPool.self.pet.activeSelf)
					{
						petControl.PlayRight();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// In protect mode, a shift is allowed only when the tutorial's current type matches the value
	/// passed in. Left passes 1 and right passes 2, while jump and slide use 4 and 8 elsewhere. In
	/// other modes, isRoadLocked decides.
	/// </summary>
	private bool CheckRoadLocked(byte type)
	{
		if (RoadManager.self.isPlayerProtect)
		{
			return !obstructTutorial.IsCurrentType(type);
		}
		
		return isRoadLocked;
	}
	
	public bool ShowShiftAnimation()
	{
		return playerShift.showAnimation;
	}
	
	/// <summary>
	/// Sets the sign of shiftDistance for the direction. The shift takes the model's shift
	/// animation length when the model has a jump shift, and totalShiftTime otherwise.
	/// </summary>
	public void SetHandShift(int preRoadIndex, bool isLeft)
	{
		shiftDistance = Mathf.Abs(shiftDistance) * (isLeft ? -1 : 1);
		
		if (modelControl.HasJumpShift())
		{
			// The second argument is true only when the player is not jumping, attacking, sliding
			// or flying.
			float duration = modelControl.PlayShift(isLeft, !CheckShiftFinished());
			
			playerShift.StartShift(shiftDistance, duration, preRoadIndex, 0);
		}
		else playerShift.StartShift(shiftDistance, totalShiftTime, preRoadIndex, 0);
		
		playerShift.Reset();
		obstructTutorial.Reset();
	}
	
	public void SetReverseShift()
	{
		playerShift.SetReverseShift();
	}
	
	/// <summary>
	/// While a shift animates, each step's sideways movement goes into curShiftDistance. Once the
	/// shift ends, the listener is called once and the player is snapped into the exact lane once.
	/// </summary>
	private void HandShiftLogic()
	{
		if (playerShift.showAnimation) {
			playerShift.Update();
			
			curShiftDistance = playerShift.deltaDistance;
			
			if (!modelControl.ani.isPlaying && !isFlyAir && !isBossStop) {
				modelControl.playRun();
			}
		}
		else
		{
			if (listener != null)
			{
				listener.callback();
				listener = null;
			}
			
			if (curShiftDistance != 0)
			{
				AdjustPosition();
				curShiftDistance = 0;
			}
		}
	}
	
	/// <summary>
	/// Stops any shift at once without calling the listener or snapping to the lane.
	/// </summary>
	public void ResetHandShift()
	{
		playerShift.showAnimation = false;
		listener = null;

		curShiftDistance = 0;
	}
	
	public void SetPlayerShiftListener(IPlayerShiftListener listener)
	{
		this.listener = listener;
	}
	
	/// <summary>
	/// Returns true while the player is jumping, attacking, sliding or flying.
	/// </summary>
	public bool CheckShiftFinished()
	{
		if (doingJump || doingAttack || downLastTime > 0 || isFlyAir)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Leaving navi mode takes the current facing as forward. Entering it stores the spline and
	/// shift limit and restarts progress along the path.
	/// </summary>
	public void EnterNavi(bool _autoNavi, SplineController _spline, float _maxShift) {
		autoNavigation = _autoNavi;
		if (!_autoNavi) {
			m_forwardDirection = tr.forward;
		} else {
			naviSpline = _spline;
			naviMaxShift = _maxShift;
			
			NaviReset ();
		}
	}
	
	public void EnterNaviFromAnotherNavi(SplineController anotherSpline)
	{
		// Switches path without NaviReset, so naviTime and the jump state carry over to the new
		// spline.
		anotherSpline.Setup(false);
		naviSpline = anotherSpline;
	}
	
	/// <summary>
	/// Starts the spline from time 0 at acceleration 0.8. It keeps the jump height while a jump is
	/// in progress so the player does not drop in mid-air.
	/// </summary>
	private void NaviReset() {
		naviCanJump = true;
		naviTime = 0.0f;
		naviAcceleration = 0.8f;
		
		if (naviSpline != null)
		{
			naviPrePos = naviSpline.getPointAtTime(naviTime);
		}
		
		if (!doingJump)
			naviJumpHeight = 0;
	}

	/// <summary>
	/// A navi jump follows a fixed curve of time instead of physics. The jump ends when the height
	/// falls to 0 or jumping is turned off, and the landing animation plays only if no slide has
	/// started.
	/// </summary>
	private void ApplyNaviJump () {
		if (m_gestureId == Gesture.up && !doingJump && naviCanJump && !playerAccelerate.CheckEffect() && !isFlyAir && !isBossStop) {
			if (ObjectPool.self.pet.activeSelf)
			{
				petControl.PlayJump();
			}
			doingJump = true;
			doingAttack = false;
			if (!skillManager.playSkill) {
				modelControl.StopParticles();
			}
			jumpTime = 0;
			downLastTime = -1;
			modelControl.StopPlay();
			modelControl.JumpSound();
		}
		if (doingJump) {
			jumpTime += Time.deltaTime;
			// Height is jumpSpeed * t + 0.5 * jumpGravity * t². With 1000 and -500, at t = 1 s
			// this gives 750.
			naviJumpHeight = jumpSpeed * jumpTime + 0.5f * jumpGravity * Mathf.Pow(jumpTime, 2);
		}

		if (naviJumpHeight <= 0 || !naviCanJump) {
			naviJumpHeight = 0;
			if (doingJump && downLastTime == -1) {
				isJumpGround = true;
				modelControl.PlayJumpGround();
			}
			doingJump = false;
		}
	}

	/// <summary>
	/// Adds the frame time and returns true only during the first 0.2 s after the attack started.
	/// </summary>
	private bool CheckComboAttack() {
		curComboTime += Time.deltaTime;
		
		if (curComboTime > 0.2f)
		{
			return false;
		}
		else return true;
	}
	
	/// <summary>
	/// Picks the forward speed from a priority chain: start animation, wing rush, forced stop,
	/// shape change, idle, acceleration, tutorial slow-down, then normal running. After that it
	/// applies jump, attack, shifts and slide and moves the controller.
	/// </summary>
	private void NormalRun () {
		if (StartManager.self.startAnimation)
		{
			if (!StartManager.self.isRunStop)
			{
				// runAccelerate eases toward 1 while the start camera's field of view eases toward
				// 90.
				runAccelerate = Mathf.Lerp(runAccelerate, 1.0f, Time.deltaTime * startAccelerate);
				moveDirection.z = m_moveSpeed * runAccelerate;
				
				StartManager.self.startCamera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(StartManager.self.startCamera.GetComponent<Camera>().fieldOfView, 90, Time.deltaTime * 1.7f);
			}
		} else if (wingControl.CheckWingType(WingType.WING_RUSH)) {
			moveDirection.z = wingControl.rushSpeed;
			//rush
		} else if (hasFlyEnemy || stopRunInBossLevel || (smoothfollow.self.isPauseCamera && 
            !RoadManager.self.levelManager.IsDefendLevelAll() &&  !RoadManager.self.levelManager.IsSpringBossLevel()) || (guideSign.CheckEffect() || isShowWinCamera || isLevelFinished) || skillManager.waitPlaySkill) {
			// The player stops for fly enemies, a boss stop, a paused camera outside defend and
			// spring-boss levels, a guide sign, a win or finished level, or a skill waiting to
			// start.
			moveDirection.z = 0;			
		} else if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED)) {
			moveDirection.z = playerSpeed;
		} else if (m_playerState == PlayerState.idle) {
			moveDirection.z = GetMoveSpeed() * 0.4f;
		} else if (accelerationLastTime > 0) {
			moveDirection.z = m_accelerationSpeed;
		} else {
			if (obstructTutorial.CheckSlowDown())
			{
				moveDirection.z = obstructTutorial.GetSpeed();
			}
			else 
			{
				// With a speed of 15, playTime 1.2, speedMultiple 1 and quickSpeed 0, this gives
				// 18. On level 3 it becomes 38.
				moveDirection.z = GetMoveSpeed() * (playTime + speedMultiple - 1) + quickSpeed;
				
				if (curLevel == 3)
				{
					moveDirection.z += 20;
				}
				
				if (!RoadManager.self.levelManager.IsProtectedLevel() && !RoadManager.self.levelManager.IsBossLevel() 
					&& !RoadManager.self.levelManager.IsChastLevel())
				{
					// Speed slowly increases only outside protected, boss and IsChastLevel levels.
					playTime += Time.deltaTime * 0.001f;
					playTime = Mathf.Clamp(playTime, 1.0f, 1.5f);
				}
			}
		}
		
		// On the ground a jump ends, with the landing animation only if no slide started. Vertical
		// speed is zeroed and facing turns toward m_forwardDirection.
		if (controller.isGrounded) {
			if (doingJump) {
				doingJump = false;
				if (downLastTime == -1) {
					isJumpGround = true;
					modelControl.PlayJumpGround();
				}
			}
			normalLookHeight = m_headTransform.position.y;
			moveDirection.y = 0;

			m_targetRot = Quaternion.LookRotation(m_forwardDirection, Vector3.up);
			tr.rotation = Quaternion.Lerp(tr.rotation, m_targetRot, m_rotationSpeed * Time.deltaTime);
		}
		
		// In sensor mode, left and right gestures turn the player at corners, and sideways motion
		// comes from tilt. Otherwise they change lanes.
		if (openSensor) {
			applyTurn ();
		}
		
		applyJump ();
		applyAttack ();
		
		if (openSensor)
		{
			applyShift ();
		}
		else {
			HandShift ();
			HandShiftLogic ();
			naviShift += curShiftDistance;
		}
		
		applyDown ();
		applyAnimation ();
	
		// World-space step: local velocity times the frame time, plus the sideways shift for this
		// step.
		motion = tr.TransformDirection(moveDirection) * Time.deltaTime;
		motion += tr.right * curShiftDistance;
		curSpeed = moveDirection.z * Time.deltaTime;
		
		// Nothing moves unless canRun is set. calcMotion runs before Move, so it measures how far
		// the previous step actually moved.
		if (canRun) {
			calcMotion();
			CollisionFlags collisionFlags = controller.Move(motion);
			leanWall = LeanWall.none;
			
			if (skillLocked != null) {
				for (int i = 0; i < skillLocked.Length; i++)
				{
					// SkillLocked objects are children, so they move with the player. Subtracting
					// the shift cancels the sideways part of that movement.
					skillLocked[i].transform.position -= tr.right * curShiftDistance;
					
					Vector3 v = skillLocked[i].transform.position;
					if(skillLocked[i].heightLocked)
					{
						// Height-locked objects are pinned to skill_y no matter how the player
						// moves vertically.
						skillLocked[i].transform.position = new Vector3(v.x, skill_y, v.z);
					}
				}
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		// Triggers are ignored once a restart has begun.
		if (isRestart)
			return;
		
		// An end trigger becomes the revive point, at its first child if it has one, otherwise at
		// its own position.
		if (other.CompareTag("end") ) {
			if (other.transform.childCount > 0)
				reviveTrans = other.transform.GetChild(0).position;
			else reviveTrans = other.transform.position;
		}
		
		if ((other.CompareTag("start") || other.CompareTag("end")) )
		{
			// Under the scene named by scene3[1], only a start trigger named start_cab ends the
			// map section. Elsewhere, only end triggers whose name is longer than three characters
			// and is not end_cab do.
			if (other.transform.parent.parent.name.Equals(RoadManager.self.scene3[1])) {
				if (other.CompareTag("start") && other.name.Equals("start_cab"))
				{	
					MapManager.self.TriggerEnd(other.gameObject);
				}
			}
			else {
				if (other.CompareTag("end")) {
					if (other.name.Length > 3 && !other.name.Equals("end_cab"))
					{
						MapManager.self.TriggerEnd(other.gameObject);
					}
				}
			}
		}

		// A mech pickup is hidden and the run paused until the mech guide's callback resumes it.
		if (other.CompareTag("Mech")) {
			other.gameObject.SetActive(false);
			LTUIInterface.instance.setGameRunPause(true);
			GameRunUI.instance.SetGuidMech(delegate(){
				LTUIInterface.instance.setGameRunPause(false);
			});
		}
	}
	
	private void applyState () {
		accelerationLastTime -= Time.deltaTime;
	}
	
	/// <summary>
	/// Sideways velocity is tilt plus horizontal axis, each clamped to ±0.2, so with 400 the total
	/// is at most ±160. Leaning on the left wall forces at least 1, and leaning on the right wall
	/// turns positive values into -1.
	/// </summary>
	private void applyShift () {
		moveDirection.x = Mathf.Clamp(Input.acceleration.x, -0.2f, 0.2f) * m_shiftSpeed;
		moveDirection.x += Mathf.Clamp(Input.GetAxis("Horizontal"), -0.2f, 0.2f) * m_shiftSpeed;
		
		switch(leanWall)
		{
		case LeanWall.left:
			moveDirection.x = Mathf.Clamp(moveDirection.x, 1, m_shiftSpeed);
			break;
		case LeanWall.right:
			moveDirection.x = moveDirection.x > 0 ? -1 : moveDirection.x;
			break;
		}
	}
	
	private void applyJump () {
		// The jump tutorial type is 4. The jump is also blocked while accelerating, shape-changed,
		// flying, boss-stopped or in wing rush.
		if (m_gestureId == Gesture.up && !playerAccelerate.CheckEffect() && obstructTutorial.IsCurrentType(4) 
		    && !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) && !isFlyAir && !isBossStop && !wingControl.CheckWingType(WingType.WING_RUSH))
		{
			doingJumpTime = 0.1f;
			obstructTutorial.Reset();
		}
		
		// The buffered jump fires only once the controller is grounded, and -1 marks the buffer as
		// used.
		if (controller.isGrounded && doingJumpTime > 0)
		{
			moveDirection.y = jumpSpeed;
			m_gestureId = Gesture.none;
			if (!skillManager.playSkill) {
				modelControl.StopParticles();
			}
			jumpTime = 0;
			if (ObjectPool.self.pet.activeSelf)
			{
				petControl.PlayJump();
			}
			doingJump = true;
			doingJumpTime = -1;
			modelControl.JumpSound();
			doingAttack = false;
			
			modelControl.StopPlay();
			downLastTime = -1;
		}
		if (doingJumpTime > 0)
		{
			doingJumpTime -= Time.deltaTime;
		}
		if (doingJumpAttackTime > 0) {
			doingJumpAttackTime -= Time.deltaTime;
		}
		// While jumping, vertical speed falls linearly from jumpSpeed. When falling without a
		// jump, gravity is added each step, and on the ground the vertical speed stays at zero.
		if (doingJump) {
			jumpTime += Time.deltaTime;
			moveDirection.y = jumpSpeed + jumpGravity * jumpTime;
			
		}else if (!controller.isGrounded) {
			moveDirection.y += jumpGravity * Time.deltaTime;
		}
		else {
			moveDirection.y = 0;
		}
	}

	/// <summary>
	/// Gesture attacks apply only when auto-attack is off and neither shape change nor wing rush is
	/// active. An attack ends when its elapsed time reaches the clip length.
	/// </summary>
	private void applyAttack() {
		if (doingAttack) {
			if (!isComboFlag)
			{
				// Once set, the flag stays true until the next attack begins, because
				// CheckComboAttack returns false after 0.2 s.
				isComboFlag = !CheckComboAttack();
			}
		}

		if (!openAutoAttack && !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED)  && !wingControl.CheckWingType(WingType.WING_RUSH)) {
			if (m_gestureId == Gesture.click || m_gestureId == Gesture.leftattack || m_gestureId == Gesture.rightattack || m_gestureId == Gesture.centerattack) {
				if (!doingAttack) {
					doingAttack = true;
					modelControl.AttackSound();
					curComboTime = 0;
					attackTime = 0;
					isComboAttack = false;
					isComboFlag = false;
					isPlayCombo = false;
					hasKilledEnemy = false;
					
					// Characters 1 and 3 always use the first attack. The others pick from the
					// gesture: left uses mode 1 with attack 2, right uses mode 3 with attack 1,
					// and center or click use modes 2 or 0 with a random attack.
					if (CharacterIndex == 1 || CharacterIndex == 3)
					{
						isPlayAttack1 = true;
					} else {
						if (m_gestureId == Gesture.leftattack)
						{
							touchChangedMode = 1;
							isPlayAttack1 = false;
						} else if (m_gestureId == Gesture.rightattack) {
							touchChangedMode = 3;
							isPlayAttack1 = true;
						} else if (m_gestureId == Gesture.centerattack) {
							touchChangedMode = 2;
							isPlayAttack1 = Random.Range(0, 2) == 0;
						} else {
							touchChangedMode = 0;
							isPlayAttack1 = Random.Range(0, 2) == 0;
						}
					}

					attackTotalTime = modelControl.ani[modelControl.attackName[modelControl.GetWeaponId()]].length;
					
					downLastTime = -1;
					modelControl.StopPlay();
				}
			}
		}

		if (doingAttack) {
			attackTime += Time.deltaTime;
			if (attackTime >= attackTotalTime) {	
				doingAttack = false;
			}
		}
	}

	/// <summary>
	/// Starts an attack without a gesture. It does the same setup as applyAttack but leaves
	/// touchChangedMode and hasKilledEnemy unchanged.
	/// </summary>
	public void attack() {
		if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) || wingControl.CheckWingType(WingType.WING_RUSH))
			return;
		
		if (!doingAttack) {
			modelControl.AttackSound();
			doingAttack = true;
			curComboTime = 0;
			attackTime = 0;
			isComboAttack = false;
			isComboFlag = false;
			isPlayCombo = false;
			
			if (CharacterIndex == 1 || CharacterIndex == 3)
			{
				isPlayAttack1 = true;
			} else {
				isPlayAttack1 = Random.Range(0, 2) == 0;
			}
			attackTotalTime = modelControl.ani[modelControl.attackName[modelControl.GetWeaponId()]].length;
			
			downLastTime = -1;
			modelControl.StopPlay();
		}
	}
	
	/// <summary>
	/// A left or right gesture arms a turn for 1 s. The turn happens only when a turn point is set
	/// and lies no more than 10 units ahead along the current forward direction. For example, at 15
	/// units ahead it keeps waiting.
	/// </summary>
	private void applyTurn () {
		if (m_gestureId == Gesture.left) {
			m_gestureId = Gesture.none;
			
			turnDirection = -1;
			turnDelayTime = 1;
		}
		else if (m_gestureId == Gesture.right) {
			m_gestureId = Gesture.none;
			
			turnDirection = 1;
			turnDelayTime = 1;
		}

		if (turnDelayTime > 0)
		{
			turnDelayTime -= Time.deltaTime;
		}
		else 
		{
			turnDirection = 0;
		}
		
		if (turnDirection != 0 && turnType != TurnType.none) {
			if (Vector3.Dot(turnTrans.position - tr.position, m_forwardDirection) > 10) {
				return;
			}
			
			// Turning left uses -right and turning right uses right as the new forward direction.
			SetForwardDirection(tr.right * turnDirection);
			
			turnDirection = 0;
			turnType = TurnType.none;
		}
	}
	
	/// <summary>
	/// Slide tutorial type is 8. The slide lasts one length of the current slide clip, counted down
	/// in applyAnimation.
	/// </summary>
	private void applyDown() {
		if (m_gestureId == Gesture.down && 
		    downLastTime < 0 && 
		    !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) && 
		    !isFlyAir && !isBossStop && obstructTutorial.IsCurrentType(8) && !wingControl.CheckWingType(WingType.WING_RUSH))
		{
			m_gestureId = Gesture.none;
			modelControl.playSlide();
			downLastTime = modelControl.ani[modelControl.slipeName[modelControl.SlideId]].length;
			if (ObjectPool.self.pet.activeSelf)
			{
				petControl.PlaySlide();
			}
			obstructTutorial.Reset();
		}
	}
	
	/// <summary>
	/// Chooses the animation from a priority chain. The win clip ending triggers success, and
	/// flight ends when the fly-ground clip stops.
	/// </summary>
	private void applyAnimation () {
		if (isShowWinCamera)
		{
			if (!modelControl.ani.IsPlaying(modelControl.winName))
			{
				self.SetGameSuccess();
			}
		} else {
			if (isShowSkillCamera || self.isBossStop) {
				return;
			}
			if (self.isFlyAir) {
				if (!modelControl.ani.IsPlaying(modelControl.flyGroundName)) {
					self.isFlyAir = false;
				} else {
					return;
				}
			}
			// On the forest boss or a boss-level stop, the player stands, and an attack clip is
			// still played when one is active.
			if ((smoothfollow.self != null && smoothfollow.self.isForestBoss) || stopRunInBossLevel) {
				if (doingAttack) {
					modelControl.PlayAttack();
				}
				if (!modelControl.ani.isPlaying || modelControl.ani.IsPlaying(modelControl.runName[modelControl.GetWeaponId()]))
				{
					modelControl.StopParticles();
					modelControl.PlayStand();
				}
			} else if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) || wingControl.CheckWingType(WingType.WING_RUSH)) {
				//形态变换
			} else if (playerAccelerate.CheckEffect()) {
				modelControl.PlaySpeedUp();
			} else if (downLastTime > 0) {
				//slide
				downLastTime -= Time.deltaTime;
				if (!modelControl.ani.isPlaying) {
					modelControl.playRun();
				}
			} else if (doingAttack) {
				//attack
				modelControl.PlayAttack();
			} else if (doingJump) {
				//jump
				modelControl.playJump();
			} else if (isJumpGround) {
				if (!modelControl.ani.isPlaying)
				{
					isJumpGround = false;
					modelControl.playRun();
				}
			} else if (!playerShift.showAnimation && !playerShift.showRandomAction) {
				modelControl.playRun();
			}
		}
	}
	
	/// <summary>
	/// Position at the previous calcMotion call. Teleports must also update it, as
	/// SetPlayerPosition and InitPlayerLocation do.
	/// </summary>
	private Vector3 preLocation;
	private int cantMoveCount;
	/// <summary>
	/// Measures forward movement since the last call. When canHit is set and movement is under 0.1
	/// for three calls in a row, the player dies as if hitting a wall. Otherwise any value, even a
	/// negative one, is added to the distance run.
	/// </summary>
	private void calcMotion () {
		if (m_playerState != PlayerState.normal) {
			return;
		}
		
		Vector3 temp = tr.position - preLocation;
		preLocation = tr.position;
		float dis = Vector3.Dot(tr.forward, temp); 
		if (canHit && dis < 0.1f)
		{
			cantMoveCount++;
			if (cantMoveCount >= 3)
			{
				Dead(true);
				cantMoveCount = 0;
			}
		}
		else {
			attribute.RealDistance += dis;
			attribute.MaxRealDistance = Mathf.Max(attribute.MaxRealDistance, attribute.RealDistance);
			// Scored distance is 5% of distance run, so 0.3 units adds 0.015.
			attribute.AddDistance(dis * 0.05f);
			cantMoveCount = 0;

			if (wingControl.CheckWingType(WingType.WING_RUSH))
			{
				wingControl.ReduceWingValue(dis);
			}
		}
	}
	
	public bool CheckRealDistance()
	{
		return attribute.RealDistance >= attribute.MaxRealDistance;
	}
	
	public void FallDead() {
		modelControl.FallSound();
	}
	
	/// <summary>
	/// Returns false and takes no HP while invisible, already hurt, restarting, in a skill, dead,
	/// the level is complete or a wing protects the player. A protection item is used up first,
	/// otherwise a protected wing loses 1. Reaching 0 HP only clamps it here and does not call
	/// Dead.
	/// </summary>
	public bool OnHurt(int lostBlood) {
		if (ItemsFactory.factory.IsItemInvisible() || modelControl.ShowHurtEffect() || isRestart 
		    || skillManager.IsPlayingSkill() || m_playerState == PlayerState.dead || RoadManager.self.levelManager.IsCompleted() 
		    || wingControl.CheckWingType(WingType.WING_PROTECTED) || wingControl.CheckWingType(WingType.WING_RUSH))
		{
			if (ItemsFactory.factory.IsItemProtected())
			{
				ItemsFactory.factory.ClearProtectedItem();
			}else if (wingControl.CheckWingType(WingType.WING_PROTECTED))
			{
				wingControl.ReduceWingValue(1);
				modelControl.SetPlayerHurt();
			}
			return false;
		}
		
		GameDataManager.addVal(G_DataType.userHp, -lostBlood);
		
		GameConfig.ShowRedScreenUI();
		
		if (attribute.CurHp <= 0)
		{
			attribute.CurHp = 0;
		} else {
			modelControl.HitWallSound();
			modelControl.SetPlayerHurt();
		}

		GameConfig.gameInterface.FlushAll();
		
		return true;
	}
	
	/// <summary>
	/// Does fewer immunity checks than OnHurt, resets the combo display, and passes the damage to
	/// schoolBus, which must be set.
	/// </summary>
	public bool OnBusHurt(int lostBlood, bool isDead = true)
	{
		if (ItemsFactory.factory.IsItemInvisible() || modelControl.ShowHurtEffect()
		    || isRestart || skillManager.IsPlayingSkill())
		{
			if (ItemsFactory.factory.IsItemProtected())
			{
				ItemsFactory.factory.ClearProtectedItem();
			}
			
			return false;
		}
		
		GameConfig.gameInterface.UpdateComboCount(0);
		return schoolBus.OnHurt(lostBlood, isDead);
	}
	
	public bool CheckSkillStop() {
		// In navi mode the player is on the ground when jump height is zero, and otherwise when
		// the controller is grounded.
		return (autoNavigation && naviJumpHeight == 0) || (!autoNavigation && controller.isGrounded);
	}
	
	public void ChangeClothes(int index) {
		modelControl.ChangeClothes(index);
	}
	
	public bool ShowFailDialog()
	{
		return isShowFail;
	}
	
	/// <summary>
	/// Does nothing if already dead. The state is set before the coroutine so later calls return
	/// early. The coroutine is started by name so that Init can stop it with StopCoroutine.
	/// </summary>
	public void Dead (bool _isHitWall) {
		if (m_playerState == PlayerState.dead) {
			return;
		}
		
		smoothfollow.self.isStopCamera = true;
		if (_isHitWall)
		{
			modelControl.HitWallSound();
		}else{
			modelControl.FallSound();
		}
		
		GameConfig.gameInterface.FlushAll();
		m_playerState = PlayerState.dead;
		
		if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED)) {
			ShapeChangedEnd();
		}
		modelControl.StopParticles();
		modelControl.StopSkillSound();
		
		modelControl.ResetPlayerHurt();
		attribute.ComboCount = 0;
		
		if (isEnemyRoadTouchMode)
		{
			smoothfollow.self.SetCameraPosition(m_headTransform);
			smoothfollow.self.targetShift = 0;
			smoothfollow.self.targetHeight = 0;
			smoothfollow.self.targetDistance = 0;
		}

		base.StartCoroutine("ExecuteDeath", _isHitWall);
	}
	
	/// <summary>
	/// Waits one frame, turns off the controller so the ragdoll can fall, and waits for the ragdoll
	/// clip. It then revives in protect mode or by spending one revive-wing charge, or else shows
	/// failure.
	/// </summary>
	private IEnumerator ExecuteDeath(bool _isHitWall) {
		yield return 1;

		controller.enabled = false;
		
		AnimationState animationState = modelControl.EnableRagdoll(_isHitWall);
		yield return new WaitForSeconds(animationState.length);
		
		if (RoadManager.self.isPlayerProtect)
		{
			Revive();
		}
		else if (wingControl.CheckWingType(WingType.WING_REVIVE))
		{
			wingControl.ReduceWingValue(1);
			Revive();
		} else {
			isShowFail = true;

			if (springBoss != null)
			{
				springBoss.Account();
			}
			GameConfig.gameInterface.OnPlayerDie();
		}
	}
	
	public Vector3 GetEndPosition() {
		return reviveTrans;
	}

	/// <summary>
	/// Returns to the revive point unless the level revives in place. Roads are shown as safe now
	/// and again when the 2 s safe period ends. The middle lane, full HP and default clothes are
	/// restored.
	/// </summary>
	public void Revive() {
		if (!RoadManager.self.isReviveInOldPos)
		{
			tr.position = reviveTrans;
		}
		
		if (schoolBus != null)
		{
			schoolBus.Init();
		}

		if (ObjectPool.self.pet.activeSelf)
		{
			petControl.PlayRun();
		}

		RoadManager.self.levelManager.Revive();
		safeTime = 2;
		RoadManager.self.ShowAllRoadsSafe();
		NaviReset();
		skillManager.Reset();
		m_forwardDirection = tr.forward;
		self.m_playerState = PlayerState.normal;
		ItemsFactory.factory.Reset();
		modelControl.SetPlayerHurt();
		isShowFail = false;
		controller.enabled = true;
		modelControl.DisableRagdoll();
		playerShift.showAnimation = false;
		self.isFlyAir = false;
		isFlyStop = false;
		bigStartEffect.SetActive(false);
		roadIndex = 1;
		listener = null;
		naviShift = 0;
		attribute.CurHp = attribute.MaxHp;
		self.ChangeClothes(0);
		GameConfig.gameInterface.FlushAll();
		ShapeChangedEnd();
		
		if (isEnemyRoadTouchMode)
		{
			smoothfollow.self.SetCameraPosition(m_headTransform);
			
			if (self.forzenEffect.activeSelf)
			{
				self.forzenEffect.SetActive(false);
			}
			// Turned off first when it is already active, so the effect starts again on each
			// revive.
			self.forzenEffect.SetActive(true);
		}
		
		smoothfollow.self.isStopCamera = false;
		smoothfollow.self.ClearTarget();
		Scoll.isGameTouchClosed = false;
		
		TreeBoss.ClearEnemy();
		GameConfig.DeleteAllEnemys(true);
		playerAccelerate.Reset();
		flyEffect.SetActive(false);
		changeEffect.SetActive(false);
		supermanEffect.SetActive(false);
		guideSign.Reset();
		
		if ( GameDataManager.getVali(G_DataType.userHpState) == -15 && null != springBoss )
			springBoss.ResetLastQTE();
	}
	
	/// <summary>
	/// Snaps the player onto the exact lane, measured sideways from reviveTrans. With a lane width
	/// of 2 and lane 2, the target is +2; standing at +1.7 moves the player 0.3 along right.
	/// </summary>
	public void AdjustPosition()
	{
		naviShift = (roadIndex - 1) * Mathf.Abs(shiftDistance);
		float d = naviShift - Vector3.Dot(tr.right, tr.position - reviveTrans);
		tr.position += tr.right * d;
	}
	
	public void checkMission () {
	}

	/// <summary>
	/// Gestures are ignored while dead or paused, so nothing builds up during those states.
	/// </summary>
	public void SetGestureId (Gesture _gesture) {
		if (m_playerState == PlayerState.dead || m_playerState == PlayerState.pause) {
		}else
		m_gestureId = _gesture;
	}
	
	public void SetChooseRoad (ChooseRoad _choose) {
		if (m_playerState == PlayerState.dead || m_playerState == PlayerState.pause) {
		}else
		m_chooseRoad = _choose;
	}
	
	public void SetForwardDirection (Vector3 forward) {
		m_forwardDirection = forward;
	}
	
	public Vector3 GetForwardDirection() {
		return m_forwardDirection;
	}
	
	public bool isOnGround() {
		return controller.isGrounded;
	}
	
	public bool IsSpringBossTutorial()
	{
		return springBoss != null && springBoss.CheckTutorialStart();
	}
	
	/// <summary>
	/// Sets isRestart, so triggers, damage and automatic music start are held off. The start road
	/// is switched off and on so it is activated again, and the shared helpers are reset before
	/// Init.
	/// </summary>
	public void Restart() {
		isRestart = true;
		Time.timeScale = 1;
		if (backgroundSound.isPlaying)
		{
			backgroundSound.Stop();
		}
		InitPlayerLocation();
		
		if (startRoad.gameObject.activeSelf)
		{
			startRoad.gameObject.SetActive(false);
		}
		startRoad.gameObject.SetActive(true);
		smoothfollow.self.Reset();
		AudioManager.self.ClearAll();
		GameConfig.gameInterface.HideGameRunPanel();
		
		winCamera.SetActive(false);
		if (schoolBus != null)
		{
			schoolBus.Restart();
		}
		
		if (springBoss != null)
		{
			springBoss.Restart();
		}
		
		if (skillCameraObj != null)
		{
			skillCameraObj.GetComponent<SkillCamera>().Init();
		}
		
		Init();
		
		GameConfig.gameInterface.SetEnemyDiedAddValue(-100);
		GameConfig.gameInterface.UpdateComboCount(0);
	}
	
	/// <summary>
	/// Resets run state and leaves the player in the pause state with the controller on. Movement
	/// does not begin until the state is set to normal elsewhere.
	/// </summary>
	public void Init () {
		
		naviShift = 0;
		canHit = false;
		autoNavigation = false;
		naviJumpHeight = 0;
		quickSpeed = 0;
		countdown = 0;
		doingAttack = false;
		isJumpGround = false;
		isGameSuccess = false;
		isFlyAir = false;
		isFlyStop = false;
		isLevelFinished = false;
		isWaveCameraMove = false;
		if (farAttack != null) {
			farAttack.hasCreated = false;
		}
		modelControl.StopParticles();
		obstructTutorial.Reset();
		skillManager.Reset();
		ChangeClothes(0);
		CrowEnemy.crowCount = 0;
		CrowEnemy.crowDeadCount = 0;
		if (bgSoundVolume != 0)
		{
			backgroundSound.volume = bgSoundVolume;
		}
		
		if (chase != null) {
			chase.gameObject.SetActive(true);
			chase.Init();
			chase.SetStartPosition();
		}
		if (followMan != null) {
			followMan.gameObject.SetActive(true);
			followMan.Initalization();
		}
		curLevel = 1;
		playTime = 1.0f;
		roadIndex = 1;
		enmeyLevel = 0;
		listener = null;
		playerShift.showAnimation = false;
		playerShift.showRandomAction = false;
		curShiftDistance = 0;
		accelerationLastTime = -1;
		doingJumpTime = -1;
		downLastTime = -1;
		turnDirection = 0;
		turnType = TurnType.none;
		m_gestureId = Gesture.none;
		SetForwardDirection(tr.forward);
		turnDirection = 0;
		turnType = TurnType.none;
		m_playerState = PlayerState.pause;
		controller.enabled = true;
		modelControl.DisableRagdoll();
		modelControl.ResetPlayerHurt();
		isShowFail = false;
		
		isFogMode = false;
		RenderSettings.fog = false;
		
		stopRunInBossLevel = false;
		SuperSkill.self.Reset();
		if (ScreenShake.self != null) {
			ScreenShake.self.Reset();
		}
		// Inactive children are included. Their distances from the player are measured now for
		// NaviRun to use.
		skillLocked = GetComponentsInChildren<SkillLocked>(true);
		if (skillLocked != null) {
			skillDistance = new float[skillLocked.Length];
			for (int i = 0; i < skillLocked.Length; i++) {
				skillDistance[i] = Vector3.Distance(transform.position, skillLocked[i].transform.position);
			}
		}
		if (hitPoint != null)
		{
			hitPoint.ClearAllParticles();
		}
		
		if (bossStone != null)
		{
			ObjectPool.self.addObject(bossStone);
			bossStone = null;
		}
		
		ShapeChangedEnd();
		runAccelerate = 0;
		ItemsFactory.factory.Reset();
		ChangeTouchMode(false);
		curTimeScale = 1.0f;
		
		hasFlyEnemy = false;
		hasFlyEnemyStart = false;
		StoneBoss.stoneBossLevelIndex = 0;
		
		GameConfig.gameInterface.SetEffectionActive(false);

		tutorialManager.Reset();
		
		if (BossManager.self != null)
		{
			BossManager.self.Reset();
		}
		if (MapObstructManager.self != null) {
			MapObstructManager.self.Reset();
		}
		
		storyManager.Reset();

		flyEffect.SetActive(false);
		changeEffect.SetActive(false);
		supermanEffect.SetActive(false);
		winEffect.SetActive(false);

		GameConfig.gameInterface.SetWarning(false);
		GameConfig.gameInterface.SetReadyAttack(false);
		EnemyManager.isFirstJumpEnemyTutorial = false;
		Scoll.isGameTouchClosed = false;
		
		pickEffect.SetActive(false);
		bigStartEffect.SetActive(false);
		forzenEffect.SetActive(false);
		safeTime = 0;

		speedMultiple = 1.0f;
		playerAccelerate.Reset();
		guideSign.Reset();
		CoinCreated.Reset();
		isShowWinCamera = false;
		// The skill camera goes back to the object pool only if it was showing.
		if (isShowSkillCamera)
		{
			isShowSkillCamera = false;
			ObjectPool.self.addObject(skillCameraObj);
		}
		
		petCoinManager.Reset();
		
		// Stops the death coroutine by name so that a pending revive or fail dialog does not fire
		// after a reset.
		base.StopCoroutine("ExecuteDeath");
		base.StopCoroutine("ShowYiJiBiSha");
	}
	
	public bool IsLevelFinished
	{
		get {return isLevelFinished;}
		set {isLevelFinished = value;}
	}
	
	public void InitPlayerLocation() {
		tr.position = initLocation;
		tr.rotation = initRotation;
		preLocation = tr.position;
	}
	
	public void SetCountdown(float time)
	{
		countdown = time;
	}
	private string modelControlInfo;
	public void SetModelControlInfo(string info) {
		modelControlInfo = info;
	}
	
	/// <summary>
	/// Puts the pooled role model into the player container and applies the data set earlier
	/// through SetModelControlInfo. It then picks the weapon and pet and ends with Init.
	/// </summary>
	public void SetModel(int index) {
		curRoleTrans = ObjectPool.self.player.transform;
		
		m_playerContainer.localPosition = Vector3.zero;
		m_playerContainer.localRotation = Quaternion.identity;
		m_playerContainer.localScale = Vector3.one;
		curRoleTrans.parent = m_playerContainer;
		curRoleTrans.localPosition = Vector3.zero;
		curRoleTrans.gameObject.SetActive(true);
		
		
		modelControl = m_playerContainer.GetComponent<ModelControl>();
		ModelControlArray.ImportModelXMLData(modelControlInfo).Deserialize(modelControl);
		modelControl.ani = curRoleTrans.GetComponent<Animation>();
		modelControl.InitSound();
		if (needShowHightestEffect) {
			// Weapon 3 is used with the highest effect, otherwise the saved weapon id.
			modelControl.SetWeaponId(3,true);
		}else
		modelControl.SetWeaponId(GameDataManager.getVali(G_DataType.userCurWeaponId),false);

		
		modelControl.Initalization(true);
		
		ObjectPool.self.petId = GameDataManager.getCurrentPetIndex();
		// With no pet equipped (-1), pet 0 is still loaded but kept inactive. A model that is not
		// a prefab falls back to pet 0.
		int petId = ObjectPool.self.petId == -1 ? 0 : ObjectPool.self.petId;
		GameObject pet;
		PetShownModel pModel = PetModelManager.SharedPetModelManager ().getPetGameShownModel (petId,false);
		
		if (pModel.isPrefab)
		{
			pet = pModel.gamePrefab;
		} else {
			pModel = PetModelManager.SharedPetModelManager ().getPetGameShownModel (0,false);
			pet = pModel.gamePrefab;
		}

		if (ObjectPool.self.pet != null)
		{
			Destroy(ObjectPool.self.pet);
		}
		
		ObjectPool.self.pet = pet;
		petFailed.Reset();
		if (ObjectPool.self.pet != null)
		{
			ObjectPool.self.pet.transform.parent = petPoint;
			ObjectPool.self.pet.transform.localPosition = Vector3.zero;
			ObjectPool.self.pet.transform.localRotation = Quaternion.identity;
			ObjectPool.self.pet.SetActive(ObjectPool.self.petId >= 0);
			
			ObjectPool.self.petEffect.transform.parent = petPoint;
			ObjectPool.self.petEffect.transform.localPosition = Vector3.zero;
			ObjectPool.self.petEffect.transform.localRotation = Quaternion.identity;
			ObjectPool.self.petEffect.transform.localScale = Vector3.one * 0.38f;
			ObjectPool.self.petEffect.SetActive(ObjectPool.self.petId >= 0);
			
			petControl = ObjectPool.self.pet.GetComponent<PetControl>();
			ObjectPool.self.petEffect.transform.parent = petControl.petTrans;
			if (ObjectPool.self.petId >= 0) {
				petControl.Initalization();
			}
		}
		farAttack = curRoleTrans.GetComponentInChildren<FarAttack>();
		hitPoint = curRoleTrans.GetComponentInChildren<HitPointEffect>();
		
		skillManager.SetPlayer(this, 1);
		ChangeClothes(0);
		
		wingControl.Initalization();
		Init();
		
		
	}
	
	/// <summary>
	/// Undoes a shape change: scales, camera offsets, colliders, the road lock and the head
	/// position go back to normal, and the item value is set to 0. Dead, Revive and Init call it in
	/// any state.
	/// </summary>
	public void ShapeChangedEnd()
	{
		if (self.followMan != null)
		{
			self.followMan.transform.localScale = Vector3.one;
		}
		modelControl.transform.localPosition = Vector3.zero;
		modelControl.transform.localScale = Vector3.one;
		bossTarget.transform.localScale = Vector3.one;
		
		if (smoothfollow.self != null)
		{
			smoothfollow.self.targetShift = 0;
			smoothfollow.self.targetHeight = 0;
			smoothfollow.self.targetDistance = 0;
		}
		changeEffect.SetActive(false);
		supermanEffect.SetActive(false);
		
		playerCollider.SetActive(true);
		bossTarget.SetActive(false);
		
		isRoadLocked = false;
		
		if (ScreenShake.self != null) {
			ScreenShake.self.Reset();
		}
		
		m_headTransform.localPosition = initHeadPos;
		if (ItemsFactory.factory != null)
		{
			ItemsFactory.factory.SetItemValue(ItemType.ITEM_SHAPECHANGED, 0);
		}
	}
	
	public void ChangeTouchMode(bool flag)
	{
		isEnemyRoadTouchMode = flag;
	}
	
	public bool CheckWaveDefendMove()
	{
		return waveDefend != null && waveDefend.CheckPlayerMove();
	}
}
