/*
 * Drives one enemy spawn point: once the player comes within range it pulls a pooled enemy model,
 * binds its Enemy component back to this manager, and each physics tick runs it through freeze,
 * scripted action, run, knockback, fly-up and death handling. Hits arrive through OnHurt,
 * OnSkillHurt, StartFlyHurt/OnFlyHurt and PlayDeadAsSuperSkill; each changes the blood bar via
 * GameConfig.gameInterface and may end in PlayDead. EnemyFlyNormal is a small state machine owned
 * by the manager: once a hit launches the enemy, its Logic replaces the normal movement until it
 * calls PlayDead itself. EnemyDeadListener is handed to the death effect so the camera returns to
 * the player when that effect finishes.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {
    /// <summary>
    /// Shared by every spawn point because it is static; nothing shown here reads or writes it.
    /// </summary>
    public static int enemyLevel;
    public static int preEnemyLevel;
    public EnemyType enemyType;
    public string[] enemysTag;
    public int roadIndex;
    public bool isActionMode;
    /// <summary>
    /// Candidate scripted actions; EnemyReset picks one at random and uses its enum value as an
    /// index into the model's actionActiveCollider array.
    /// </summary>
    public EnemyActionMode[] actionMode;
    private int enemyIndex;
    private int hitPoint;
    private int experience;
    [HideInInspector]
    public bool curActionMode;
    public int power;
    private Transform trans;
    private GameObject curEnemy;
    private string animationName;
    private bool isDead;
    [HideInInspector]
    public Enemy enemy;
    [HideInInspector]
    public bool isCanJumpAttack;
    [HideInInspector]
    public Vector3 startPosition;
    private ParticleSystem[] particles;
    private bool isFlyHurt;
    private bool isFlyStay;
    private float flyStayTime;
    private float jumpTime;
    private float preHeight;
    private float curDistance;
    /// <summary>
    /// Set in StartFlyHurt from the positions along both forward axes; nothing shown here reads it
    /// afterwards.
    /// </summary>
    private float startDistance;
    private float playerDistance;
    private float curEnemyHeight;
    private bool isPressed;
    [HideInInspector]
    public bool isPlayHitSound;
    private bool isJumpDead;
    private int hurtCount;
    private bool isCrossPlayer;
    private float curAttackTime;
    private Vector3 lookPosition;
    private bool resetLookPosition;
    private bool isEnemyHurt;
    private bool isVisible;
    private bool isJumpTutorial;
    private bool isTutorialEnemy;
    /// <summary>
    /// Static, so only the first enemy launched by a jump attack in the whole scene sets
    /// isFirstJumpEnemy; Reset does not clear it.
    /// </summary>
    public static bool isFirstJumpEnemyTutorial;
    private bool isFirstJumpEnemy;
    private bool isTutorialAgain;
    private float curHurtTime;
    private bool isForzenEffect;
    private float curForzenTime;
    private float totalForzenTime;
    private bool isActive;
    public bool isNormalHurt;
    private float curNormalHurtTime;
    private Vector3 startNormalHurtPos;
    private Transform curDeadTrans;
    [HideInInspector]
    public bool isPlayAction;
    private bool playSound = true;
    private EnemyFlyNormal enemyFlyNormal;

    /// <summary>
    /// Level used by ChanageEnemyLevel to derive power and hit points; set through
    /// SetNewEnemyLevel.
    /// </summary>
    private int curEnemyLevel;
    /// <summary>
    /// Seconds since PlayDead; after 0.4 s FixedUpdate hides the blood bar.
    /// </summary>
    private float curDeadTime;

    [HideInInspector]
    public bool isFlyNormal;
    [HideInInspector]
    public bool isFlyNormalNotAttack;
    [HideInInspector]
    public bool isFlyNormalNotFly;
    public enum EnemyType {
        TYPE_STAND = 0,
        TYPE_RUN = 1
    }
    public enum EnemyActionMode {
        ActionMode_Near = 0,
        ActionMode_Center = 1,
        ActionMode_Far = 2
    }
    /// <summary>
    /// Caches the spawn transform and creates the fly state machine once; Reset on the state
    /// machine depends on it already existing.
    /// </summary>
    void Awake() {
        trans = transform;
        startPosition = transform.localPosition;
        enemyFlyNormal = new EnemyFlyNormal(this);
    }
    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so every timer below advances
    /// once per physics step. The branches are exclusive and checked in priority order: dead, not
    /// yet spawned, frozen, scripted action, then normal behaviour.
    /// </summary>
    void FixedUpdate() {
        if (Player.self == null || Player.self.CheckGameUIPause()) return;
        if (Player.self.CheckGamePauseWithoutPlayerDead() || isJumpTutorial) return;
        if (isDead) {
            // Counts up to 0.4 s after death, then hides the blood bar so it stays visible briefly
            // while the death starts.
            if (curDeadTime < 0.4f) {
                curDeadTime += Time.deltaTime;
            } else {
                if (enemy.blood != null && enemy.blood.gameObject.activeSelf) {
                    enemy.blood.gameObject.SetActive(false);
                }
            }
            // Bomb enemies skip waiting for their death clip. Switching relive off makes
            // EnablePrefab run once, because the next tick finds relive inactive.
            if (!enemy.animation.isPlaying || curEnemy.CompareTag("bomb")) {
                if (enemy.deadEffect != null)
                {
                    if (enemy.relive.activeSelf) {
                        enemy.relive.SetActive(false);
                        EnablePrefab();
                    }
                } else {
                    if (!CheckRenderersVisible()) {
                        gameObject.SetActive(false);
                    }
                }
            }
        } else {
            if (!isVisible) {
                // Spawns lazily: the pooled model is fetched only when the player gets closer than
                // enemyVisibleDistance, and only once because isVisible then stays true until
                // Reset.
                if (Vector3.Distance(trans.position, Player.self.transform.position) < Player.self.enemyVisibleDistance) {
                    if (curEnemy == null) {
                        isVisible = true;
                        CreateNewEnemy();
                        EnemyIsVisible();
                    }
                }
            } else if (isForzenEffect) {
                // The freeze timer restarts on each SetForzenEffect call. For a 2 s freeze, the
                // flag clears after about 2 s of steps, and the next line then hides the ice
                // object.
                if (curForzenTime < totalForzenTime) {
                    curForzenTime += Time.deltaTime;
                } else {
                    isForzenEffect = false;
                }
                if (enemy.forzen != null && enemy.forzen.activeSelf != isForzenEffect) {
                    // Animation is paused only when the ice object is turned on. It is resumed
                    // later by ResumeAnimation in the normal branch or in PlayDead.
                    if (isForzenEffect) enemy.PauseAnimation();
                    enemy.forzen.SetActive(isForzenEffect);
                }
            } else if (isPlayAction) {
                if (enemy.animation.IsPlaying(enemy.actionName)) {
                    // The cast to float keeps this from being integer division. For keyframe 12 of
                    // 30, the attack collider turns on once the clip passes 0.4 of its length.
                    if (enemy.animation[enemy.actionName].normalizedTime >= (float)enemy.actionKeyFrame / enemy.totalActionFrame) {
                        isPlayAction = false;
                        enemy.normalAttack.SetActive(true);
                    }
                }
            } else {
                // The enemy freezes in place during a super skill or after the player dies.
                if (Player.self.superSkillStatus > 0 || Player.self.m_playerState == PlayerState.dead) return;
                if (isFlyHurt) {
                    // While waiting for OnFlyHurt, isEnemyHurt stays true and the clip is held
                    // stopped. OnFlyHurt clears the flag and starts the fly-hurt clip.
                    if (enemy.animation.isPlaying && isEnemyHurt) {
                        enemy.animation.Stop();
                    }
                } else {
                    // While any enemy is being flown by a jump attack, the others pause their
                    // animation and skip movement this step.
                    if (Player.self.hasFlyEnemy || isForzenEffect) {
                        enemy.PauseAnimation();
                        return;
                    }
                    enemy.ResumeAnimation();
                    if (!enemy.animation.isPlaying && !isFlyNormal) {
                        PlayAnimation(enemy.runName);
                    }
                }
                // A true result means a fly-up state owns the enemy's position this step, so
                // knockback and running must not also move it.
                if (enemyFlyNormal.Logic()) return;
                if (isNormalHurt) {
                    float downSpeed;
                    if (curNormalHurtTime < enemy.hurtTime) {
                        curNormalHurtTime += Time.deltaTime;
                        if (curNormalHurtTime > enemy.hurtTime) {
                            curNormalHurtTime = enemy.hurtTime;
                        }
                        float g, v0;
                        // The arc peaks at hurtTime/2 and comes back to zero at hurtTime. With
                        // hurtHeight 1 and hurtTime 1: v0 = 4 and g = -8. At t = 0.5 the height is
                        // 2 - 1 = 1, and at t = 1 it is 4 - 4 = 0.
                        v0 = enemyFlyNormal.GetStartSpeed(enemy.hurtHeight, enemy.hurtTime / 2);
                        g = enemyFlyNormal.GetGravity(enemy.hurtHeight, enemy.hurtTime / 2);
                        downSpeed = v0 * curNormalHurtTime + g * Mathf.Pow(curNormalHurtTime, 2) / 2;
                    } else {
                        downSpeed = 0;
                        PlayAnimation(enemy.runName);
                        isNormalHurt = false;
                    }
                    // The position is rebuilt from the stored start each step rather than added
                    // to. The enemy slides hurtDistance along the player's forward over hurtTime
                    // while following the vertical arc.
                    enemy.transform.localPosition = startNormalHurtPos + Player.self.transform.forward * curNormalHurtTime * enemy.hurtDistance / enemy.hurtTime + enemy.transform.up * downSpeed;
                } else if (isActive && animationName != null && animationName.Equals(enemy.runName)) {
                    enemy.transform.Translate(Vector3.forward * Time.deltaTime * enemy.runSpeed);
                    if (!CheckRenderersVisible()) {
                        Recycle();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Points the camera at the enemy's head when it has one, and applies the enemy's time scale,
    /// mirroring it on the player.
    /// </summary>
    private void StartCameraMove() {
        if (enemy.headTrans != null) {
            smoothfollow.self.SetCameraPosition(enemy.headTrans);
        }
        Time.timeScale = enemy.timeScale;
        Player.self.curTimeScale = Time.timeScale;
    }
    /// <summary>
    /// Called back through EnemyDeadListener when the jump-death effect finishes.
    /// </summary>
    public void EndCameraMove() {
        smoothfollow.self.SetCameraPosition(Player.self.m_headTransform);
    }
    /// <summary>
    /// Clears all per-spawn flags and counters so a pooled spawn point can be reused. The pooled
    /// model, level and stats stay as they are; those come from CreateNewEnemy and EnemyReset.
    /// </summary>
    public void Reset() {
        isDead = false;
        isFlyHurt = false;
        IsPressed = false;
        playSound = true;
        isPlayHitSound = false;
        isJumpDead = false;
        isCrossPlayer = false;
        isEnemyHurt = false;
        isVisible = false;
        isCanJumpAttack = false;
        isJumpTutorial = false;
        isTutorialEnemy = false;
        isFirstJumpEnemy = false;
        isForzenEffect = false;
        isActive = false;
        isPlayAction = false;
        isFlyNormalNotAttack = false;
        isFlyNormalNotFly = false;
        isFlyNormal = false;
        isNormalHurt = false;

        hurtCount = 0;
        curAttackTime = 0;
        curHurtTime = 0;
        enemyFlyNormal.Reset();
    }
    /// <summary>
    /// Prepares a freshly fetched model. Stats and blood come first, then collider and animation
    /// mode, then every effect child is turned off so death and attack effects start hidden.
    /// </summary>
    private void EnemyReset() {
        ChanageEnemyLevel();
        // Action mode is possible only for models tagged "shigui" on a spawn point with
        // isActionMode set. Bombs always show relive; other enemies show it only outside action
        // mode.
        curActionMode = curEnemy.CompareTag("shigui") ? isActionMode : false;
        enemy.relive.SetActive(curEnemy.CompareTag("bomb") ? true : !curActionMode);
        if (enemy.enemyAppear != null) {
            enemy.enemyAppear.model.SetActive(false);
        }
        if (curActionMode) {
            int r = Random.Range(0, actionMode.Length);
            // The enum value is the collider index. For example, ActionMode_Far (2) turns on only
            // actionActiveCollider[2].
            int index = (int)(actionMode[r]);

            enemy.normalActiveCollider.SetActive(false);
            for (int i = 0; i < enemy.actionActiveCollider.Length; i++) {
                enemy.actionActiveCollider[i].SetActive(i == index);
            }
            if (enemy.blood != null) {
                if (enemy.blood.gameObject.activeSelf) {
                    enemy.blood.gameObject.SetActive(false);
                }
            }
        } else {
            enemy.normalActiveCollider.SetActive(true);
            for (int i = 0; i < enemy.actionActiveCollider.Length; i++) {
                enemy.actionActiveCollider[i].SetActive(false);
            }
            PlayAnimation(enemy.runName);
            if (enemy.blood != null) {
                if (!enemy.blood.gameObject.activeSelf) {
                    enemy.blood.gameObject.SetActive(true);
                }
            }
        }
        enemy.deadEffect.SetActive(false);
        if (enemy.jumpAttack != null && enemy.jumpAttack.activeSelf) {
            enemy.jumpAttack.SetActive(false);
        }
        enemy.normalAttack.SetActive(false);
        if (enemy.warnEffect != null && !enemy.warnEffect.activeSelf) {
            enemy.warnEffect.SetActive(true);
        }
        if (enemy.forzen != null) {
            enemy.forzen.SetActive(false);
        }

        // Turns off each death variant so EnablePrefab can turn on just the one for this death.
        EnemyDeadMode mode = enemy.deadEffect.GetComponent<EnemyDeadMode>();
        if (mode.groundAniDead != null && mode.groundAniDead.activeSelf) {
            mode.groundAniDead.SetActive(false);
        }
        if (mode.groundDead != null && mode.groundDead.activeSelf) {
            mode.groundDead.SetActive(false);
        }
        if (mode.jumpDead != null && mode.jumpDead.activeSelf) {
            mode.jumpDead.SetActive(false);
        }
        if (enemy.enemyAppear != null) {
            enemy.enemyAppear.Reset();
        }
    }
    /// <summary>
    /// Ignored while a scripted action is playing in action mode. Otherwise it starts or restarts
    /// the freeze timer, and FixedUpdate shows the ice and pauses the animation.
    /// </summary>
    public void SetForzenEffect(float time) {
        if (curActionMode && isPlayAction) return;
        isForzenEffect = true;
        curForzenTime = 0f;
        totalForzenTime = time;
    }
    public bool IsForzenEffect() {
        return isForzenEffect;
    }
    public bool IsFlyHurt {
        get {
            return isFlyHurt;
        }
    }
    public void SetEnemyIsActive() {
        isActive = true;
    }
    /// <summary>
    /// Rolls the jump-attack chance: jumpPercentage 30 passes when Random.Range(0,100) gives 0 to
    /// 29. Returns the roll result even when a fly is already running, so true does not always mean
    /// a new fly started.
    /// </summary>
    public bool StartFlyHurt() {
        bool isCanFlyHurt = (enemy.jumpAttack != null && !isForzenEffect && isCanJumpAttack && Random.Range(0, 100) < enemy.jumpPercentage);
        if (!isFlyHurt && isCanFlyHurt) {
            enemy.normalAttack.SetActive(false);
            StartCameraMove();
            isFlyHurt = true;
            isFlyStay = false;
            flyStayTime = 0;
            jumpTime = 0;
            preHeight = 0;
            curDistance = 0;
            playerDistance = 0;
            isEnemyHurt = true;
            // Marks the player as starting a fly; EnemyDeadListener later clears hasFlyEnemy.
            Player.self.hasFlyEnemyStart = true;
            startDistance = Vector3.Distance(-transform.forward * transform.position.z, Player.self.transform.forward * Player.self.transform.position.z);
            enemy.blood.gameObject.SetActive(false);
            if (!isFirstJumpEnemyTutorial) {
                isFirstJumpEnemyTutorial = true;
                isFirstJumpEnemy = true;
            }
            Player.self.attribute.FlyEnemyCount++;
        }
        return isCanFlyHurt;
    }
    /// <summary>
    /// Called when the flown enemy is struck. Clearing isEnemyHurt lets FixedUpdate stop holding
    /// the animation still, so the fly-hurt clip plays.
    /// </summary>
    public void OnFlyHurt() {
        hurtCount++;
        isJumpTutorial = false;
        Player.self.modelControl.HitSound();
        if (!enemy.flyHurtName.Equals("")) {
            enemy.animation.Stop();
            PlayAnimation(enemy.flyHurtName);
        }
        curAttackTime = 0f;
        isEnemyHurt = false;

        // Only the scene's first flown enemy resets the tutorial timer and clears the tip shown to
        // the player.
        if (isFirstJumpEnemy) {
            curHurtTime = 0;
            isTutorialAgain = true;
            GameConfig.gameInterface.SetTipsShowIndex(-1);
        }
    }

    /// <summary>
    /// Skill damage with a fixed amount. An enemy without a blood bar is only flagged dead, with no
    /// death animation, coins or kill counting. Death here is decided by UpdateBlood's result for a
    /// zero-damage call and gives no experience.
    /// </summary>
    public void OnSkillHurt(int lostBlood, float x, float y) {
        if (enemy.blood == null) {
            isDead = true;
            return;
        }
        if (GameConfig.gameInterface.GetBloodValue(enemy.blood) > 0) {
            GameConfig.gameInterface.SetBloodValue(enemy.blood, GameConfig.gameInterface.GetBloodValue(enemy.blood) - lostBlood);

            GameConfig.ShowLostLifeUI(new Vector3(x, y, 0f), lostBlood);
            StopAnimation();
            PlayAnimation(Random.Range(0, 2) == 0 ? enemy.leftHurtName : enemy.rightHurtName);
            if (GameConfig.gameInterface.UpdateBlood(enemy.blood, 0)) {
                CreateCoin(enemy.transform.position);
                PlayDead(true, false);
            }
        }
    }

    /// <summary>
    /// Returns false only when the hit launched the enemy into a fly-up or killed it. It returns
    /// true otherwise, including hits ignored because blood is already zero or a knockback is still
    /// playing.
    /// </summary>
    public bool OnHurt(bool isLeft, float x, float y, Vector3 hitPoint) {
        if (GameConfig.gameInterface.GetBloodValue(enemy.blood) > 0 && !isNormalHurt) {
            Player.self.attack();
            Player.self.modelControl.HitSound();
            int attack = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
            // Adds a random 0 to 9, then wing and item bonuses, truncating each time. For example,
            // 40 + 7 = 47, plus a wing value of 10 gives 57, and the 1.5 multiplier gives 85.
            attack += Random.Range(0, 10);

            if (Player.self.wingControl.CheckWingType(WingType.WING_ATTACK)) {
                attack += (int)Player.self.wingControl.GetWingValue();
            }

            if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK)) {
                attack = (int)(attack * 1.5f);
            }

            GameConfig.ShowLostLifeUI(new Vector3(x, y, 0f), attack);
            if (GameConfig.gameInterface.UpdateBlood(enemy.blood, attack)) {
                // A fly-up is rolled only when UpdateBlood returns true, the enemy is not frozen,
                // and the spawn point has not blocked flying. On success the enemy's position is
                // taken over by enemyFlyNormal.
                if (!isFlyNormalNotFly && !isForzenEffect) {
                    isFlyNormal = Random.Range(0, 100) < enemy.flyUpPercentage;
                    if (isFlyNormal) {
                        GameConfig.ShowComboAttackUI();
                        enemyFlyNormal.OnStart();
                        CreateCoin(hitPoint);
                        return false;
                    }
                }
            }
            StopAnimation();
            PlayAnimation(isLeft ? enemy.leftHurtName : enemy.rightHurtName);
            // An exact zero kills with experience. Otherwise a positive hurtDistance starts the
            // knockback arc, with the enemy turned to face the player.
            if (GameConfig.gameInterface.GetBloodValue(enemy.blood) == 0) {
                CreateCoin(hitPoint);
                PlayDead(true, true);
                return false;
            } else {
                GameConfig.CreateBloodEffect(hitPoint);
                if (enemy.hurtDistance > 0) {
                    isNormalHurt = true;
                    curNormalHurtTime = 0;
                    startNormalHurtPos = enemy.transform.localPosition;
                    enemy.transform.forward = -Player.self.transform.forward;
                }
            }
        }
        return true;
    }

    public void OnFlyHurtNormal(Vector3 hitPoint) {

    }

    /// <summary>
    /// Kills outright during a super skill, but only if the enemy still has blood, so repeated
    /// calls do nothing. No experience is given.
    /// </summary>
    public void PlayDeadAsSuperSkill() {
        if (GameConfig.gameInterface.GetBloodValue(enemy.blood) > 0) {
            GameConfig.gameInterface.SetBloodValue(enemy.blood, 0);
            CreateCoin(enemy.transform.position);
            Player.self.modelControl.HitSound();
            PlayDead(true);
        }
    }

    /// <summary>
    /// Drops 1 to 3 coins at random points inside the attack collider's bounds, using only its
    /// lower half for height. With center y 1 and extent 0.5, y falls in [0.5, 1).
    /// </summary>
    private void CreateCoin(Vector3 position) {
        Bounds bounds = enemy.normalAttack.transform.Find("collider").GetComponent<Collider>().bounds;
        int coinCount = Random.Range(1, 4);
        for (int i = 0; i < coinCount; i++) {
            float x = Random.Range(bounds.center.x - bounds.extents.x, bounds.center.x + bounds.extents.x);
            float y = Random.Range(bounds.center.y - bounds.extents.y, bounds.center.y);
            float z = Random.Range(bounds.center.z - bounds.extents.z, bounds.center.z + bounds.extents.z);
            GameConfig.CreateOneCoin(new Vector3(x, y, z));
        }
    }

    public bool IsPressed {
        get {
            return isPressed;
        }
        set {
            isPressed = value;
        }
    }
    /// <summary>
    /// True once the stay timer reaches stayTime; tutorial enemies wait an extra addStayTime.
    /// </summary>
    public bool CheckFlyDown() {
        float tutorialStayTime = isTutorialEnemy ? enemy.addStayTime : 0;
        return !isFlyStay && flyStayTime >= (enemy.stayTime + tutorialStayTime);
    }
    /// <summary>
    /// The new level takes effect in the next EnemyReset, through ChanageEnemyLevel.
    /// </summary>
    public void SetNewEnemyLevel(int level) {
        curEnemyLevel = level;
        Reset();
    }
    /// <summary>
    /// Returns any previous model to the pool, then takes a random tag's pooled object and gives it
    /// this spawn point's position, rotation and scale under the shared enemy parent.
    /// </summary>
    private void CreateNewEnemy() {
        if (curEnemy != null) {
            ObjectPool.self.addObject(curEnemy);
        }
        enemyIndex = Random.Range(0, enemysTag.Length);
        curEnemy = ObjectPool.self.getObject(enemysTag[enemyIndex]);
        curEnemy.transform.parent = GameControl.enemys.transform;
        curEnemy.transform.position = transform.position;
        curEnemy.transform.rotation = transform.rotation;
        curEnemy.transform.localScale = transform.localScale;
    }
    /// <summary>
    /// Stats are frozen once dead. The blood bar refill needs an active model, which holds when
    /// called from EnemyReset because EnemyIsVisible activates the model first.
    /// </summary>
    public void ChanageEnemyLevel() {
        if (isDead)
        {
            return;
        }
        power = GameConfig.GetAttackPower(curEnemyLevel);
        hitPoint = GameConfig.GetMaxHitpoint(curEnemyLevel);
        experience = 7;

        if (enemy.blood != null && curEnemy.activeSelf) {
            GameConfig.gameInterface.ResetBlood(enemy.blood, hitPoint, curEnemyLevel);
        }
    }
    /// <summary>
    /// The Enemy component must be cached and linked back before EnemyReset, which reads it
    /// throughout.
    /// </summary>
    private void EnemyIsVisible() {
        curEnemy.SetActive(true);
        enemy = curEnemy.GetComponent<Enemy>();
        enemy.manager = this;
        EnemyReset();
    }
    /// <summary>
    /// Moves a living enemy back to its spawn pose after the player revives.
    /// </summary>
    public void ResetOnPlayerRevive() {
        if (curEnemy != null && !isDead) {
            curEnemy.transform.position = transform.position;
            curEnemy.transform.rotation = transform.rotation;
        }
    }
    /// <summary>
    /// Hands the model back to the pool, deactivates this spawn point and breaks the model's link
    /// to it.
    /// </summary>
    public void Recycle() {
        if (curEnemy != null) {
            ObjectPool.self.addObject(curEnemy);
            gameObject.SetActive(false);
            curEnemy = null;
            if (enemy != null && enemy.manager != null) {
                enemy.manager = null;
            }
        }
    }
    /// <summary>
    /// Ignored for an empty name or while frozen, so a frozen enemy keeps its pose. The recorded
    /// name is what FixedUpdate checks to decide whether the enemy runs. "yelang" models are raised
    /// 3 units only while running.
    /// </summary>
    public void PlayAnimation(string animationName) {
        if (animationName.Equals("") || isForzenEffect) return;
        this.animationName = animationName;
        enemy.animation.Play(animationName);

        if (curEnemy.CompareTag("yelang")) {
            if (animationName.Equals(enemy.runName)) {
                enemy.model.transform.localPosition = new Vector3(0, 3, 0);
            } else {
                enemy.model.transform.localPosition = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// Clip length at normal speed; callers divide by the clip speed when they need real playing
    /// time.
    /// </summary>
    public float GetAnimationTime(string animationName) {
        return enemy.animation[animationName].length;
    }
    public void StopAnimation() {
        if (enemy.animation.isPlaying) {
            enemy.animation.Stop();
        }
    }
    public bool CheckDead() {
        return isDead;
    }
    /// <summary>
    /// Runs once per life because isDead guards it. During a fly-up a normal death is undone at
    /// once, so a launched enemy dies only through EnemyFlyNormal's dead state, which passes false
    /// and takes the fly-death clip.
    /// </summary>
    public void PlayDead(bool isNormalDead, bool haveExp = false) {
        if (isDead) return;
        enemy.ResumeAnimation();
        isDead = true;
        curDeadTime = 0;
        isPressed = false;
        if (enemy.blood != null && GameConfig.gameInterface.GetBloodValue(enemy.blood) > 0) {
            GameConfig.gameInterface.SetBloodValue(enemy.blood, 0);
        }
        enemy.normalAttack.SetActive(false);
        isForzenEffect = false;
        if (enemy.forzen != null) {
            enemy.forzen.SetActive(false);
        }
        curDeadTrans = null;
        if (isNormalDead) {
            if (isFlyNormal) {
                isDead = false;
                return;
            }
            if (enemy.deadTrans != null && enemy.deadTrans.Length > 0) {
                // Beyond deadDistance either death clip may play, each paired with deadTrans[0] or
                // [1]; up close it is always die1 with deadTrans[0].
                float distance = Vector3.Distance(Player.self.transform.position, curEnemy.transform.position);
                if (distance > enemy.deadDistance) {
                    bool isDie1 = Random.Range(0, 2) == 0;
                    PlayAnimation(isDie1 ? enemy.die1Name : enemy.die2Name);
                    curDeadTrans = isDie1 ? enemy.deadTrans[0] : enemy.deadTrans[1];
                } else {
                    PlayAnimation(enemy.die1Name);
                    curDeadTrans = enemy.deadTrans[0];
                }
            }
        } else {
            if (!enemy.flyDeadName.Equals("")) {
                PlayAnimation(enemy.flyDeadName);
                curDeadTrans = enemy.deadTrans[2];
            }
        }
        // Bombs give no combo, experience or kill count. Experience is withheld while a skill is
        // playing.
        if (!curEnemy.CompareTag("bomb")) {
            if (!isFlyNormal) {
                GameConfig.ShowComboAttackUI();
            }
            if (haveExp && !Player.self.skillManager.playSkill) {
                GameConfig.AddSkillExperience(experience);
            }
            if (curEnemy.CompareTag("shigui")) {
                Player.self.attribute.ShiguiCount++;
            } else if (curEnemy.CompareTag("shuguai")) {
                Player.self.attribute.ShuguaiCount++;
            } else if (curEnemy.CompareTag("yelang")) {
                Player.self.attribute.WolfCount++;
            }
        }
    }

    /// <summary>
    /// While the player carries a flown enemy, touch damage applies only to that enemy.
    /// </summary>
    public bool CheckEnmeyHurtOnTouch() {
        if (Player.self.hasFlyEnemy) {
            return isFlyHurt;
        }

        return true;
    }

    /// <summary>
    /// True if any renderer is drawn by any camera. Running enemies are recycled and dead ones
    /// hidden when this turns false.
    /// </summary>
    private bool CheckRenderersVisible() {
        for (int i = 0; i < enemy.renderers.Length; i++) {
            if (enemy.renderers[i] != null && enemy.renderers[i].isVisible) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Collects the particle systems under this spawn point anew each call, stops and clears any
    /// that are playing, then restarts them all looping.
    /// </summary>
    public void PlayParticle() {
        particles = transform.GetComponentsInChildren<ParticleSystem>();
        StopParticle();
        for (int i = 0; i < particles.Length; i++) {
            if (particles[i] != null) {
                particles[i].loop = true;
                particles[i].Play();
            }
        }
    }
    /// <summary>
    /// Depends on PlayParticle having filled particles first.
    /// </summary>
    public void StopParticle() {
        for (int i = 0; i < particles.Length; i++) {
            if (particles[i] != null && particles[i].isPlaying) {
                particles[i].Stop();
                particles[i].Clear();
            }
        }
    }
    /// <summary>
    /// Turns on the death effect. A jump death gets a listener that restores the camera; a ground
    /// death is placed at the chosen dead transform, or at the model when none was set.
    /// </summary>
    public void EnablePrefab() {
        enemy.deadEffect.SetActive(true);
        EnemyDeadMode prefab = enemy.deadEffect.GetComponent<EnemyDeadMode>();
        EnemyParticleDead particleDead;
        if (isJumpDead) {
            prefab.jumpDead.SetActive(true);
            particleDead = prefab.jumpDead.GetComponent<EnemyParticleDead>();
            particleDead.SetEnemyDeadListener(new EnemyDeadListener(this), enemy);
            particleDead.Reset();
        } else {
            prefab.groundDead.transform.position = (curDeadTrans != null ? curDeadTrans.position : curEnemy.transform.position);
            prefab.groundDead.SetActive(true);
            particleDead = prefab.groundDead.GetComponent<EnemyParticleDead>();
            if (prefab.groundAniDead != null) {
                prefab.groundAniDead.SetActive(true);
                particleDead.SetAnimation(prefab.groundAniDead.GetComponent<Animation>(), enemy);
            } else {
                particleDead.SetAnimation(null, enemy);
            }
            particleDead.Reset();
        }
    }
}

/// <summary>
/// Bridges the death effect's completion back to the manager: it restores the player camera and
/// clears the player's flown-enemy flag.
/// </summary>
public class EnemyDeadListener : IEnemyDeadListener {
    private EnemyManager manager;
    public EnemyDeadListener(EnemyManager manager) {
        this.manager = manager;
    }

    public void callback() {
        manager.EndCameraMove();
        Player.self.hasFlyEnemy = false;
    }

}

/// <summary>
/// Fly-up sequence for an enemy launched by a normal hit. Logic advances the current state each
/// physics step and moves the model from initPosition. A state's timer running out leads to fall,
/// and fall leads to dead, which hands off to PlayDead.
/// </summary>
public class EnemyFlyNormal {
    private const int STATE_NONE = 0;
    private const int STATE_UP = 1;
    private const int STATE_STAY = 2;
    private const int STATE_HURT = 3;
    private const int STATE_FALL = 4;
    private const int STATE_DEAD = 5;
    private int curState;
    private float time;
    private float totalTime;
    private float fallTime;
    private float totalFallTime;
    private bool canAttack;
    private float curflyHurtTime;
    private EnemyManager manager;
    private Vector3 initPosition;
    public EnemyFlyNormal(EnemyManager manager) {
        this.manager = manager;
    }
    public void Reset() {
        curState = STATE_NONE;
        canAttack = false;
        curflyHurtTime = 0;
        fallTime = 0;
    }
    /// <summary>
    /// Drops the raised "yelang" run offset before flying, then stores the base from which every
    /// later position is computed.
    /// </summary>
    public void OnStart() {
        if (manager.enemy.CompareTag("yelang")) {
            manager.enemy.model.transform.localPosition = Vector3.zero;
        }
        SetState(STATE_UP);
        initPosition = manager.enemy.transform.localPosition;
    }
    public void OnHurt() {
        SetState(STATE_HURT);
    }
    public bool CheckEnemyCanAttack() {
        return canAttack;
    }
    /// <summary>
    /// Each state sets its own timer length. Up lasts the clip length divided by clip speed, so a
    /// 1.2 s clip at speed 2 rises for 0.6 s.
    /// </summary>
    private void SetState(int newState) {
        curState = newState;
        if (curState == STATE_UP) {
            manager.PlayAnimation(manager.enemy.flyUpName);
            time = 0;
            totalTime = manager.GetAnimationTime(manager.enemy.flyUpName) / manager.enemy.animation[manager.enemy.flyUpName].speed;
            manager.enemy.warnEffect.SetActive(false);
            if (manager.enemy.blood != null) {
                manager.enemy.blood.gameObject.SetActive(false);
            }
        } else if (curState == STATE_STAY) {
            canAttack = true;
            manager.PlayAnimation(manager.enemy.flyStayName);
            time = 0;
            totalTime = manager.GetAnimationTime(manager.enemy.flyStayName) + manager.enemy.startStayTime;
        } else if (curState == STATE_HURT) {
            manager.StopAnimation();
            manager.PlayAnimation(manager.enemy.flyHurtName);
            time = 0;
            totalTime = manager.GetAnimationTime(manager.enemy.flyHurtName);
        } else if (curState == STATE_FALL) {
            manager.PlayAnimation(manager.enemy.fallName);
            totalFallTime = manager.GetAnimationTime(manager.enemy.fallName) / manager.enemy.animation[manager.enemy.fallName].speed;
        } else if (curState == STATE_DEAD) {
            canAttack = false;
            manager.PlayDead(false, true);
        }
    }
    /// <summary>
    /// Returns false in the none and dead states so FixedUpdate resumes its own movement.
    /// </summary>
    public bool Logic() {
        if (curState == STATE_UP) {
            ApplyFlyUp();
        } else if (curState == STATE_STAY) {
            ApplyFlyStay();
        } else if (curState == STATE_HURT) {
            ApplyFlyHurt();
        } else if (curState == STATE_FALL) {
            ApplyFall();
        } else {
            return false;
        }
        return true;
    }
    private void ApplyFlyUp() {
        if (time < totalTime) {
            time += Time.deltaTime;
            float downSpeed;
            if (time < totalTime) {
                // The arc reaches flyHeight exactly at totalTime with zero vertical speed. With
                // height 2 and time 0.5: v0 = 8 and g = -16, giving 1.5 at 0.25 s and 2 at 0.5 s.
                downSpeed = GetStartSpeed(manager.enemy.flyHeight, totalTime) * time + GetGravity(manager.enemy.flyHeight, totalTime) * Mathf.Pow(time, 2) / 2;
            } else {
                downSpeed = manager.enemy.flyHeight;
            }
            manager.enemy.transform.localPosition = initPosition + manager.enemy.transform.up * downSpeed;
            if (Player.self.curSpeed > 0) {
                // Shifting initPosition by the same amount keeps the backward drift, since the
                // next step rebuilds the position from that base.
                manager.enemy.transform.localPosition += -manager.enemy.transform.forward * (Time.deltaTime * manager.enemy.backSpeed + Player.self.curSpeed);
                initPosition += -manager.enemy.transform.forward * (Time.deltaTime * manager.enemy.backSpeed + Player.self.curSpeed);
            }
        }
        else {
            SetState(STATE_FALL);
        }
    }
    private void ApplyFlyStay() {
        if (time < totalTime) {
            time += Time.deltaTime;
            if (Player.self.curSpeed > 0) {
                manager.enemy.transform.localPosition += -manager.enemy.transform.forward * (Time.deltaTime * manager.enemy.backSpeed + Player.self.curSpeed);
                initPosition += -manager.enemy.transform.forward * (Time.deltaTime * manager.enemy.backSpeed + Player.self.curSpeed);
            }
        }
        else {
            SetState(STATE_FALL);
        }
    }
    private void ApplyFlyHurt() {
        if (time < totalTime) {
            time += Time.deltaTime;
            if (Player.self.curSpeed > 0) {
                manager.enemy.transform.localPosition += -manager.enemy.transform.forward * (Time.deltaTime * manager.enemy.backSpeed + Player.self.curSpeed);
                initPosition += -manager.enemy.transform.forward * (Time.deltaTime * manager.enemy.backSpeed + Player.self.curSpeed);
            }
            // The hurt time adds up over every hit and is cleared only by Reset. Once it reaches
            // flyStayTime the enemy can no longer be attacked and falls.
            curflyHurtTime += Time.deltaTime;
            if (curflyHurtTime >= manager.enemy.flyStayTime) {
                canAttack = false;
                SetState(STATE_FALL);
            }
        }
        else {
            SetState(STATE_FALL);
        }
    }
    private void ApplyFall() {
        if (fallTime < totalFallTime) {
            fallTime += Time.deltaTime;
            float downSpeed;
            if (fallTime < totalFallTime) {
                // Falls from rest through flyHeight in totalFallTime. With height 3 and time 1, g
                // = -6, so at 0.5 s the drop is -0.75 and the height is 2.25.
                downSpeed = GetGravity(manager.enemy.flyHeight, totalFallTime) * Mathf.Pow(fallTime, 2) / 2;
            } else {
                downSpeed = -manager.enemy.flyHeight;
            }
            manager.enemy.transform.localPosition = initPosition + manager.enemy.transform.up * (manager.enemy.flyHeight + downSpeed);
            if (Player.self.curSpeed > 0) {
                manager.enemy.transform.localPosition += -manager.enemy.transform.forward * (Time.deltaTime * manager.enemy.backSpeed + Player.self.curSpeed);
                initPosition += -manager.enemy.transform.forward * (Time.deltaTime * manager.enemy.backSpeed + Player.self.curSpeed);
            }
        }
        else {
            SetState(STATE_DEAD);
        }
    }
    /// <summary>
    /// Works out to 2·height/time, the launch speed that makes the velocity zero exactly at time.
    /// </summary>
    public float GetStartSpeed(float height, float time) {
        return (height / time) - (GetGravity(height, time) * time / 2);
    }
    /// <summary>
    /// Negative gravity for which a throw at GetStartSpeed peaks at height after time.
    /// </summary>
    public float GetGravity(float height, float time) {
        return -2 * height / Mathf.Pow(time, 2);
    }
}
