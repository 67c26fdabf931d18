/*
 * Runs a boss fight in which the boss alternates stone-throwing and plane-launching rounds while
 * the camera chases it, takes hits and dies. FixedUpdate runs each physics step: it waits out
 * pauses and camera animations, then calls the attack, spawn, warning and vulnerability steps in a
 * fixed order. These steps share counters such as curAttackCount, curPlaneCount, createStoneIndex
 * and the warning timers. Reset must run before a fight, because it picks the level, sets hit
 * points and clears that state. OnHurt and PlayDeadAsSuperSkill lower hit points from outside.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoneBoss : MonoBehaviour
{
    public string standName;
    public string[] attackName;
    public string hurtName;
    public string deadName;
    public GameObject smallStonePreb;
    public GameObject smallPlanePreb;
    public Transform startLeftTransform;
    public Transform startRightTransform;
    public Vector3 leftRotate, rightRotate;
    public GameObject collider;
    public Transform planePos;
    public Animation ani;
    public float delay;
    public float timeInterval;
    public float warnTime;
    /// <summary>
    /// Copied from GetReadyTime in Reset; it is the length of the ready-attack countdown before the
    /// hit collider appears.
    /// </summary>
    private float attackWarnTime;
    public SideIntValue attackCount;
    
    /// <summary>
    /// Frames within the attack clip at which the right and left stone waves are released, out of
    /// 58 frames in total; Awake converts them to seconds.
    /// </summary>
    private float attackRightKeyFrame = 22f;
    private float attackLeftKeyFrame = 38f;
    private float attackTotalFrame = 58f;
    
    public GameObject relive;
    public GameObject blood;

    /// <summary>
    /// 设定不同的等级boss的属性
    /// </summary>
    public StoneAttribute[] stoneAttribute;

    /// <summary>
    /// 石头Boss等级对应的最大ACT属性
    /// </summary>
    public BossLevel[] bossLevel;

    public bool isMove;

    private BossLevel curBossLevel;
    /// <summary>
    /// Read as a 1-based index by GetBossLevel, and passed to each stone as its level once the
    /// first stone round is over.
    /// </summary>
    public static int stoneBossLevelIndex = 0;
    
    private int hitPoint;
    private float curAttackTime;
    private float keyLeftAttackTime, keyRightAttackTime;
    private float curTime;
    private int createStoneIndex;
    private bool isCreatePlane;
    private List<Vector3> stonesPos;

    /// <summary>
    /// Spawn child used by the previous plane; -1 means the current round has none yet.
    /// </summary>
    private int posId = -1;

    private int curAttackCount;
    private int tempAttackCount;
    private float curDelayTime;
    private float curWarnTime;
    private float curAttackWarnTime;
    private bool isAttackTutorial;
    private bool isNeedAttackWarn;
    private bool useProtectItems;
    private float totalItemTime;
    private float curItemTime;
    private AudioSource deadSound;
    private bool isShowFinger;
    private bool isDeadDelay;
    private float curDeadTime;
    /// <summary>
    /// 0 is a stone round and 1 is a plane round; Reset sets -1 so the first RandomAttackMode call
    /// changes neither isSlowly nor isFirstStone.
    /// </summary>
    private int attackMode;
    private int curPlaneCount;
    private int tempPlaneCount;
    private float curPlaneTime;
    private bool showWarnEffect;
    private bool isCameraBack;
    /// <summary>
    /// Counts of consecutive plane or stone rounds, which RandomAttackMode uses to force a switch
    /// after two in a row.
    /// </summary>
    private int planeTimer;
    private int stoneTimer;
    private bool isFirstStone;
    /// <summary>
    /// Below this share of hit points, every round is a plane round.
    /// </summary>
    public int rageHpPercentage = 20;
    public float planeInterval = 0.5f;
    /// <summary>
    /// Passed to each plane; it stays true until the first plane round has ended.
    /// </summary>
    private bool isSlowly = true;

    /// <summary>
    /// Raised in this class for each spawned stone or plane; the hit collider can only appear when
    /// both are zero or below.
    /// </summary>
    public int stoneCount = 0;
    public int planeCount = 0;

    void Awake()
    {
        // Converts key frames to seconds; for a 2 s clip, the right wave comes at 2*22/58 ≈ 0.76 s
        // and the left wave at 2*38/58 ≈ 1.31 s.
        keyLeftAttackTime = ani[attackName[0]].length * attackLeftKeyFrame / attackTotalFrame;
        keyRightAttackTime = ani[attackName[0]].length * attackRightKeyFrame / attackTotalFrame;
        stonesPos = new List<Vector3>();
        deadSound = GameObject.Find("Music/sound_bomb").GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        if (Player.self == null || Player.self.CheckGamePause())
        {
            // If the player dies during an attack, the boss returns to standing and pending stone
            // waves and planes are cancelled, so nothing spawns after death.
            if (Player.self != null && Player.self.m_playerState == PlayerState.dead)
            {
                if (CheckAttackState())
                {
                    PlayStand();
                    curAttackTime = 0;
                    createStoneIndex = 0;
                    isCreatePlane = false;
                }
            }
            return;
        }

        // While the camera's boss animation plays, all fight logic pauses, including the collider
        // and camera transitions that CheckColliderActive starts.
        if (smoothfollow.self.startCamera.GetComponent<Animation>().isPlaying)
        {
            return;
        }

        if (smoothfollow.self.isBossAttack && isMove)
        {
			// Moves by the player's speed each fixed step, so the boss keeps its distance while
			// the player runs.
			transform.position += transform.forward * Player.self.curSpeed;//20150713:校正boss游走速度
        }
        if (smoothfollow.self.startCamera.GetComponent<Animation>().isPlaying) return;

        if (CheckDead())
        {
            Player.self.stopRunInBossLevel = false;
            ShowBlood(false);

            // After death, waits for the dead clip to finish and then 0.5 s more before hiding the
            // boss.
            if (!ani.isPlaying && !isDeadDelay)
            {
                isDeadDelay = true;
                curDeadTime = 0;
            }
            if (isDeadDelay)
            {
                if (curDeadTime < 0.5f)
                {
                    curDeadTime += Time.deltaTime;
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // The fight only advances while the camera is in boss mode and no super skill is
            // active.
            if (smoothfollow.self.isBossAttack && Player.self.superSkillStatus == 0)
            {
                if (Player.self.stopRunInBossLevel || isMove)
                {
                    if (!ani.isPlaying)
                    {
                        PlayStand();
                    }
                    // A short grace period (0.01 s) after the first warning; when it runs out, the
                    // next round is rolled, and nothing else runs this step.
                    if (useProtectItems && curItemTime > 0)
                    {
                        curItemTime -= Time.deltaTime;

                        if (curItemTime <= 0)
                        {
                            curItemTime = 0;
                            InitAttackMode();
                        }
                        return;
                    }
                    
                    // The ready-attack countdown started by CheckColliderActive blocks every other
                    // step until it ends.
                    if (curAttackWarnTime > 0)
                    {
                        curAttackWarnTime -= Time.deltaTime;
                        return;
                    }

                    // Set when the collider hides. It turns on the warning UI and rolls the next
                    // round, but the attacks wait until WarnAttackLogic clears the warning after
                    // warnTime.
                    if (showWarnEffect)
                    {
                        showWarnEffect = false;
                        //开始预警动画
                        GameConfig.gameInterface.SetRoleHurt(true);
                        GameConfig.gameInterface.SetWarning(true);
                        InitAttackMode();
                    }

                    if (isShowFinger)
                    {
                        isShowFinger = false;
                        //显示手指颜色

                        GameConfig.gameInterface.SetTipsShowIndex(5);
                    }

                    // Order matters: the attack timers set createStoneIndex and isCreatePlane,
                    // which the spawn steps then use in the same step, and the vulnerability check
                    // runs last.
                    ApplyAttack();
                    ApplyAttackPlane();
                    WarnAttackLogic();
                    CreateStonesLogic();
                    CreatePlaneLogic();
                    AttackBossLogic();
                }
            }
        }
    }

    /// <summary>
    /// Rolls the mode, then the size of the round. Random.Range on ints excludes its max, hence +1:
    /// min 2 and max 4 give 2, 3 or 4.
    /// </summary>
    private void InitAttackMode()
    {
        RandomAttackMode();
        if (attackMode == 0)
        {
            curAttackCount = Random.Range(attackCount.min, attackCount.max + 1);
            tempAttackCount = curAttackCount;
        }
        else
        {
            SideIntValue planeValue = GetCurStoneAttribute().planeCount;
            curPlaneCount = Random.Range(planeValue.min, planeValue.max + 1);
            tempPlaneCount = curPlaneCount;
        }
        isCameraBack = false;
        posId = -1;
    }

    /// <summary>
    /// 随机石头的攻击模式 0：石头，1：飞机
    /// </summary>
    private void RandomAttackMode()
    {
        // Records what the round just finished was: after a plane round, planes stop being slow,
        // and after a stone round, stones stop using level 0.
        if (attackMode == 1)
        {
            isSlowly = false;
        }
        else if (attackMode == 0)
        {
            isFirstStone = false;
        }
        // Integer percent of remaining hit points: 15 of 100 gives 15, which is below 20, so
        // planes.
        if (hitPoint * 100 / curBossLevel.hitPoint < rageHpPercentage)
        {
            attackMode = 1;
        }
        else
        {
            // Two stone rounds in a row force a plane round and count it as the first of its
            // streak; the plane branch mirrors this. Otherwise Random.Range(0, 2) gives 0 or 1
            // evenly.
            if (stoneTimer == 2)
            {
                attackMode = 1;
                stoneTimer = 0;
                planeTimer = 1;
            }
            else if (planeTimer == 2)
            {
                attackMode = 0;
                planeTimer = 0;
                stoneTimer = 1;
            }
            else
            {
                attackMode = Random.Range(0, 2);
                if (attackMode == 0)
                {
                    stoneTimer++;
                    planeTimer = 0;
                }
                else
                {
                    planeTimer++;
                    stoneTimer = 0;
                }
            }
        }
    }

    void OnEnable()
    {
        PlayStand();
    }

    void ApplyAttack()
    {
        // Throws one stone attack every timeInterval seconds while throws remain and no warning
        // shows. Reset primes curTime to timeInterval, so the first throw fires at once.
        if (curAttackCount > 0 && !GameConfig.gameInterface.GetWarning())
        {
            curTime += Time.deltaTime;
            if (curTime >= timeInterval)
            {
                curTime = 0;
                // Restarting curAttackTime makes CreateStonesLogic time both key frames from the
                // start of this throw.
                curAttackTime = 0;
                PlayAttack(attackMode);
                createStoneIndex = 1;
                curAttackCount--;

                if (curAttackCount == 0)
                {
                    // The last throw of the round asks CheckColliderActive to show the
                    // ready-attack warning before the boss becomes hittable.
                    isNeedAttackWarn = true;
                }
            }
        }
    }

    void CreateStonesLogic()
    {
        // createStoneIndex 1 waits for the right key frame, 2 waits for the left one, and 0 is
        // idle. Each wave rolls its own stone count.
        if (createStoneIndex > 0)
        {
            curAttackTime += Time.deltaTime;

            //右边石头动画
            if (createStoneIndex == 1 && curAttackTime >= keyRightAttackTime)
            {
                createStoneIndex = 2;
                // The position list is cleared per wave and shared by all stones of that wave
                // through SetStartPosition.
                stonesPos.Clear();
                StoneAttribute curStoneAttribute = GetCurStoneAttribute();
                // This local count is separate from the stoneCount field, which CreateSmallStone
                // raises.
                int stoneCount = Random.Range(curStoneAttribute.stoneCount.min, curStoneAttribute.stoneCount.max + 1);
                for (int i = 0; i < stoneCount; i++)
                {
                    CreateSmallStone(false);
                }
            }
            //左边石头动画
            else if (createStoneIndex == 2 && curAttackTime >= keyLeftAttackTime)
            {
                createStoneIndex = 0;
                stonesPos.Clear();
                StoneAttribute curStoneAttribute = GetCurStoneAttribute();
                int stoneCount = Random.Range(curStoneAttribute.stoneCount.min, curStoneAttribute.stoneCount.max + 1);
                for (int i = 0; i < stoneCount; i++)
                {
                    CreateSmallStone(true);
                }
            }
        }
    }

    void ApplyAttackPlane()
    {
        // Releases one plane each time curPlaneTime passes planeInterval. The attack clip plays
        // only for the first plane of a round, while the count still equals the rolled total.
        if (curPlaneCount > 0 && !GameConfig.gameInterface.GetWarning())
        {
            if (curPlaneTime < planeInterval)
            {
                curPlaneTime += Time.deltaTime;
            }
            else
            {
                if (curPlaneCount == tempPlaneCount)
                {
                    PlayAttack(attackMode);   
                }
                curPlaneTime = 0;
                curPlaneCount--;
                isCreatePlane = true;

                if (curPlaneCount == 0)
                {
                    isNeedAttackWarn = true;
                }
            }
        }
    }

    void CreatePlaneLogic()
    {
        // Spawns one plane for each flag that ApplyAttackPlane sets, then clears the flag.
        if (isCreatePlane)
        {
            isCreatePlane = false;
            CreateSmallPlane();
        }
    }

    void AttackBossLogic()
    {
        // CheckColliderActive runs only if the earlier conditions hold, and it can toggle the
        // collider and the camera as a side effect.
        if (useProtectItems && curItemTime <= 0 && CheckColliderActive() && !isAttackTutorial)
        {
            curDelayTime += Time.deltaTime;
            // After the boss has been hittable for delay seconds, the window closes. Counts are
            // zeroed and timers primed so the next round fires at once, and isCameraBack makes the
            // next CheckColliderActive hide the collider.
            if (curDelayTime >= delay)
            {
                curDelayTime = 0;
                curTime = timeInterval;
                curAttackCount = 0;

                curPlaneTime = planeInterval;
                curPlaneCount = 0;

                isCameraBack = true;
            }
        }
    }

    StoneAttribute GetCurStoneAttribute()
    {
        // Returns the first entry whose percent is at least the current hit-point percent, or else
        // the last one. With percents 30, 60 and 100, a boss at 45% gets the 60 entry.
        for (int i = 0; i < stoneAttribute.Length; i++)
        {
            if (hitPoint * 100 / curBossLevel.hitPoint <= stoneAttribute[i].percent)
            {
                return stoneAttribute[i];
            }
        }

        return stoneAttribute[stoneAttribute.Length - 1];
    }

    void ShowBlood(bool isShow)
    {
        // Toggles the bar only on a change.
        if (blood.gameObject.activeSelf != isShow)
        {
            blood.gameObject.SetActive(isShow);
        }
    }

    bool CheckColliderActive()
    {
        // The boss is hittable only when no stones or planes remain, no attack clip plays, the
        // round is spent, no warning or countdown is running and the camera is not returning.
        bool isShow = CheckAllSmallStonesFree() && !CheckAttackState() && curPlaneCount == 0 && !isCameraBack &&
            curAttackCount == 0 && !GameConfig.gameInterface.GetWarning() && curAttackWarnTime <= 0;
        
        if (collider.activeSelf != isShow)
        {
            // When the boss should become hittable but a warning is owed, the countdown starts and
            // false is returned without touching the collider. The collider then appears on a
            // later call, after the countdown.
            if (isShow && isNeedAttackWarn)
            {
                isNeedAttackWarn = false;
                curAttackWarnTime = attackWarnTime;
                //播放Boss攻击预警动画
                GameConfig.gameInterface.SetReadyAttack(true);
                return false;
            }
            else if (!isShow)
            {
                //隐藏手指颜色
                if (GameConfig.gameInterface.GetTipsShowIndex() != -1)
                {
                    GameConfig.gameInterface.SetTipsShowIndex(-1);
                }
            }
            else
            {
                isShowFinger = true;
            }
            // True plays the camera animation forward and false plays it backward, so showing and
            // hiding the collider move the camera in and out.
            PlayAttackBossAnimation(isShow);
            collider.SetActive(isShow);
            if (!isShow)
            {
                //锁定目标开始预警
                showWarnEffect = true;
            }
        }
        
        return isShow;
    }

    bool CheckAttackState()
    {
        for(int i=0;i<attackName.Length;i++)
        {
            if(ani.IsPlaying(attackName[i]))
            {
                return true;
            }
        }
        return false;
    }

    void WarnAttackLogic()
    {
        // While the warning shows, curWarnTime grows and the blood bar is shown; after warnTime
        // the warning clears, which lets ApplyAttack and ApplyAttackPlane proceed.
        if (GameConfig.gameInterface.GetWarning())
        {
            if (curWarnTime < warnTime)
            {
                curWarnTime += Time.deltaTime;

                ShowBlood(true);
            }
            else
            {
                curWarnTime = 0;
                GameConfig.gameInterface.SetWarning(false);
                //取消预警动画

                //玩家是第一次打boss，使用道具
                if (!useProtectItems)
                {
                    useProtectItems = true;
                    curItemTime = totalItemTime;
                    ItemType itemtype = ItemType.ITEM_PROTECT;
                    GameConfig.gameInterface.setToolsIndex(itemtype, 0);
                }
            }
        }
    }

    public void PlayAttackBossAnimation(bool reverse)
    {
        // reverse true plays AttackStoneBoss forward from its start; false plays it backward from
        // its end.
        float seek = reverse ? 1 : -1;
        float time = reverse ? 0 : smoothfollow.self.startCamera.GetComponent<Animation>()["AttackStoneBoss"].length;
        smoothfollow.self.startCamera.GetComponent<Animation>()["AttackStoneBoss"].time = time;
        smoothfollow.self.startCamera.GetComponent<Animation>()["AttackStoneBoss"].speed = seek;
        smoothfollow.self.startCamera.GetComponent<Animation>().Play("AttackStoneBoss");
    }

    public bool CheckDead()
    {
        return hitPoint <= 0;
    }

    bool IsObjectVisible()
    {
        // Flips every 0.15 s of warning time: 0.2 s gives 1, which is odd, so true; 0.35 s gives
        // 2, so false.
        return (int)(curWarnTime / 0.15f) % 2 == 1;
    }

    public void Reset()
    {
        // Priming curTime to timeInterval makes the first stone throw fire at once.
        curTime = timeInterval;
		curBossLevel = GetBossLevel();

        GameConfig.gameInterface.ResetBlood(blood, curBossLevel.hitPoint, curBossLevel.level);
		hitPoint = curBossLevel.hitPoint;//20150519扣血计算

        curWarnTime = 0;
        curAttackWarnTime = 0;
        curDelayTime = 0;
        posId = -1;

        relive.SetActive(true);
        collider.SetActive(false);
        PlayStand();
        createStoneIndex = 0;
        isCreatePlane = false;
        isAttackTutorial = false;
        isNeedAttackWarn = false;
        useProtectItems = false;
        isShowFinger = false;
        isDeadDelay = false;
        showWarnEffect = false;
        isCameraBack = false;

        attackWarnTime = GameConfig.gameInterface.GetReadyTime();
        totalItemTime = 0.01f;
        curItemTime = 0;

        curAttackCount = 0;
        curPlaneCount = 0;
        planeTimer = 0;
        stoneTimer = 0;
        attackMode = -1;
        stoneCount = 0;
        planeCount = 0;
        isSlowly = true;
        isFirstStone = true;

        ShowBlood(false);

        if (smoothfollow.self != null)
        {
            smoothfollow.self.isForestBossDead = false;
        }

        // Reset leaves the boss inactive, so it has to be enabled separately to fight.
        gameObject.SetActive(false);
    }

    BossLevel GetBossLevel()
    {
        // The index is 1-based; one past the array's length or more clamps to the last level, so
        // with 3 levels an index of 5 uses the third.
        if (stoneBossLevelIndex <= bossLevel.Length)
        {
            return bossLevel[stoneBossLevelIndex - 1];
        }
        else
        {
            return bossLevel[bossLevel.Length - 1];
        }
    }

    public void OnHurt(Vector3 position)
    {
        // Hits are ignored while the camera animation plays.
        if (smoothfollow.self.startCamera.GetComponent<Animation>().isPlaying) return;

        if (hitPoint > 0)
        {
            isAttackTutorial = false;

            //金铲子影响一次攻击
            int val = ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK) ? 2 : 1;
            hitPoint -= val;

            GameConfig.gameInterface.SetBloodValue(blood, GameConfig.gameInterface.GetBloodValue(blood) - val);

            GameObject bloodEffect = ObjectPool.self.getObject("blood_guai");
            bloodEffect.transform.position = position;
            bloodEffect.transform.localRotation = Quaternion.Euler(new Vector3(315, 0, 0));
            bloodEffect.SetActive(true);

            if (hitPoint <= 0)
            {
                // Forces the bar to 0 when a hit overshoots, such as 1 point left and a hit of 2.
                GameConfig.gameInterface.SetBloodValue(blood, 0);
                PlayDead();
                if (GameConfig.gameInterface.IsOpenMusic())
                {
                    deadSound.Play();
                }
                smoothfollow.self.isForestBoss = false;
                smoothfollow.self.isBossAttack = false;
                smoothfollow.self.isPauseCamera = false;
                smoothfollow.self.isForestBossDead = true;
                // Plays the camera animation backward, out of the attack view.
                PlayAttackBossAnimation(false);
                Player.self.attribute.KillBossCount++;
            }
            else
            {
                Player.self.modelControl.HitSound();
                PlayHurt();
            }
        }
    }

    public void PlayDeadAsSuperSkill()
    {
        // Kills the boss at once. Unlike OnHurt, it does not play the camera animation, but it
        // clears the tip and the warning.
        if (!CheckDead())
        {
            hitPoint = 0;
            GameConfig.gameInterface.SetBloodValue(blood, 0);
            PlayDead();
            if (GameConfig.gameInterface.IsOpenMusic())
            {
                deadSound.Play();
            }
            smoothfollow.self.isForestBoss = false;
            smoothfollow.self.isBossAttack = false;
            smoothfollow.self.isPauseCamera = false;
            smoothfollow.self.isForestBossDead = true;

            if (GameConfig.gameInterface.GetTipsShowIndex() != -1)
            {
                GameConfig.gameInterface.SetTipsShowIndex(-1);
            }

            Player.self.attribute.KillBossCount++;

            GameConfig.gameInterface.SetWarning(false);
        }
    }
    
    void CreateSmallStone(bool isLeft)
    {
        // Takes a pooled stone, places it at the left or right hand and gives it a reference back
        // to the boss. Stones of the first stone round get level 0.
        GameObject boss = ObjectPool.self.getObject("SmallStone");
        boss.transform.parent = GameControl.items.transform;
        boss.transform.position = isLeft?startLeftTransform.position: startRightTransform.position;
        boss.transform.rotation = isLeft? startLeftTransform.rotation: startRightTransform.rotation;
        boss.SetActive(true);
        ForestBossStone forestBossStone = boss.GetComponent<ForestBossStone>();
        if (forestBossStone.effect != null)
        {
            forestBossStone.effect.SetActive(true);
        }
        forestBossStone.isDead = false;
        forestBossStone.stoneBoss = this;
        forestBossStone.ani.transform.localRotation = isLeft? Quaternion.Euler(leftRotate) : Quaternion.Euler(rightRotate);
        int level = isFirstStone ? 0 : stoneBossLevelIndex;
        forestBossStone.SetStartPosition(boss.transform.position, stonesPos, level);
        forestBossStone.PlayStand();

        stoneCount++;
    }

    void CreateSmallPlane()
    {
        GameObject boss = ObjectPool.self.getObject("SmallPlane");
        boss.transform.parent = GameControl.items.transform;
        // Takes the first entry from GetRandomArray that differs from posId, so a plane skips the
        // spawn point the previous one used.
        int count = planePos.childCount;
        int[] pos = GameConfig.GetRandomArray(count);
        for (int i = 0; i < pos.Length; i++)
        {
            if (posId != pos[i])
            {
                posId = pos[i];
                break;
            }
        }
        Transform tmp = planePos.GetChild(posId);

        boss.transform.position = tmp.position;
        boss.transform.rotation = tmp.rotation;
        boss.SetActive(true);
        SmallPlane sp = boss.GetComponent<SmallPlane>();
        sp.stoneBoss = this;
        sp.SetStartPosition(boss.transform.position, isSlowly);

        planeCount++;
    }

    bool CheckAllSmallStonesFree()
    {
        return stoneCount <= 0 && planeCount <= 0;
    }

    void PlayStand()
    {
        ani.Play(standName);
    }

    void PlayAttack(int id)
    {
        // Stop first so the clip restarts even if it is already playing. attackName is indexed by
        // mode, so plane rounds use its second entry.
        ani.Stop();
        ani.Play(attackName[id]);
    }

    void PlayHurt()
    {
        ani.Stop();
        ani.Play(hurtName);
    }

    void PlayDead()
    {
        // Random.Range(0, 100) on ints gives 0–99: 0–59 (60%) green, 60–89 (30%) blue, 90–99 (10%)
        // yellow.
        int val = Random.Range(0, 100);

        if (val < 60)
        {
            Player.self.bossStone = ObjectPool.self.getObject("greendfushi");
        }
        else if (val < 90)
        {
            Player.self.bossStone = ObjectPool.self.getObject("bluefushi");
        }
        else
        {
            Player.self.bossStone = ObjectPool.self.getObject("yellowdfushi");
        }

        Player.self.bossStone.SetActive(true);
        Player.self.bossStone.transform.position = transform.position;
        Player.self.bossStone.transform.rotation = transform.rotation;
        ani.Play(deadName);
    }
}

[System.Serializable]
public class StoneAttribute
{
    /// <summary>
    /// The upper hit-point percent for this entry, checked in GetCurStoneAttribute; both counts are
    /// inclusive ranges.
    /// </summary>
    public int percent;
    public SideIntValue stoneCount;
    public SideIntValue planeCount;
}

[System.Serializable]
public class BossLevel
{
    /// <summary>
    /// level goes to ResetBlood; hitPoint is the starting health.
    /// </summary>
    public int level;
    public int hitPoint;
}
