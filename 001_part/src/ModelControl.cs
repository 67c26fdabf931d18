/*
 * Drives one character model's animations, wing, clothing, weapons, enchant effects, sounds, hurt
 * blinking and ragdoll swap, with most clips and objects chosen by the current weapon id.
 * Initalization must run first: it collects the renderers used for blinking, sets wrap modes,
 * computes the fly-landing key time and decides whether the wing and its Animation are active.
 * Every clip is started through the body Animation, and the wing copy plays the same clip only
 * when wingAni is set and holds a clip of that name. Pause and resume share isPauseAnimation and
 * curQteSpeed, so a slowed QTE clip keeps its slowed speed after a resume.
 */
using UnityEngine;
using System;

public class ModelControl : MonoBehaviour {
	// 动作名
	public string[] runName;
	/// <summary>
	/// jumpName and slipeName hold blocks of weapon.Length + 1 names, one block per random variant,
	/// with an entry at weaponId inside each block; jumpGroundName is read with the same index as
	/// jumpName.
	/// </summary>
	public string[] jumpName;
	public string[] jumpGroundName;
	public string[] slipeName;
	public string[] attackName;
	public string[] selectedName;
	public string[] standName;
	public string[] turnLeftName;
	public string[] turnRightName;
	public string skillName;
	public string flyStartName;
	public string flyName;
	public string flyGroundName;
	public string changeName;
	public string changeStayName;
	public string speedUpName;
	public string[] randomRunName;
	public string winName;
	public string standAttackName;
	public string qteName;
	public string failedName;
	public string[] deadName;

	/// <summary>
	/// flyKeyFrame and flyTotalFrame are frame counts inside the fly-ground clip, used only to
	/// derive keyFlyGroundTime as a fraction of that clip's length.
	/// </summary>
	public int flyKeyFrame;
	public int flyTotalFrame;
	private float keyFlyGroundTime;

	public string selectName;
	public KeyFrame selectedKeyFrame;
	
	// 技能动作名
	public SkillInfo[] characterSkill;
	
	// 声音
	public AudioSource hitWallSound;
	public AudioSource slideSound;
	public AudioSource fallSound;
	public AudioSource runSound;
	public AudioSource attackSound;
	public AudioSource skillSound;
	public AudioSource hitSound;
	public AudioSource changeSound;
	public AudioSource winSound;
	
	// 设定声音的名字
	public string hitWallSoundName;
	public string slideSoundName;
	public string fallSoundName;
	public string runSoundName;
	public string attackSoundName;
	public string skillSoundName;
	public string hitSoundName;
	public string changeSoundName;
	public string winSoundName;
	
	// Ragdoll效果
	public GameObject ragdollPrefab;
	private GameObject ragdoll;

	public GameObject wing;
	/// <summary>
	/// 角色动画
	/// </summary>
	public Animation ani;
	/// <summary>
	/// 翅膀动画
	/// </summary>
	[HideInInspector] public Animation wingAni;
	// 穿衣隐藏
	public GameObject wingVisible;
	public GameObject wingInvisible;
	public GameObject[] wingParticles;
	public GameObject[] heroVisible;
	public GameObject[] heroInvisible;
	public GameObject[] weapon;
	public GameObject[] weaponInvisible;
	public WeaponEffect[] weaponEffect;
	public GameObject handEffect;
	private ParticleSystem[] particles;

	/// <summary>
	/// 角色跳跃的动作,根据分支确定
	/// </summary>
	private int jumpId;
	
	/// <summary>
	/// 滑铲动作数量
	/// </summary>
	private int slideId;
	
	// 被撞后闪烁需要用到的效果
	private Renderer[] renderers;
	/// <summary>
	/// showHurtEffect marks an active blink, and hurtTime counts seconds since it started, capped
	/// in effect by HurtLogic at 2 seconds.
	/// </summary>
	private bool showHurtEffect = false;
	private float hurtTime = 0;
	
	public float jumpTime = 0;
	
	/// <summary>
	/// Set by PauseAnimation and cleared by ResumeAnimation, so repeated calls of either one do
	/// nothing.
	/// </summary>
	private bool isPauseAnimation = false;
	
	/// <summary>
	/// 武器id 0表示公主手杖，1是铁锤，2是为阳剑，3是反面无装备
	/// </summary>
	private int weaponId = 0;
	
	/// <summary>
	/// Last speed given to the QTE clip by PlayQte, SetPlayQteSpeed or PlayNianBossQte;
	/// ResumeAnimation restores it instead of 1 while a QTE slow-down is active.
	/// </summary>
	private float curQteSpeed = 0f;
	/// <summary>
	/// Updated by PlayAnimation on every call, even when the clip was already playing, so callers
	/// can read the time and length of the most recently requested clip.
	/// </summary>
	public AnimationState curAniState;
	
	/// <summary>
	/// One list per enchant slot for each of the three weapons; list i is switched on by item i of
	/// the weapon's EnchantIdList.
	/// </summary>
	public WeaponEnchantEffectList[] weapon1EnchantList;
	public WeaponEnchantEffectList[] weapon2EnchantList;
	public WeaponEnchantEffectList[] weapon3EnchantList;
	[Serializable]
	public class WeaponEnchantEffectList{
		public GameObject[] effectList;
	}
	/// <summary>
	/// 初始化音效,明确知道音效从里面拖会引起错误，所以换成代码中引用
	/// </summary>
	public void InitSound() {
		hitWallSound = GetAudioSource( hitWallSoundName );
		slideSound = GetAudioSource( slideSoundName );
		fallSound = GetAudioSource( fallSoundName );
		runSound = GetAudioSource( runSoundName );
		attackSound = GetAudioSource( attackSoundName );
		skillSound = GetAudioSource( skillSoundName );
		hitSound = GetAudioSource( hitSoundName );
		changeSound = GetAudioSource( changeSoundName );
		winSound = GetAudioSource( winSoundName );
	}
	/// <summary>
	/// Looks the source up under the scene object "Music"; a null or empty name, a missing object
	/// or a missing component all give null, which is why every sound method checks for null before
	/// playing.
	/// </summary>
	private AudioSource GetAudioSource( string soundName ) {
		if ( soundName != null && !"".Equals( soundName ) ) {
			GameObject obj = GameObject.Find( "Music/" + soundName );
			if ( obj != null ) {
				return obj.GetComponent<AudioSource>();		
			}
		}
		return null;
	}
	
	/// <summary>
	/// ResumeAnimation runs first so a model reused after a pause starts with normal clip speeds.
	/// Jump clips clamp on their last frame and run clips loop, so both hold until another clip
	/// replaces them.
	/// </summary>
	public void Initalization( bool isPlayer = true )
	{
		ResumeAnimation();
		
		//设置跳跃和跑步为持续不断发生
		for(int i=0;i<jumpName.Length;i++)
		{
			ani[jumpName[i]].wrapMode = WrapMode.ClampForever;
			if (null != wingAni && CheckWingAnimation(jumpName[i])) {				
				wingAni[jumpName[i]].wrapMode = WrapMode.ClampForever;
			}
		}
		 
		for(int i=0;i<runName.Length;i++)
		{
			ani[runName[i]].wrapMode = WrapMode.Loop;
			if (null != wingAni && CheckWingAnimation(runName[i])) {				
				wingAni[runName[i]].wrapMode = WrapMode.Loop;
			}
		}
		
		// Inactive children are included so that objects hidden now still blink later; HurtLogic
		// and GameObjectIsVisible rely on this array, so they need Initalization to have run.
		renderers = transform.GetComponentsInChildren<Renderer>(true);
		// Example: a fly-ground clip 1.2 s long with flyKeyFrame 15 and flyTotalFrame 30 gives 1.2
		// * 15 / 30 = 0.6 s; with flyTotalFrame 0 or less the value stays at its previous value, 0
		// at first.
		if(flyTotalFrame>0){
			keyFlyGroundTime = ani[flyGroundName].length *flyKeyFrame/ flyTotalFrame;
		}

		if (null != handEffect) {
			handEffect.SetActive(false);
		}

		if (wing != null) {
			// A player shows the wing when GetWingValue is above 0; an arena enemy shows it from
			// role level 6 up. Wrap modes are set again here because wingAni may only now have
			// been assigned.
			if ( (isPlayer && GameConfig.gameInterface.GetWingValue() > 0) || 
					 (!isPlayer && ArenaDataManager.instance.GetEnemyVO().nRoleLevel >= 6 )) {
				wing.SetActive(true);
				wingAni = wing.GetComponent<Animation>();
				for(int i=0;null != wingAni && i<jumpName.Length;i++)
				{
					if (CheckWingAnimation(jumpName[i])) {
						wingAni[jumpName[i]].wrapMode = WrapMode.ClampForever;
					}
				}
				for(int i=0;null != wingAni && i<runName.Length;i++)
				{
					if (CheckWingAnimation(runName[i])) {
						wingAni[runName[i]].wrapMode = WrapMode.Loop;
					}
				}
			} else {
				wing.SetActive(false);
				wingAni = null;
			}
		}
	}

	/// <summary>
	/// 修改角色翅膀
	/// </summary>
	public void ShowWing(bool forceShow=false) {
		// The wing is switched on only when it is inactive and has no Animation cached, so calling
		// this again while visible leaves the running wing clips alone. forceShow shows it even
		// when the wing value is 0 or less.
		if ( wing != null ) {
			if ( GameConfig.gameInterface.GetWingValue() > 0) {
				if ( wingAni == null && !wing.activeSelf) {
					wing.SetActive(true);
					wingAni = wing.GetComponent<Animation>();
				}
			} else {
				//判断是否强制显示翅膀
				if ( forceShow ) {
					if ( wingAni == null && !wing.activeSelf) {
						wing.SetActive(true);
						wingAni = wing.GetComponent<Animation>();
					}
					
				}
				else {
					wing.SetActive(false);
					wingAni = null;
				}
			}
		}
	}
	
	public void SetChastAnimationName()
	{
		// Uses weapon id 3 and writes the index-3 names into the chase object, so jumpName,
		// runName and slipeName need at least four entries.
		weaponId = 3;
		Player.self.chase.WriteName("jump", jumpName[weaponId]);
		Player.self.chase.WriteName("run", runName[weaponId]);
		Player.self.chase.WriteName("slide", slipeName[weaponId]);
		
		VisibleClothes( true );
	}

	public void SetUIVisible(){
		VisibleClothes(true);
	}

	/// <summary>
	/// 设置衣服的可见隐藏。
	/// 当满足以下任务一，顺序为任务一>任务二：
	/// 1.战斗中且darkCount=1,隐藏;
	/// 2.游戏中显示技能时，隐藏,
	/// 3正常游戏时，空隐藏，反之显示
	/// </summary>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	public void VisibleClothes( bool isVisible , bool forceFullEnchant = false) {
		//处理衣服
		for(int i=0;i<heroVisible.Length;i++)
		{
			// heroInvisible is read at the same index as heroVisible, so it needs at least as many
			// entries; each pair is kept opposite, and SetActive is called only when the state
			// really changes.
			if (heroVisible[i].activeSelf != isVisible) {
				heroVisible[i].SetActive(isVisible);
			}
			if (heroInvisible[i].activeSelf != !isVisible) {
				heroInvisible[i].SetActive(!isVisible);
			}
		}
		//处理隐藏的武器
		for(int i=0;i<weaponInvisible.Length;i++)
		{
			if (isVisible) {
				weaponInvisible[i].SetActive(false);
			}
			else {
				// Weapon objects are stored for weapon ids from 1 up at index weaponId - 1, so
				// weapon id 0 matches no entry and every weapon object stays hidden.
				if (i == weaponId - 1) {
					weaponInvisible[i].SetActive(true);
				}
				else {
					weaponInvisible[i].SetActive(false);
				}
			}
		}
		
		//处理武器
		for(int i=0;i<weapon.Length;i++)
		{
			if (isVisible) {
				if (i == weaponId - 1) {
					weapon[i].SetActive(true);
				}
				else {
					weapon[i].SetActive(false);
				}
			}
			else {
				weapon[i].SetActive(false);
			}
			//处理武器附带特效
			if ( i < weaponEffect.Length ) {
				for (int j = 0;j < weaponEffect[i].effect.Length;j++) {
					if (weaponEffect[i].effect[j] != null ) {
						if (isVisible) {
							weaponEffect[i].effect[j].SetActive(i == weaponId-1);
							// When the current weapon has any enchant effect on (or
							// forceFullEnchant is set), its plain weapon effects are turned back
							// off, so enchant effects replace the base ones. This call also
							// switches the enchant objects itself.
							if(ShowWeaponEnchantEffect(weaponId-1,forceFullEnchant))
							{
								weaponEffect[i].effect[j].SetActive(false);
							}
						}
						else {
							weaponEffect[i].effect[j].SetActive(false);
							HideWeaponEnchantEffect();
						}
					}
				}
			}
			
		}
		
		
		// Applies the enchant state once more after the loop so it is set even when weaponEffect
		// is empty or every entry in it is null.
		if(isVisible)
			ShowWeaponEnchantEffect(weaponId-1,forceFullEnchant);
		else
			HideWeaponEnchantEffect();
		
		//处理翅膀
		if (wingVisible != null &&  wingInvisible != null ) {
			wingVisible.SetActive(isVisible);
			wingInvisible.SetActive(!isVisible);
		}
		
		for(int i=0;i<wingParticles.Length;i++) {
			if ( wingParticles[i] != null ) {
				wingParticles[i].SetActive(isVisible);
			}
		}
	}
	
	public void HideWeaponEnchantEffect()
	{
		for(int i=0;i<weapon1EnchantList.Length;i++) 
		{
			setEnchantEffectState(weapon1EnchantList[i],false);
		}
		for(int i=0;i<weapon2EnchantList.Length;i++) 
		{
			setEnchantEffectState(weapon2EnchantList[i],false);
		}
		for(int i=0;i<weapon3EnchantList.Length;i++) 
		{
			setEnchantEffectState(weapon3EnchantList[i],false);
		}
	}
	
	private bool ShowWeaponEnchantEffect(int weaponIndex)
	{
		return ShowWeaponEnchantEffect(weaponIndex,false);
	}
	
	/// <summary>
	/// Returns true when at least one enchant effect was switched on. forceFullEnchant lights every
	/// slot of the third weapon and nothing else; otherwise the enchant slots of the weapon at
	/// weaponIndex follow the item counts.
	/// </summary>
	private bool ShowWeaponEnchantEffect(int weaponIndex,bool forceFullEnchant = false)
	{
		bool EnchantOpen = false;
		if(forceFullEnchant)
		{
			for(int i=0;i<weapon1EnchantList.Length;i++) 
			{
				setEnchantEffectState(weapon1EnchantList[i],false);
			}
			for(int i=0;i<weapon2EnchantList.Length;i++) 
			{
				setEnchantEffectState(weapon2EnchantList[i],false);
			}
			for(int i=0;i<weapon3EnchantList.Length;i++) 
			{
				setEnchantEffectState(weapon3EnchantList[i],true);
			}
			EnchantOpen = true;
			return EnchantOpen;
		}
		else
		{
			int nRoleId = 100;
			// When the PVE flag is 0 the role selected in the UI is used, otherwise the stored PVE
			// role id; the weapon is then looked up for that role at index weaponId - 1.
			if(GameDataManager.getVali(G_DataType.PVE, false) == 0)
			{
				nRoleId = DataController.instance.CurSelectRoleIdInUI;
			}
			else
			{
				nRoleId = GameDataManager.getVali(G_DataType.PVEROLE, false);
			}
			int nCurWeapon = RoleConfig.getRoleWeaponIdByIndex(nRoleId,weaponId-1);
			// With no enchant config for the weapon, the method returns false before touching any
			// effect object, so earlier enchant states stay as they were.
			if(!WeaponEnchantManager.instance.WeaponEnchantConfigDict.ContainsKey(nCurWeapon))
				return false;
			
			WeaponEnchantConfig tmpConfig = WeaponEnchantManager.instance.WeaponEnchantConfigDict[nCurWeapon];
			WeaponEnchantInfo tmpInfo = new WeaponEnchantInfo(tmpConfig);
			// Cases 0 to 2 light the chosen weapon's slots whose enchant item count is above 0 and
			// turn off the other two weapons' lists. Any other index, such as -1 for weapon id 0,
			// matches no case and returns false without changes. EnchantIdList needs at least as
			// many entries as the chosen list.
			switch(weaponIndex)
			{
				case 0: 
				for(int i=0;i<weapon1EnchantList.Length;i++) 
				{
					if(GameConfig.gameInterface.GetItemCount(tmpInfo.EnchantIdList[i]) >0)
					{
						setEnchantEffectState(weapon1EnchantList[i],true);
						EnchantOpen = true;
					}
					else
					{
						//武器一没有祭魂
						setEnchantEffectState(weapon1EnchantList[i],false);	
					}
				}
				for(int i=0;i<weapon2EnchantList.Length;i++) 
				{
					setEnchantEffectState(weapon2EnchantList[i],false);
				}
				for(int i=0;i<weapon3EnchantList.Length;i++) 
				{
					setEnchantEffectState(weapon3EnchantList[i],false);
				}
						break;
				
				case 1:
				for(int i=0;i<weapon2EnchantList.Length;i++) 
				{
					if(GameConfig.gameInterface.GetItemCount(tmpInfo.EnchantIdList[i]) > 0)
					{
						setEnchantEffectState(weapon2EnchantList[i],true);	
						EnchantOpen = true;
					}
					else
					{
						setEnchantEffectState(weapon2EnchantList[i],false);
					}
				}
				for(int i=0;i<weapon1EnchantList.Length;i++) 
				{
					setEnchantEffectState(weapon1EnchantList[i],false);
				}
				for(int i=0;i<weapon3EnchantList.Length;i++) 
				{
					setEnchantEffectState(weapon3EnchantList[i],false);
				}
					break;
				
				case 2:
				for(int i=0;i<weapon3EnchantList.Length;i++) 
				{
					if(GameConfig.gameInterface.GetItemCount(tmpInfo.EnchantIdList[i]) > 0)
					{
						setEnchantEffectState(weapon3EnchantList[i],true);
						EnchantOpen = true;
					}
					else
					{
						setEnchantEffectState(weapon3EnchantList[i],false);
					}
				}
				for(int i=0;i<weapon1EnchantList.Length;i++) 
				{
					setEnchantEffectState(weapon1EnchantList[i],false);
				}
				for(int i=0;i<weapon2EnchantList.Length;i++) 
				{
					setEnchantEffectState(weapon2EnchantList[i],false);
				}
						break;
			}	
			return EnchantOpen;		
		}
	}
	
	/// <summary>
	/// Every GameObject in effectList must be non-null, because each one is switched without a
	/// check.
	/// </summary>
	public void setEnchantEffectState(WeaponEnchantEffectList weaponEnchantEffectList,bool state)
	{
		int count = weaponEnchantEffectList.effectList.Length;
		for(int i=0;i<count;i++)
		{
			weaponEnchantEffectList.effectList[i].SetActive(state);	
		}
	}
	
	public float GetKeyFlyGroundTime(){
		return keyFlyGroundTime;
	}

	public void SetWeaponId(int id, bool forceFullEnchant=false)
	{
		Debug.Log("SetWeaponId = " + id);
		weaponId = id;
		// Clothes stay visible unless the player's skill manager reports a skill that hides them.
		// With no player but a PVE boss present they are visible, and with neither they are
		// hidden.
		bool isH = false;
		if (null != Player.self) {
			isH= !Player.self.skillManager.CheckSkillInvisible();
		}else if(null != PVEBoss.instance)  {
			isH = true;
		}
		
		VisibleClothes(isH,forceFullEnchant);
	}

	public int GetWeaponId()
	{
		return weaponId;
	}
	
	public void HurtLogic()
	{
		//出现闪烁		
		if (showHurtEffect) {
			
			// hurtTime grows by Time.deltaTime, so the 2-second blink assumes one call per frame.
			// After 2 seconds ResetPlayerHurt makes the model visible again.
			if (hurtTime < 2f) {
				GameObjectIsVisible( IsObjectVisible() );
				hurtTime += Time.deltaTime;
			}
			else {
				ResetPlayerHurt();
			}
		}
	}
	
	//设置受打击后的显示效果
	public void GameObjectIsVisible(bool visible)
	{
		//当闪烁标志位存在的时候
		for(int i=0;i<renderers.Length;i++)
		{
			if (renderers[i].enabled != visible) {
				renderers[i].enabled = visible;
			}
		}
	}
	
	//重置参数
	public void ResetPlayerHurt()
	{
		if (showHurtEffect) {
			showHurtEffect = false;
			GameObjectIsVisible( true );
		}
	}

	//设置是否播放撞击特效
	public void SetPlayerHurt()
	{
		// Resetting first clears any running blink, so a new hit restarts the 2-second timer from
		// zero. A blink starts only when a player exists whose spring boss is absent or alive, or
		// when a PVE boss exists.
		ResetPlayerHurt();
		if (!showHurtEffect && Player.self != null 
			&& (Player.self.springBoss == null || !Player.self.springBoss.CheckDead()) ) 
		{
			showHurtEffect = true;
			hurtTime = 0f;
		}else if (!showHurtEffect && PVEBoss.instance != null) {
			showHurtEffect = true;
			hurtTime = 0f;
		}
	}
	
	//撞击后，如果满足条件，闪烁的角色
	public bool ShowHurtEffect()
	{
		return showHurtEffect;
	}

	private bool IsObjectVisible()
	{
		// The model is hidden and shown in 0.15 s steps: hurtTime 0.1 gives step 0 (hidden), 0.2
		// gives step 1 (shown), and 0.35 gives step 2 (hidden again).
		return (int)(hurtTime/0.15f)%2==1;
	}

	/// <summary>
	/// 播放某个特效，特效不管。Auto判定是否loop，主要是粒子播放需要的接口
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public void PlayParticles( GameObject gameObject, bool loop )
	{
		// Only one particle set is tracked, so starting a new one stops the previous set first.
		StopParticles();
		particles = ParticleManager.GetParticleSystems( gameObject );
		if ( particles != null ) {
			ParticleManager.Play( particles, loop );
		}
	}
	
	public void StopParticles()
	{
		if (particles != null ) {
			ParticleManager.Stop( particles );
			particles = null;
		}
	}
	
	/// <summary>
	/// 播放Run
	/// </summary>
	public void playRun()
	{
		PlayAnimation(runName[weaponId]);
		// Starts the run sound only while it is not already playing; playJump and playSlide stop
		// it.
		if(runSound!=null && GameConfig.gameInterface.IsOpenMusic() && !runSound.isPlaying ){
			runSound.Play();
		}
		
		
	}

	/// <summary>
	/// 播放Jump
	/// </summary>
	public void playJump()
	{
		// A new random variant is picked only when no jump variant for the current weapon is
		// already playing, so jumpId stays fixed during one jump.
		if (!CheckJumpState()) {
			// Example: with 3 weapon objects the block size is 4; 8 jump names give 2 variants, so
			// Random.Range(0, 2) returns 0 or 1, and with weaponId 2 jumpId becomes 2 or 6.
			int index = UnityEngine.Random.Range(0,jumpName.Length / (weapon.Length + 1));
			jumpId = index * (weapon.Length + 1) + weaponId;
			PlayAnimation(jumpName[jumpId]);
		}
		if (runSound != null && runSound.isPlaying) {
			runSound.Stop();
		}
	}
	
	private bool CheckJumpState() {
		int totalCount = (weapon.Length + 1);
		for (int i = 0; i < jumpName.Length / totalCount; ++i) {
			if (ani.IsPlaying(jumpName[i * totalCount + weaponId])) {
				return (true);
			}
		}
		return (false);
	}
	
	public void playSlide()
	{
		// Uses the same block layout as jumpName, but unlike playJump it picks a new variant on
		// every call.
		int index = UnityEngine.Random.Range(0,slipeName.Length / (weapon.Length + 1));
		slideId = index * (weapon.Length + 1) + weaponId;
		PlayAnimation(slipeName[slideId]);
		
		if(runSound != null && runSound.isPlaying){
			runSound.Stop();
		}
		
		if (slideSound != null && GameConfig.gameInterface.IsOpenMusic() && !slideSound.isPlaying) {
			slideSound.Play();	
		}
	}
	
	/// <summary>
	/// 播放攻击动作
	/// </summary>
	public void PlayAttack()
	{
		// Defend levels and spring boss levels use the standing attack instead of the per-weapon
		// running attack.
		if (RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel()) {
			PlayAnimation(standAttackName);
		}
		else {
			PlayAnimation(attackName[weaponId]);	
		}		
	}
	
	public void PlayBattleAttack()
	{
		PlayAnimation( standAttackName );
		// The body plays standAttackName while the wing plays the weapon's selected clip, when the
		// wing has one.
		if (null != wingAni && CheckWingAnimation(selectedName[weaponId])) {
			wingAni.Play(selectedName[weaponId]);
		}
	}
	
	public void PlayBattleSelected()
	{
		ani.Play(selectedName[weaponId] );
		if (null != wingAni && CheckWingAnimation(selectedName[weaponId])) {
			wingAni.Play(selectedName[weaponId]);
		}
		// Queuing the stand clip returns the model to standing once the selected clip ends.
		ani.PlayQueued(standName[weaponId] );
		if (null != wingAni && CheckWingAnimation(standName[weaponId])) {
			wingAni.PlayQueued(standName[weaponId]);
		}
	}

	/// <summary>
	/// 播放起飞地面动作
	/// </summary>
	public void PlayJumpGround()
	{
		PlayAnimation( jumpGroundName[jumpId] );
	}

	/// <summary>
	/// 播放出现在左下角的动作
	/// </summary>
	public void PlaySelected()
	{
		PlayAnimation( selectedName[weaponId] );
	}
	
	/// <summary>
	/// 播放在屏幕中间往后面飞的动作
	/// </summary>
	public void PlayAttackSelected(float speed)
	{
		// Time is reset on each call, so the clip restarts from the first frame even when it is
		// already playing, and speed scales its length.
		ani[selectName].time = 0;
		ani[selectName].speed = speed;
		if( !ani.IsPlaying( selectName ) ) {
			ani.Play(selectName);
		}
		
		if (null!=wingAni && CheckWingAnimation(selectName)) {
			wingAni[selectName].time = 0;
			wingAni[selectName].speed = speed;
			if( !wingAni.IsPlaying( selectName ) ) {
				wingAni.Play(selectName);
			}
		}
	}

	/// <summary>
	/// 得到屏幕中间往后面飞的动作时间
	/// </summary>
	public float GetAttackSelectedTime()
	{
		return ani[selectName].length;
	}

	/// <summary>
	/// 获得相机时间，因特殊要求飞天要求显示特殊动作
	/// </summary>
	/// <returns>The skill camera select time.</returns>
	public float GetSkillCameraSelectedTime()
	{
		int weaponIndex;
		// Character 0 with weapon id 0 uses the next entry of selectedName;
		// PlaySkillCameraSelected applies the same rule, so this length matches the clip it plays.
		if ( Player.self.CharacterIndex == 0 && weaponId == 0 ) {
			weaponIndex = weaponId + 1;
		}
		else {
			weaponIndex = weaponId;
		}
		return ani[selectedName[weaponIndex]].length;
	}
	
	/// <summary>
	/// 得到屏幕中间往后面飞的动作
	/// </summary>
	public void PlaySkillCameraSelected()
	{
		int weaponIndex;
		if ( Player.self.CharacterIndex == 0 && weaponId == 0 ) {
			weaponIndex = weaponId + 1;
		}
		else {
			weaponIndex = weaponId;
		}
		PlayAnimation( selectedName[weaponIndex] );
	}
	
	public void PlayStand()
	{
		PlayAnimation( standName[weaponId] );	
	}
	
	/// <summary>
	/// 播放飞行准备动作
	/// </summary>
	public void PlayFlyStart()
	{
		PlayAnimation( flyStartName );
	}
	
	/// <summary>
	/// 播放飞行动作
	/// </summary>
	public void PlayFly()
	{
		PlayAnimation( flyName );
	}
	
	/// <summary>
	/// 飞行地面动作
	/// </summary>
	public void PlayFlyGround()
	{
		PlayAnimation(flyGroundName);
	}
	
	/// <summary>
	/// 进入变形的动作
	/// </summary>
	public void PlayChange()
	{
		PlayAnimation( changeName );	
	}

	public void PlayTurnLeft()
	{
		PlayAnimation( turnLeftName[weaponId] );	
	}
	
	public void PlayTurnRight()
	{
		PlayAnimation( turnRightName[weaponId] );	
	}

	/// <summary>
	/// 变形下的跑步动画
	/// </summary>
	public void PlaySpeedUp()
	{
		PlayAnimation( speedUpName );
	}
	
	/// <summary>
	/// 胜利动作
	/// </summary>
	public void PlayWin()
	{
		PlayAnimation( winName );
	}
	
	/// <summary>
	/// 播放技能动作
	/// </summary>
	public void PlaySkill()
	{
		PlayAnimation( skillName );
	}
	
	/// <summary>
	/// 播放左右移动动作
	/// </summary>
	public float PlayShift(bool isLeft, bool play) {
		// With play false the clip is not started and only its length is returned, so callers can
		// plan a shift before playing it.
		string name = isLeft ? turnLeftName[weaponId] : turnRightName[weaponId];
		if (play) {
			ani.Play( name  );
			if (null!=wingAni && CheckWingAnimation(name)) {
				wingAni.Play(name);
			}
		}
		return ani[name].length;
	}
	
	/// <summary>
	/// 停止播放所有
	/// </summary>
	public void StopPlay()
	{
		ani.Stop();
		if (null!=wingAni) {
			wingAni.Stop();
		}
	}
	
	/// <summary>
	/// 撞墙的声音
	/// </summary>
	public void HitWallSound(){
		if( hitWallSound != null && GameConfig.gameInterface.IsOpenMusic() ){
			// A hit-wall sound already playing is not restarted; the attack, change, hit, win and
			// skill sounds below restart on every call.
			if(hitWallSound.isPlaying){
				return;
			}
			
			hitWallSound.Play();
		}
	}

	/// <summary>
	/// 起跳的声音
	/// </summary>
	public void JumpSound(){
	}
	
	/// <summary>
	/// 落地的声音
	/// </summary>
	public void FallSound(){
		if(fallSound != null && GameConfig.gameInterface.IsOpenMusic() && !fallSound.isPlaying ){
			fallSound.Play();
		}
	}
	
	/// <summary>
	/// 第一下打击的声音
	/// </summary>
	public void FirstBloodSound(){
	}
	
	/// <summary>
	/// 播放攻击变身前的声音
	/// </summary>
	public void AttackSound(){
		if(attackSound != null && GameConfig.gameInterface.IsOpenMusic()){
			attackSound.Play();
		}
	}
	
	/// <summary>
	/// 变形时的声音
	/// </summary>
	public void ChangeSound(){
		if(changeSound != null && GameConfig.gameInterface.IsOpenMusic()){
			changeSound.Play();
		}
	}
	
	/// <summary>
	/// 变形后打击时的声音
	/// </summary>
	public void HitSound(){
		if(hitSound != null && GameConfig.gameInterface.IsOpenMusic()){
			hitSound.Play();
		}
	}
	
	public void WinSound(){
		if ( winSound != null && GameConfig.gameInterface.IsOpenMusic()){
			winSound.Play();
		}
	}
	
	public void SkillSound(){
		if(skillSound != null && GameConfig.gameInterface.IsOpenMusic()){
			skillSound.Play();
		}
	}
	
	public void StopSkillSound(){
		if(skillSound!=null && skillSound.isPlaying){
			skillSound.Stop();
		}
	}
	
	/// <summary>
	/// 根据动画名，返回动画播放需要的时间,一时间不方便，分Hero,Chase两个文件来获取
	/// 只有预览界面的名字都是标准名，所有部分去掉MulSuffix部分
	/// </summary>
	/// <param name="name">Name.</param>
	public float GetAniamtionTimeAndPlay( string name) {
		// Unlike PlayAnimation, this always restarts the clip and does not update curAniState.
		ani.Play(name);
		if (null != wingAni && CheckWingAnimation(name)) {
			wingAni.Play(name);
		}
		return ani[name].length;
	}

	
	/// <summary>
	/// 当使用了Ragdoll的时候屏蔽掉当前角色，不管翅膀	
	/// 处理衣服、武器、装备
	/// </summary>
	/// <returns>The ragdoll.</returns>
	public AnimationState EnableRagdoll( bool _isHitWall ) {
		// Hides this model and puts a freshly loaded model copy at its position and rotation, then
		// shows only the current weapon and its effects on the copy.
		gameObject.SetActive( false );
		
		ragdoll = RoleModelManager.instance.loadRoleModel(GameDataManager.getCurrentRoleIndex(),true, true).prefab;
		ragdoll.transform.position = transform.position;
		ragdoll.transform.rotation = transform.rotation;
		Animation ragdollAni = ragdoll.GetComponent<Animation>();
		string name = deadName[weaponId];
		
		//显示当前使用中的武器
		for (int i=0; i < weapon.Length; ++i) {
			// The copy's matching child is found from this model's inner path with its first 8
			// characters dropped; a copy without that child makes Find return null and the call
			// fails.
			string current = ModelControlData.GetInnerObjectPath(this,weapon[i]);	

			GameObject target = ragdoll.transform.Find(current.Substring( 8 )).gameObject;	
			target.SetActive(i==weaponId-1);

			//武器爆炸特效控制
			if ( i < weaponEffect.Length ) {
				for (int j = 0;j < weaponEffect[i].effect.Length;j++) {
					if (weaponEffect[i].effect[j] != null ) {
						string weaponCurrent = ModelControlData.GetInnerObjectPath(this,weaponEffect[i].effect[j]);	
						
						GameObject targetWeaponEffect = ragdoll.transform.Find(weaponCurrent.Substring( 8 )).gameObject;	
						targetWeaponEffect.SetActive(i==weaponId-1);
					}
				}
			}

		}
		

		// Plays the weapon's dead clip on the copy and returns its state so the caller can follow
		// its time and length.
		ragdollAni.Play(name);
		return ragdollAni[name];
	}

	/// <summary>
	/// 屏蔽掉当前使用中的Ragdoll角色，呈现原始角色
	/// </summary>
	public void DisableRagdoll() {			
		// Shows this model again and destroys the copy made by EnableRagdoll; calling it with no
		// copy only re-activates the model.
		gameObject.SetActive(true);
		if (ragdoll!=null) {
			GameObject.Destroy(ragdoll);
			ragdoll = null;	 
		}
	}

	/// <summary>
	/// 根据动画播放不会重复播放的动画
	/// </summary>
	/// <param name="name">Name.</param>
	public void PlayAnimation( string name )
	{
		// A clip that is already playing is not restarted, so calling this every frame keeps it
		// running.
		if ( !ani.IsPlaying( name ) ) {
			ani.Play( name );
			if ( null!=wingAni && CheckWingAnimation(name)) {
				wingAni.Play(name);
			}
		}
		curAniState = ani[name];
	}

	/// <summary>
	/// 检查翅膀是否有对应名字的动画。如果没有，不Play动画，return false
	/// </summary>
	/// <returns><c>true</c>, if by pass wing animation was checked, <c>false</c> otherwise.</returns>
	/// <param name="name">Name.</param>
	public bool CheckWingAnimation(string name) {
		// Scans every wing clip by name; wingAni must not be null, which each caller checks first.
		foreach ( AnimationState state in wingAni ) {
			if (state.name.Equals(name)) {
				return (true);		
			}
		}
		return (false);
	}


	
	
	/// <summary>
	/// 更换衣服
	/// </summary>
	/// <param name="index">角色类别序号0，1</param>
	public void ChangeClothes(int index) {
		VisibleClothes();
	}
	
	/// <summary>
	/// 取消衣服
	/// </summary>
	public void InvisibleClothes() {
		
	}
	
	/// <summary>
	/// 可见衣服
	/// </summary>
	public void VisibleClothes() {
	}
	
	public int JumpId
	{
		get {
			return (jumpId);
		}
	}
	
	public int SlideId {
		get {
			return (slideId);
		}
	}
	
	/// <summary>
	/// 检查是否有换跳的动作名字
	/// </summary>
	/// <returns><c>true</c>, if jump shift was hased, <c>false</c> otherwise.</returns>
	public bool HasJumpShift()
	{
		// Length checks come before indexing, so a weapon id past either array gives false. An
		// empty name, an active shape-change item or a rush wing also rule out the shift.
		return turnLeftName.Length > weaponId && turnRightName.Length > weaponId &&
             !turnLeftName[weaponId].Equals("") && !turnRightName[weaponId].Equals("") && 
			!ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) &&
			!Player.self.wingControl.CheckWingType(WingType.WING_RUSH);
	}
	
	public void PauseAnimation()
	{
		if (!isPauseAnimation) {
			// Sets every clip's speed to 0 rather than stopping it, so ResumeAnimation can
			// continue each clip from its current frame.
			foreach (AnimationState state in ani) {		
				state.speed = 0;
			}
			
			if (null != wingAni) {
				foreach (AnimationState state in wingAni) {		
					state.speed = 0;
				}				
			}
			
			if (null != Player.self) {
				if (null != Player.self.skillCameraObj) {
					SkillCamera skillCamera = Player.self.skillCameraObj.GetComponent<SkillCamera>();
					foreach (AnimationState state in skillCamera.ani) {		
						state.speed = 0;
					}
					skillCamera.SetGamePause(true);
				}
				// The sound is stopped only when a player exists.
				AudioControl.self.StopSound();
			}
			isPauseAnimation = true;
		}
	}

	public void ResumeAnimation()
	{
		if (isPauseAnimation) {
			foreach (AnimationState state in ani) {
				if( Player.self != null ) {
					// During a QTE slow-down the QTE clip keeps curQteSpeed and every other clip
					// returns to speed 1. With neither a player nor a PVE battle manager, speeds
					// stay at 0 while the pause flag is still cleared.
					if ( Player.self.schoolBus != null && Player.self.schoolBus.GetBossQTE() != null 
						&& Player.self.schoolBus.GetBossQTE().CheckSpeedSlowDown()
						&& state.name.Equals( qteName ) ) {
						state.speed = curQteSpeed;
					}
					else if (Player.self.springBoss != null && Player.self.springBoss.CheckSpeedSlowDown()
				         	&&state.name.Equals( Player.self.springBoss.GetPlayerQteName()) ) {
						state.speed = curQteSpeed;
					}
					else {
						state.speed = 1;
					}
				}
				else if ( BattlePVEManager.self != null ){
					state.speed = 1;
				}
			}
			
			if (null != wingAni) {
				foreach (AnimationState state in wingAni) {		
					if( Player.self != null ) {
						if ( Player.self.schoolBus != null && Player.self.schoolBus.GetBossQTE() != null 
						    && Player.self.schoolBus.GetBossQTE().CheckSpeedSlowDown()
						    && state.name.Equals( qteName ) ) {
							state.speed = curQteSpeed;
						}
						else if (Player.self.springBoss != null && Player.self.springBoss.CheckSpeedSlowDown()
						         && state.name.Equals( Player.self.springBoss.GetPlayerQteName() ) ) {
							state.speed = curQteSpeed;
						}
						else {
							state.speed = 1;
						}
					}
					else if ( BattlePVEManager.self != null ){
						state.speed = 1;
					}
				}				
			}
			if(Player.self != null){
				if ( Player.self.springBoss != null ) {
					Player.self.springBoss.ResumeHeroAction();
				}
				
				if ( null != Player.self && null != Player.self.skillCameraObj) {
					SkillCamera skillCamera = Player.self.skillCameraObj.GetComponent<SkillCamera>();
					foreach (AnimationState state in skillCamera.ani) {		
						state.speed = 1;
					}
					skillCamera.SetGamePause(false);  
				}
			}
			isPauseAnimation = false;
		}
	}
	
	public void PlayQte() {
		// Records speed 1 in curQteSpeed so a later resume before any slow-down plays the QTE clip
		// at normal speed.
		ani[qteName].speed = 1f;
		ani.Play(qteName);
		curQteSpeed = 1f;
		
		if (null != wingAni && CheckWingAnimation(qteName)) {
			wingAni[qteName].speed = 1f;
			wingAni.Play(qteName);
		}
	}

	/// <summary>
	/// 设置QTE动作播放速度，速度值范围为0~1，值越小则速度越慢
	/// </summary>
	/// <returns>The play qte speed.</returns>
	/// <param name="speed">Speed.</param>
	public void SetPlayQteSpeed( string qteName, float speed ) {
		// Records the speed so ResumeAnimation restores it instead of 1.
		ani[qteName].speed = speed;
		if ( null != wingAni && CheckWingAnimation(qteName) ) {
			wingAni[qteName].speed = speed;
		}
		curQteSpeed = speed;
	}
	
	public float GetQteTime() {
		return ani[qteName].length;
	}
	
	public void PlayQteFailed() {
		PlayAnimation( failedName ); 
	}
	

	/// <summary>
	/// 年兽boss关卡通过修改QTE动作最后一帧输入时间来动态修改QTE的时间
	/// </summary>
	/// <param name="qteName">Qte name.</param>
	public void PlayNianBossQte( string qteName ) {
		// Same as PlayQte, but plays the clip named by the argument instead of the qteName field.
		ani[qteName].speed = 1f;
		ani.Play( qteName );
		curQteSpeed = 1f;
		if ( null != wingAni && CheckWingAnimation(qteName) ) {
			wingAni[qteName].speed = 1f;
			wingAni.Play(qteName);
		}
	}

}
