/*
 * Drives a boss fight as a state machine that an external Logic call advances each frame. On boss
 * levels only, Initalization places the boss above and ahead, switches the camera and starts the
 * falling entry state. After a ready clip the boss loops between two phases: a charge phase, in
 * which player hits fill a gauge that drains over time, and a strike phase that damages the player
 * once. A full gauge or a skill hit lowers HP and leads to a hurt or death state. Death swaps in
 * the dead model, then Reset restores the camera.
 */
using UnityEngine;

public class ProtectedBoss : MonoBehaviour
{

    /// <summary>
    /// 播放动画
    /// </summary>
    public const int STATE_NONE = 0;
    /// <summary>
    /// Boss进入场景
    /// </summary>
    public const int STATE_ACTION = 1;
    /// <summary>
    /// 预备
    /// </summary>
    public const int STATE_READY = 2;
    /// <summary>
    /// 攻击阶段1
    /// </summary>
    public const int STATE_ATTACK_1 = 3;
    /// <summary>
    /// 攻击阶段2
    /// </summary>
    public const int STATE_ATTACK_2 = 4;
    /// <summary>
    /// 受击
    /// </summary>
    public const int STATE_HURT = 5;
    /// <summary>
    /// 死亡
    /// </summary>
    public const int STATE_DEAD = 6;

    //动画名称
    public string actionName = "Action";
    public string readyName = "Ready";
    public string attackName = "Attack";
    public string hurtName = "Hurt";
    public string deadName = "Dead";

    //下落高度
    public float fallHeight = 60.0f;
    //下落时间
    public float fallTime = 10.0f;
    //攻击速度
    public float attackSpeed = 3.0f;
    //连续撞击次数
    public int slideCount = 5;
    //连续撞击时间间隔
    public float slideInterval = 4.0f;
    //回复一个撞击时间
    public float backTime = 2.0f;
    //Boos将要被杀，因此在杀Boss时候有加成
    public int skillAddition = 20;

	//播放动画位置
    public KeyFrame keyFrame = null;
	//Boss攻击Player位置
    public KeyFrame attackPlayer = null;
    //滑动出现碰撞体位置
    public KeyFrame slideKeyFrame = null;

	//普通攻击模型
    public GameObject normalAttack;
    //死亡动画跟跳楼动画一样
	public Animation ani;
	//死亡之后动画
	public Animation deadAni;
    //正常战斗过程中的模型
    public GameObject livingModel;
    //死亡之后模型
    public GameObject deadModel;

    //当前状态
    int curState = STATE_NONE;
    //重力加速度
    float gravity = 0;
    //当前时间
    float curTime = 0;
    
    //总时间
    float totalTime = 0;
	//动画播放位置
	float keyFrameTime = 0;
	//Boss攻击Player的位置
	float attackPlayerTime = 0;
	//滑动碰撞体攻击Player的位置
    float slideKeyFrameTime = 0;
    //当前Boss血量
    float curHp = 0;

    //死亡过程变化标志 0：播放死亡动作 1：死亡之后动画
    int deadState = 0;
    //Boss最大生命值
    int maxHp = 0;
    //Boos对Player造成的伤害
    int attack = 0;
    //当前碰触次数
    int curSlideCount = 0;
    /// <summary>
    /// Seconds since the last gauge hit in ATTACK_1; reset by OnHurt and on entering ATTACK_1.
    /// </summary>
    float slideTime;
    /// <summary>
    /// Time mark of the last gauge drain; the first drain comes once slideTime passes slideInterval
    /// + backTime.
    /// </summary>
    float saveBackTime;
    //对Player张造成伤害标记
    bool isAttackPlayer = false;
    Vector3 initPosition;
    Quaternion initRotation;
    /// <summary>
    /// Set by Initalization and cleared by Reset, so boss setup and the camera save happen once per
    /// fight.
    /// </summary>
    bool isChangeCamera = false;
    bool isBossHurt = false;
    /// <summary>
    /// Logic does nothing until Initalization sets this.
    /// </summary>
    bool startGame = false;

    /// <summary>
    /// Current clip state and speed, kept so PauseAnimation and ResumeAnimation can stop and
    /// restore playback.
    /// </summary>
    AnimationState aniState = null;
    float curAniSpeed = 0;
    
    /// <summary>
    /// 设置Boos属性
    /// </summary>
    /// <param name="maxHp"></param>
    /// <param name="attack"></param>
    public void SetAttribute(int maxHp,int attack) {
        // Must run before Initalization, which copies maxHp into curHp.
        this.maxHp = maxHp;
        this.attack = attack;
    }

    /// <summary>
    /// 设置当前Boss状态
    /// </summary>
    /// <param name="newState"></param>
    public void SetState(int newState) {
        curState = newState;
        // Each entry starts the state's clip, which also sets the totalTime that timed states wait
        // on; curTime restarts at zero afterwards.
        switch (curState) {
            case STATE_ACTION:
                // Chosen so a fall from rest covers fallHeight in fallTime: with 60 and 10, g =
                // 120/100 = 1.2 and 1.2·10²/2 = 60.
                gravity = 2 * fallHeight / Mathf.Pow(fallTime, 2);
                PlayAnimation(actionName);
                GameConfig.gameInterface.SetBloodPercent(1, 0);
                GameConfig.gameInterface.SetBloodVisible(true, false);
                break;
            case STATE_READY:
                PlayAnimation(readyName);
                break;
            case STATE_ATTACK_1:
                curSlideCount = 0;
                slideTime = 0;
                saveBackTime = slideInterval;
                // Rewinding first makes the key-frame checks in ApplyAttack1 measure from the
                // start of the clip.
                ani[attackName].time = 0;
                PlayAnimation(attackName,attackSpeed);
                // Frame ratios convert to clip seconds: a 2 s clip with key frame 30 of 60 gives 1
                // s. They are compared with AnimationState.time, so attackSpeed does not shift
                // them.
                keyFrameTime = ani[attackName].length * keyFrame.keyFrame / keyFrame.totalFrame;
                slideKeyFrameTime = ani[attackName].length * slideKeyFrame.keyFrame / slideKeyFrame.totalFrame;
                break;
            case STATE_ATTACK_2:
                // Playback continues from the key frame at normal speed, with the player strike
                // marked pending.
                ani[attackName].time = keyFrameTime;
				attackPlayerTime = ani[attackName].length * attackPlayer.keyFrame / attackPlayer.totalFrame;
                isAttackPlayer = true;
                PlayAnimation(attackName);
                // The hittable collider exists only during the charge phase.
                normalAttack.SetActive(false);
                GameConfig.gameInterface.SetBloodVisible(true, false);
                break;
            case STATE_HURT:
                PlayAnimation(hurtName);
                break;
            case STATE_DEAD:
                // Restart the two-step death: death clip first, then the dead model's clip.
                deadState = 0;
                PlayAnimation(deadName);
                break;
        }
        curTime = 0;
    }
    /// <summary>
    /// 进行逻辑判断
    /// </summary>
    public void Logic()
    {
        // Before Initalization or after Reset this does nothing.
        if(startGame){
            switch (curState) {
                case STATE_ACTION:
                    ApplyAction();
                    break;
                case STATE_READY:
                    ApplyReady();
                    break;
                case STATE_ATTACK_1:
                    ApplyAttack1();
                    break;
                case STATE_ATTACK_2:
                    ApplyAttack2();
                    break;
                case STATE_HURT:
                    ApplyHurt();
                    break;
                case STATE_DEAD:
                    ApplyDead();
                    break;
            }
        }
    }
    void ApplyAction() {
        // curTime is clamped to fallTime so the equality test below fires exactly once, at the
        // landing.
        if (curTime < fallTime) {
            curTime += Time.deltaTime;
            if (curTime >= fallTime) {
                curTime = fallTime;
            }
            float offsetY = gravity *  Mathf.Pow(curTime, 2) / 2;
            // The forward offset shrinks linearly to zero at fallTime, scaled by the player's move
            // speed and playTime.
            float speedZ = Player.self.GetMoveSpeed() * Player.self.playTime * (fallTime - curTime);
                        
            transform.localPosition = new Vector3(0, fallHeight-offsetY, speedZ);
            if (curTime == fallTime) {
                SetState(STATE_READY);
            }
        } 
    }
    void ApplyReady() {
        // totalTime here is the ready clip length set when the state was entered.
        if (curTime < totalTime) {
            curTime += Time.deltaTime;
        } else {
			//进入攻击
			SetState(STATE_ATTACK_1);
        }
    }

    /// <summary>
    /// Example with slideInterval 4 and backTime 2: after a hit slideTime restarts at 0 and
    /// saveBackTime at 4. At slideTime 6 one hit drains and the mark moves to 6; the next drains at
    /// 8. A long frame can drain several at once, never below zero.
    /// </summary>
    void ApplyAttack1() {
        //连续碰撞指定次数的话计数恢复
        if (curSlideCount > 0)
        {
            slideTime += Time.deltaTime;
            if (slideTime > slideInterval)
            {
                float offsetTime = slideTime - saveBackTime;
                if (offsetTime >= backTime) {
                    int num = (int)(offsetTime / backTime);
                    saveBackTime += backTime * num;
                    curSlideCount-=num;
                    if (curSlideCount<0)curSlideCount=0;
                    //设置进度条
                    GameConfig.gameInterface.SetBloodPercent(1.0f*curHp/maxHp, 1.0f*curSlideCount/slideCount);
                }
            }
        }
        //添加碰撞体
        if (!isBossHurt && ani[attackName].time >= slideKeyFrameTime)
        {
            // The collider and gauge appear only once the clip passes the slide key frame, and not
            // while isBossHurt marks a full hit whose event is still unhandled.
            if (!normalAttack.activeSelf)
            {
                normalAttack.SetActive(true);
                //设置进度条
                GameConfig.gameInterface.SetBloodPercent(1.0f*curHp/maxHp, 0.0f);
                GameConfig.gameInterface.SetBloodVisible(true, true);
            }
        }
        // Reaching keyFrameTime ends the charge phase whatever hits were taken.
        if (ani[attackName].time >= keyFrameTime){
			//进入下一步飞向Layer
			SetState(STATE_ATTACK_2);
		}
	}
	/// <summary>
	/// When the clip ends, ATTACK_1 clears the gauge count again.
	/// </summary>
	void ApplyAttack2(){
		//动画播放完毕
		if(!ani.isPlaying){
			//返回状态一
            SetState(STATE_ATTACK_1);
        }
        else {
			// isAttackPlayer limits the strike to one hit per ATTACK_2 pass.
			if(isAttackPlayer && ani[attackName].time >= attackPlayerTime){
				//对玩家造成伤害
                isAttackPlayer = false;
				Player.self.OnBusHurt(attack,true);
			}
		}
	}
    void ApplyHurt() {
        // Waits out the hurt clip, then restarts the charge phase with an empty gauge.
        if (curTime < totalTime)
        {
            curTime += Time.deltaTime;
        }
        else
        {
            SetState(STATE_ATTACK_1);
        }
    }

	
    void ApplyDead() 
    {
		//播放死亡动作
        if(deadState==0){
            // totalTime is the death clip length at speed 1.
            if(curTime < totalTime){
                curTime += Time.deltaTime;
            }
            else {
                deadState=1;
                livingModel.SetActive(false);
                //需要播放死亡之后的模型动作，因此关闭livingModel，激活deadModel
                deadModel.SetActive(true);
                deadAni.Play(deadAni.clip.name);
            }
        }else{
            //死亡动画播放完最后一帧
            if(!deadAni.isPlaying){
				// Reset runs only after the post-death clip has finished, so the camera returns
				// then.
				gameObject.SetActive(false);
                Reset();
            }
        }
    }

    /// <summary>
    /// 设置Boss初始化
    /// </summary>
    public void Initalization(){
        //确定当前所在的地图是否为Boss关卡
        LevelAttribute levelAttribute = RoadManager.self.levelManager.GetLevelAttribute();
        // On other level types, or once already set up, the call has no effect.
        if(levelAttribute !=null&&levelAttribute.levelType == LevelAttribute.LevelType.Type_Boss){
            if(!isChangeCamera){
                //开始Boss移动
				float curTime = fallTime;
				// This matches ApplyAction's formula at curTime 0, so the entry fall starts from
				// exactly this point.
				float speedZ = Player.self.GetMoveSpeed() * Player.self.playTime * curTime;
                transform.localPosition = new Vector3(0, fallHeight, speedZ);
                                
                livingModel.SetActive(true);
                deadModel.SetActive(false);
                normalAttack.SetActive(false);
                curHp = maxHp;
                //切换Boss状态为进入战场
                SetState(STATE_ACTION);
                //屏蔽公交车提示
                GameConfig.gameInterface.ShowBusPrompt(false);
                //改变镜头
                initPosition = smoothfollow.self.startCamera.localPosition;
                // Together with the line above, this saves the starting camera pose for Reset
                // before the fixed boss view replaces it.
                initRotation = smoothfollow.self.startCamera.localRotation;
                //初始化Boos战斗平台镜头
                smoothfollow.self.startCamera.localPosition = new Vector3(0, 84f, 130);
                smoothfollow.self.startCamera.localRotation = Quaternion.Euler(new Vector3(-9.5f,0,0));
                isChangeCamera = true;
                isBossHurt = false;
                startGame = true;
            }
        }
    }
    /// <summary>
    /// 重置Boss之前的状态
    /// </summary>
    public void Reset() {
        LevelAttribute levelAttribute = RoadManager.self.levelManager.GetLevelAttribute();
        // Outside boss levels, or if Initalization never ran, nothing is restored.
        if(levelAttribute !=null&&levelAttribute.levelType == LevelAttribute.LevelType.Type_Boss){
            if (isChangeCamera)
            {
                //重置镜头位置
                smoothfollow.self.startCamera.localPosition = initPosition;
                smoothfollow.self.startCamera.localRotation = initRotation;
                
                isChangeCamera = false;
                startGame = false;
                GameConfig.gameInterface.SetBloodVisible(false, false);
            }
        }
    }
    void OnEnable()
    {
        // The boss hears BossHurtEvent only while enabled; OnDisable removes the same handler.
        GameEventDispatcher.addListener(BossHurtEvent._TAG, OnBossHurtEvent);
    }
    void OnDisable()
    {
        GameEventDispatcher.removeListener(BossHurtEvent._TAG, OnBossHurtEvent);
    }

    /// <summary>  
    /// 播放动画
    /// </summary>  
    /// <param name="name">动画的名字</param>  
    /// <param name="speedScale">动画播放速度缩放（播放速度越大，动画总时间越小）</param>  
    void PlayAnimation(string name, float speedScale = 1.0f)
    {
		
        aniState = ani[name];
        curAniSpeed = speedScale;
		// A zero scale leaves the state's speed and totalTime unchanged. Otherwise totalTime is
		// the real playback length, e.g. a 2 s clip at speed 3 lasts about 0.67 s.
		if (speedScale!=0) {
			aniState.speed = speedScale;
			totalTime = ani[name].length / speedScale;
		}
		ani.Play(name);
	}

	//玩家攻击到了Boss
    public void OnHurt() {
        // Each hit restarts the drain timer and adds one to the gauge, capped at slideCount; only
        // the hit that fills it deals damage.
        if (curHp > 0)
        {
            slideTime = 0;
            saveBackTime = slideInterval;
            if (curSlideCount < slideCount)
            {
                curSlideCount++;
            }
            if (curSlideCount == slideCount )
            {
                normalAttack.SetActive(false);
                // Damage is the current attack plus 0 to 9, plus the wing value if the attack wing
                // is active. The double-attack item then multiplies by 1.5 and truncates, e.g. 45
                // becomes 67.
                int hp = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
                hp += UnityEngine.Random.Range(0, 10);
                if (Player.self.wingControl.CheckWingType(WingType.WING_ATTACK))
                {
                    hp += (int)Player.self.wingControl.GetWingValue();
                }
                if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK))
                {
                    hp = (int)(hp * 1.5f);
                }
                curHp -= hp;
                if (curHp <= 0)
                {
                    curHp = 0;
                }
                // OnBossHurtEvent reacts only while this flag is set.
                isBossHurt = true;
                GameEventDispatcher.dispatcherEvent(null, new BossHurtEvent());
            }
            //设置进度条
            GameConfig.gameInterface.SetBloodPercent(1.0f*curHp/maxHp, 1.0f*curSlideCount/slideCount);
        }

    }

	//接收Boss受击时间
    void OnBossHurtEvent(object sender,GameEvent evt)
    {
        // Events arriving without a pending full hit are ignored, and the flag is cleared after
        // one handling.
        if (isBossHurt)
        {
			Player.self.modelControl.HitSound();
            // curHp was already lowered in OnHurt; here only the resulting state is chosen.
            if (curHp <= 0)
            {
                SetState(STATE_DEAD);
                //Boss死亡之后增加撞击次数，因此当Boos死亡之后暂时不能获得技能攻击
                Player.self.attribute.AddEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Stone, 1);
            }
            else
            {
                SetState(STATE_HURT);
            }
            isBossHurt = false;
        }
    }

    /// <summary>
    /// 使用技能之后对Boss造成伤害
    /// </summary>
    public void OnSkillHurt(){
        // Skill damage skips the gauge, adds skillAddition, and always moves to hurt or dead.
        if (curHp > 0){
            int hp = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
            hp += UnityEngine.Random.Range(0, 10) + skillAddition;

			Player.self.modelControl.HitSound();

            curHp -= hp;
            if (curHp <= 0){
                curHp = 0;
                SetState(STATE_DEAD);
                //Boss死亡之后增加撞击次数，因此当Boos死亡之后暂时不能获得技能攻击
                Player.self.attribute.AddEnemyCount(LevelEnemyAttribute.EnemyType.Type_Enemy_Stone, 1);
            }else{
                SetState(STATE_HURT);
            }
            //设置进度条
            GameConfig.gameInterface.SetBloodVisible(true, false);
            // The gauge is shown full after a skill hit.
            GameConfig.gameInterface.SetBloodPercent(1.0f*curHp/maxHp, 1.0f);
        }
    }

    /// <summary>
    /// 检测Boss当前的状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public bool CheckState(int state) {
        return curState == state;
    }

    /// <summary>
    /// 暂停动画
    /// </summary>
    public void PauseAnimation()
    {
        if (aniState != null)
        {
            // Speed 0 freezes the current clip; ResumeAnimation restores the speed last passed to
            // PlayAnimation.
            aniState.speed = 0;
        }
    }
    /// <summary>
    /// 恢复播放动画
    /// </summary>
    public void ResumeAnimation()
    {
        if (aniState != null)
        {
            aniState.speed = curAniSpeed;
        }
    }
	
	
}
