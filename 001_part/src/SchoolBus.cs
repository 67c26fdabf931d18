/*
 * Keeps the escort a changing gap ahead of the hero, driven by Logic calls from the game loop
 * rather than Update. OnStart or OnQteStart sets the first gap and starts driving; the gap then
 * widens to maxDistance and settles back to distance. The run animation slows while the attached
 * boss QTE asks for it, and pauses are passed on to that QTE. Health lives in the blood bar, which
 * is reset on Init, Restart and every enable. On a boss level OnStart also starts the boss that
 * rides at qtePoint (protectedBoss), which Logic drives and pauses with the bus.
 */
using UnityEngine;

public class SchoolBus : MonoBehaviour {
	public string runName;//跑步动作
	public string hurtName;//受伤动作
	public int maxHp;
	public float distance;
	public float maxDistance;
	public float acceleration;
	public Transform qtePoint;//QTE战斗点
	public GameObject blood;
	public Animation ani;//动作指针
	public ProtectedBoss protectedBoss;//Boss关的Boss
	
	private ProtectedBossQTE protectedBossQTE;
	private Transform trans;//位置指针
	private bool startDrive;//开始驾驶
	private float interval;//与英雄的间隔
	private bool isMaxDistance;//间隔是否达到最大距离
	private bool isPause;//动画是否暂停

	void Awake(){
		trans = transform;
	}
	
	//给游戏逻辑调用的每帧执行的方法
	public void Logic(){
		// Returning here freezes the gap and the position as well as the animation while paused.
		if(GameConfig.IsGamePause()){
			PauseAnimation();
			return;
		}else{
			ResumeAnimation();
		}
		Vector3 playerPos = Player.self.transform.position;
		Vector3 posPos = Player.self.initPostion;
		if(startDrive){
			// Example: with distance 5, maxDistance 10 and acceleration 2, the gap grows 2 per
			// second up to 10. Then startDrive turns false and isMaxDistance lets it shrink back
			// at the same rate, clamped at 5.
			if(interval < maxDistance){//间隔小于最大值，间隔增加
				interval += acceleration * Time.deltaTime;
				if(interval >= maxDistance){//间隔距离大于等于最大值，修正，设置开始驾驶为false，设置间隔达到最大值为true
					interval = maxDistance;
					startDrive = false;
					isMaxDistance = true;
				}
			}
		}else{
			if(isMaxDistance){
				if(interval > distance){//间隔超出设定值，间隔减少
					interval -= acceleration * Time.deltaTime;
					if(interval < distance){
						interval = distance;
					}
				}
			}
		}
		// x and y come from the hero's starting position, so only z follows the hero.
		trans.position = new Vector3(posPos.x,posPos.y,playerPos.z + interval);//保持在英雄前方间隔距离处
		
		//播放动作
		if(!ani.isPlaying){
			ani.Play(runName);
		}
		// Speed is written only when it differs, and it goes back to 1 once the QTE stops asking
		// for a slowdown.
		if(ani.IsPlaying(runName)){
			bool isProtectSlowDown = protectedBossQTE != null ? protectedBossQTE.CheckSpeedSlowDown() : false;
			if(isProtectSlowDown){
				if(ani[runName].speed != protectedBossQTE.GetCurSlowSpeed()){
					ani[runName].speed = protectedBossQTE.GetCurSlowSpeed();
				}
			}else{
				if(ani[runName].speed != 1){
					ani[runName].speed = 1;
				}
			}
		}
		//QTE战斗逻辑
		if(protectedBossQTE != null){
			protectedBossQTE.Logic();
		}
		protectedBoss.Logic();
	}
	
	//暂停动画
	private void PauseAnimation(){
		// The isPause flag makes pausing and resuming run once per change, not on every frame.
		if(!isPause){
			isPause = true;
			foreach(AnimationState state in ani){
				state.speed = 0;
			}
			if(protectedBossQTE != null){
				protectedBossQTE.PauseAnimation();
			}
			protectedBoss.PauseAnimation();
		}
	}
	
	//恢复动画
	private void ResumeAnimation(){
		if(isPause){
			isPause = false;
			foreach(AnimationState state in ani){
				state.speed = 1;
			}
			if(protectedBossQTE != null){
				protectedBossQTE.ResumeAnimation();
			}
			protectedBoss.ResumeAnimation();
		}
	}

	//战斗开始
	public void OnStart(){
		startDrive = true;
		isMaxDistance = false;
		// The gap starts as the hero's distance behind its starting z, so the bus first sits
		// exactly at that starting z.
		interval = Player.self.initPostion.z - Player.self.transform.position.z;
		ResumeAnimation();
		if(RoadManager.self.levelManager.IsBossLevel()){//Boss关：Boss落下，属性取关卡的StoneEnemy
			LevelEnemyAttribute attribute = RoadManager.self.levelManager.GetLevelAttribute().GetEnemyAttribute("StoneEnemy");
			protectedBoss.gameObject.SetActive(true);
			protectedBoss.SetAttribute(attribute.hitpoint,attribute.attack);
			protectedBoss.Initalization();
		}
	}
	
	//QTE战斗开始
	public void OnQteStart(){
		startDrive = true;
		isMaxDistance = false;
		interval = Player.self.initPostion.z - Player.self.transform.position.z;
		LevelAttribute levelAttribute = RoadManager.self.levelManager.GetLevelAttribute();
		LevelEnemyAttribute attribute = levelAttribute.GetEnemyAttribute("StoneEnemy");
		// The pooled boss is parented to qtePoint with no offset, given the StoneEnemy hitpoint
		// and attack, and left inactive.
		GameObject bossQTE = ObjectPool.self.bossQTE;
		bossQTE.transform.parent = qtePoint;
		bossQTE.transform.localPosition = Vector3.zero;
		bossQTE.transform.localRotation = Quaternion.identity;
		protectedBossQTE = bossQTE.GetComponent<ProtectedBossQTE>();
		protectedBossQTE.SetAttribute(attribute.hitpoint,attribute.attack);
		bossQTE.SetActive(false);
		ResumeAnimation();
	}
	
	//QTE战斗开始后的受伤方法，给游戏逻辑内调用
	public bool OnHurt(int lostBlood,bool isDead){
		// A true result from UpdateBlood is passed back to the caller and, when isDead is set,
		// kills the hero.
		if(GameConfig.gameInterface.UpdateBlood(blood,lostBlood)){
			if(isDead){//如果确认为死亡，那么英雄死亡
				Player.self.Dead(true);
			}
			return true;
		}else{
			//如果公车还有血就播放受伤动作
			ani.Stop();
			ani.Play(hurtName);
			return false;
		}
	}

	//游戏初始化方法
	public void Init(){
		ResetMaxHp();
		GameConfig.gameInterface.ResetBlood(blood,maxHp,1);
		if(protectedBossQTE != null){
			protectedBossQTE.Revive();
		}
	}
	
	//重设方法，给战斗阶段切换时使用
	public void Restart(){
		ResetMaxHp();
		GameConfig.gameInterface.ResetBlood(blood,maxHp,1);
		blood.SetActive(false);
		startDrive = false;
		ResetBoss();
	}
	
	void OnEnable(){
		Restart();
	}

	//重设公车最大血量
	private void ResetMaxHp(){
		int roleChoose = (int)GameDataManager.getValf(G_DataType.RoleChoose, false);//获取角色选择信息
		// Role choice 200 gets a 10 hp bar; every other value gets 25.
		if(roleChoose == 200){
			maxHp = 10;
		}else{
			maxHp = 25;
		}
	}

	//初始化QTE
	public void InitBoss(){
		if(protectedBossQTE != null){
			protectedBossQTE.Initalization();
		}
	}

	//重设QTE
	public void ResetBoss(){
		if(protectedBossQTE != null){
			protectedBossQTE.Reset();
		}
		protectedBoss.Reset();
	}

	//获取QTE
	public ProtectedBossQTE GetBossQTE(){
		return protectedBossQTE;
	}
}
