/*
 * Drives the PVE boss: it plays its animation states, runs its normal, QTE and skill attacks,
 * takes damage and handles its death. Animation lengths returned by SetState set the timing of the
 * coroutines and Invoke calls. Each attack or skill ends by calling
 * BattlePVEManager.self.GetEventFinish through SetThisEventEnd, so the manager's event list can
 * move on. The static instance set in Awake is used by LoadBossSkillEffect. The
 * isTeachFristEnterPVEUI flag read in Awake chooses between the tutorial path and the normal path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVEBoss : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last PVEBoss to wake replaces any earlier one.
    /// </summary>
    public static PVEBoss instance;
    public Camera camera3D;
    public Camera cameraBG;
    /// <summary>
    /// Stand clip queued after most animations. Only SetAngryState assigns it, so it should run
    /// before other states are played.
    /// </summary>
    private string StandByAngryState = null;
    public string AniName_Stand, AniName_Stand2;
    public string AniName_LeftAttack_Start, AniName_LeftAttack_Success, AniName_LeftAttack_Fail;
    public string AniName_RightAttack_Start, AniName_RightAttack_Success, AniName_RightAttack_Fail;
    public string AniName_Hurt, AniName_Dead, AniName_Laugh, AniName_SkillAttack;

    public Animation bossAni;

    /// <summary>
    /// Last clip started by PlayAnimation; pause and speed reset act on it.
    /// </summary>
    [SerializeField]
    private AnimationState bossAniState;

    public GameObject[] angryStateEffect1;
    public GameObject[] angryStateEffect2;
    public GameObject bossDeadEffect;
    public GameObject bossSkillEffect;
    public List<GameObject> bossSkillEffectPool;
    public GameObject fingerHitEffect;
    public Transform skillEffectContain;
    public GameObject NormalFingerCollider, TeachFingerGroup;

    /// <summary>
    /// Number of skill effects spawned per skill and prewarmed in the pool.
    /// </summary>
    public static int skillEffectCount = 7;

    public int curHp, maxHp;

    /// <summary>
    /// Seconds between a finished QTE and the next queued boss attack.
    /// </summary>
    private float attackCDTime = 5;
    /// <summary>
    /// Playback speed of the QTE start clips; lower values stretch the QTE window.
    /// </summary>
    public float qteSpeed = 0.2f;
    /// <summary>
    /// Side sent with the BeginQTE event; it is only assigned in the random branch of
    /// BossAttackMainLogic.
    /// </summary>
    private BossAttackSide myRandomSide;
    public GameObject effect_Boss;
    void Awake()
    {
        instance = this;
        // Key, default and stored value all pass through MD5Code; bool.Parse throws unless the
        // decoded text is "true" or "false".
        isTeachFristEnterPVEUI = bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("is_Frist_Enter_PVEUI"), MD5Code.Encode("false"))));
        bossDeadEffect.gameObject.SetActive(false);
        TeachFingerGroup.SetActive(false);
        SetFingerCollider(false);
    }

    public int getLostHP()
    {
        return maxHp - curHp;
    }

    public bool isStop = false;

    /// <summary>
    /// fightCount 0 gives the first stand with no effects, 1 gives Stand2 with effect set 1, and
    /// any other value gives Stand2 with effect set 2.
    /// </summary>
    public void SetAngryState()
    {
        if (BattlePVEManager.self.fightCount == 0)
        {
            StandByAngryState = AniName_Stand;
            SetState(BossPveType.STATE_STAND);
            AngryEffectActive(angryStateEffect1, false);
            AngryEffectActive(angryStateEffect2, false);
        }
        else if (BattlePVEManager.self.fightCount == 1)
        {
            StandByAngryState = AniName_Stand2;
            SetState(BossPveType.STATE_STAND2);
            AngryEffectActive(angryStateEffect1, true);
            AngryEffectActive(angryStateEffect2, false);
        }
        else
        {
            StandByAngryState = AniName_Stand2;
            SetState(BossPveType.STATE_STAND2);
            AngryEffectActive(angryStateEffect1, false);
            AngryEffectActive(angryStateEffect2, true);
        }
    }

    private void AngryEffectActive(GameObject[] objs, bool active)
    {
        foreach (var t in objs)
        {
            t.SetActive(active);
        }
    }
    /// <summary>
    /// Index -1 is passed to AddEventAtIndex for the "BossAttack" event.
    /// </summary>
    public void AttackLogicStart()
    {
        BattlePVEManager.self.AddEventAtIndex("BossAttack", -1);
    }

    public void SetNormalDate(int value)
    {
        maxHp = value;

        curHp = maxHp;
    }
    /// <summary>
    /// Queues the next boss attack after attackCDTime, for example 5 seconds.
    /// </summary>
    public IEnumerator AddEventToFightList()
    {
        yield return new WaitForSeconds(attackCDTime);
        BattlePVEManager.self.AddEventAtIndex("BossAttack", -1);
    }

    public void TeachSkillLogic()
    {
        StartCoroutine(TeachSkillMainLogic());
    }

    /// <summary>
    /// Waits for the full skill clip before any damage, and never calls SetThisEventEnd.
    /// </summary>
    IEnumerator TeachSkillMainLogic()
    {
        float time = SetState(BossPveType.STATE_SKILLATTACK);
        yield return new WaitForSeconds(time);
        //越过boss攻击，直接进行技能伤害
        StartCoroutine(ShowBossSkillEffect());
        BattlePVEManager.self.BossSkillToPlayers(BattlePVEManager.teachBossSkillDemage);
    }
    public void BossAttackLogic()
    {
        BossAttackMainLogic();
    }

    public void BossSkillAttackLogic(int demage)
    {
        StartCoroutine(BossSkillAttackMainLogic(demage));
    }

    /// <summary>
    /// Damage is settled after the clip, then effects play, and the event ends 3 seconds later so
    /// the effects can show first.
    /// </summary>
    IEnumerator BossSkillAttackMainLogic(int demage)
    {
        float time = SetState(BossPveType.STATE_SKILLATTACK);
        yield return new WaitForSeconds(time);
        //结算两边角色的技能伤害
        BattlePVEManager.self.BossSkillToPlayers(demage);
        StartCoroutine(ShowBossSkillEffect());
        yield return new WaitForSeconds(3);
        SetThisEventEnd();
    }

    public void SetThisEventEnd()
    {
        BattlePVEManager.self.GetEventFinish();
    }

    /// <summary>
    /// Does nothing once curHp is 0.
    /// </summary>
    void BossAttackMainLogic()
    {
        if (curHp > 0)
        {
            // With fewer than 2 back roles the attack always goes to 左边 and myRandomSide keeps its
            // old value.
            if (BattlePVEManager.self.backRoleCount() < 2)
            {
                BattlePVEManager.self.attackedRoleSide = BossAttackSide.左边;
                SetState(BossPveType.STATE_QTE1START);
            }
            else
            {
                // Range(0, 2) yields 0 or 1. A pick that lands on a dead player flips to the other
                // side, with no check that the other side is alive.
                int randomAttackIndex = UnityEngine.Random.Range(0, 2);
                if (randomAttackIndex == 0 && BattlePVEManager.self.battlePlayer[0].isSelfDead)
                {
                    randomAttackIndex = 1;
                }
                else if (randomAttackIndex == 1 && BattlePVEManager.self.battlePlayer[1].isSelfDead)
                {
                    randomAttackIndex = 0;
                }

                if (randomAttackIndex == 0)
                {
                    myRandomSide = BossAttackSide.左边;
                    BattlePVEManager.self.attackedRoleSide = BossAttackSide.左边;
                    SetState(BossPveType.STATE_QTE1START);
                }
                else
                {
                    myRandomSide = BossAttackSide.右边;
                    BattlePVEManager.self.attackedRoleSide = BossAttackSide.右边;
                    SetState(BossPveType.STATE_QTE2START);
                }
            }
        }
    }

    /// <summary>
    /// Returns the clip length so the caller can wait for the dead or laugh animation.
    /// </summary>
    public float GameOver(bool isPlayerWin)
    {
        float returnTime;
        if (isPlayerWin)
        {
            returnTime = SetState(BossPveType.STATE_DEAD);

        }
        else
        {
            returnTime = SetState(BossPveType.STATE_LAUGH);
        }
        return returnTime;
    }

    /// <summary>
    /// Waits for the result clip, queues the next attack only when isTeachFristEnterPVEUI is true,
    /// then ends the current event.
    /// </summary>
    IEnumerator QTEFinishSet(float time)
    {
        yield return new WaitForSeconds(time);
        if(isTeachFristEnterPVEUI)
            StartCoroutine(AddEventToFightList());
        SetThisEventEnd();
    }

    /// <summary>
    /// Plays the clip for a state and returns its length at speed 1. States with no case return 0.
    /// For QTE starts the real duration is length / qteSpeed.
    /// </summary>
    internal float SetState(BossPveType newState)
    {
        float returnTime = 0;
        switch (newState)
        {
            case BossPveType.STATE_STAND:
                PlayAnimation(AniName_Stand, 1, true);
                returnTime = bossAni[AniName_Stand].length;
                break;
            case BossPveType.STATE_STAND2:
                PlayAnimation(AniName_Stand2, 1, true);
                returnTime = bossAni[AniName_Stand2].length;
                break;
            case BossPveType.STATE_QTE1START:
                SlowQTEAni(AniName_LeftAttack_Start);
                returnTime = bossAni[AniName_LeftAttack_Start].length;
                break;
            case BossPveType.STATE_QTE1SUCCESS:
                PlayAnimation(AniName_LeftAttack_Success, 1, true);
                returnTime = bossAni[AniName_LeftAttack_Success].length;
                break;
            case BossPveType.STATE_QTE1FAIL:
                PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveBossHurt);
                PlayAnimation(AniName_LeftAttack_Fail, 1, true);
                returnTime = bossAni[AniName_LeftAttack_Fail].length;
                break;
            case BossPveType.STATE_QTE2START:
                SlowQTEAni(AniName_RightAttack_Start);
                returnTime = bossAni[AniName_RightAttack_Start].length;
                break;
            case BossPveType.STATE_QTE2SUCCESS:
                PlayAnimation(AniName_RightAttack_Success, 1, true);
                returnTime = bossAni[AniName_RightAttack_Success].length;
                break;
            case BossPveType.STATE_QTE2FAIL:
                PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveBossHurt);
                PlayAnimation(AniName_RightAttack_Fail, 1, true);
                returnTime = bossAni[AniName_RightAttack_Fail].length;
                break;
            case BossPveType.STATE_HURT:
                PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveBossHurt);
                PlayAnimation(AniName_Hurt, 1, true);
                returnTime = bossAni[AniName_Hurt].length;
                break;
            case BossPveType.STATE_SKILLATTACK:
                PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveBossSkill);
                PlayAnimation(AniName_SkillAttack, 1, true);
                returnTime = bossAni[AniName_SkillAttack].length;
                break;
            case BossPveType.STATE_DEAD:
                PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveGamePlayerWin);
                PlayAnimation(AniName_Dead, 1, false);
                returnTime = bossAni[AniName_Dead].length;
                break;
            case BossPveType.STATE_LAUGH:
                PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveGamePlayerDefeat);
                PlayAnimation(AniName_Laugh, 1, true);
                returnTime = bossAni[AniName_Laugh].length;
                break;
        }
        return returnTime;
    }

    /// <summary>
    /// Rewinds the clip so a repeated play starts at the beginning, then queues the stand clip
    /// unless told not to.
    /// </summary>
    void PlayAnimation(string name, float speed = 1, bool isNeedQueuedStand = true)
    {
        bossAni[name].time = 0;
        bossAni[name].speed = speed;
        bossAni.Play(name);
        if (isNeedQueuedStand)
        {
            bossAni.PlayQueued(StandByAngryState);
        }
        bossAniState = bossAni[name];
    }

    /// <summary>
    /// The blood event carries the raw value before curHp is changed. curHp is then clamped at 0
    /// and BossDead starts.
    /// </summary>
    public void OnSelfHurt(int value, bool isCrit = false)
    {
        ArenaBloodEvent eventA = new ArenaBloodEvent(EArenaData.PveBoss, value, isCrit, 0);

        GameEventDispatcher.dispatcherEvent(null, eventA);

        curHp -= value;


        if (curHp <= 0)
        {
            curHp = 0;
            UIPVEGameRun.instance.TeachSkillHitFinger.SetActive(false);
            StartCoroutine(BossDead());
        }

    }
    private bool isBossDead;
    /// <summary>
    /// isBossDead stops repeated hits from starting a second death sequence during the 3.65 second
    /// wait.
    /// </summary>
    IEnumerator BossDead()
    {
        if (!isBossDead)
        {
            isBossDead = true;
            BattlePVEManager.self.BossDead();
            bossDeadEffect.gameObject.SetActive(true);
            yield return new WaitForSeconds(3.65f);
            gameObject.SetActive(false);
            isBossDead = false;
        }
    }

    /// <summary>
    /// Plays the start clip at qteSpeed. Both Invokes fire at the clip's stretched real length, for
    /// example 1.5 / 0.2 = 7.5 seconds, when the QTE message is sent and the pose is held.
    /// </summary>
    void SlowQTEAni(string AniName)
    {
        PlayAnimation(AniName, qteSpeed, false);
        Invoke("SendQTEMsg", bossAni[AniName].length / qteSpeed);
        Invoke("StopBossQTEAni", bossAni[AniName].length / qteSpeed);

        BattlePVEManager.self.PlayQTE(qteSpeed);
    }

    /// <summary>
    /// Undoes PauseBossAni before any QTE result clip plays.
    /// </summary>
    void ResetBossAniSpeed()
    {
        bossAniState.speed = 1;
    }

    /// <summary>
    /// Freezes the boss on the last QTE frame and stops the player-side QTE.
    /// </summary>
    void StopBossQTEAni()
    {
        PauseBossAni();
        BattlePVEManager.self.StopQtePlayer();
    }

    void PauseBossAni()
    {
        bossAniState.speed = 0;
    }

    void SendQTEMsg()
    {
        GameEventDispatcher.dispatcherEvent(null, new BeginQTE(1, (int)myRandomSide, Vector3.zero));
    }

    /// <summary>
    /// A true result plays the boss's Fail clip for that side. A false result spawns effect_Boss at
    /// a side-specific local offset, plays the Success clip and shakes both cameras for 0.5
    /// seconds. Any other side leaves returnTime at 0, so QTEFinishSet finishes at once.
    /// </summary>
    public void QTEResultLogic(bool result, BossAttackSide side)
    {
        float returnTime = 0;
        ResetBossAniSpeed();
        if (result)
        {
            if (side == BossAttackSide.左边)
            {
                returnTime = SetState(BossPveType.STATE_QTE1FAIL);
            }
            else if (side == BossAttackSide.右边)
            {
                returnTime = SetState(BossPveType.STATE_QTE2FAIL);
            }
        }
        else
        {
            GameObject effect;
            if (side == BossAttackSide.左边)
            {
                effect = (GameObject)Instantiate(effect_Boss, Vector3.zero, Quaternion.identity);
                effect.transform.parent = this.transform;
                effect.transform.localPosition = new Vector3(-35, 25f, -90f);
                effect.transform.localScale = Vector3.one;
                returnTime = SetState(BossPveType.STATE_QTE1SUCCESS);
            }
            else if (side == BossAttackSide.右边)
            {
                effect = (GameObject)Instantiate(effect_Boss, Vector3.zero, Quaternion.identity);
                effect.transform.parent = this.transform;
                effect.transform.localPosition = new Vector3(0, 17f, -90f);
                effect.transform.localScale = Vector3.one;
                returnTime = SetState(BossPveType.STATE_QTE2SUCCESS);
            }
            iTweenCopy2.ShakePosition(cameraBG.gameObject, new Vector3(-1f, 1f, 1f), 0.5f);
            iTweenCopy2.ShakePosition(camera3D.gameObject, new Vector3(-10f, 10f, 10f), 0.5f);
        }
        StartCoroutine(QTEFinishSet(returnTime));
    }

    /// <summary>
    /// Skipped while isStop is set; finger hits always count as critical.
    /// </summary>
    public void OnFingerHurt(int demage)
    {
        if (isStop)
        {
            return;
        }
        SetState(BossPveType.STATE_HURT);
        OnSelfHurt(demage, true);
    }

    bool isTeachFristEnterPVEUI;
    /// <summary>
    /// When isTeachFristEnterPVEUI is false, the damage becomes curHp - 10000, so curHp always ends
    /// at 10000. For example, 12000 takes 2000, and the finger group appears after the hurt clip
    /// instead of the event ending.
    /// </summary>
    public void SkillBaseLogic(int value)
    {
        if (!isTeachFristEnterPVEUI)
        {
            value = curHp - 10000;
        }

        float time = SetState(BossPveType.STATE_HURT);
        OnSelfHurt(value);

        if (!isTeachFristEnterPVEUI)
        {
            StartCoroutine(SetTeachFingerGroupActive(time));
        }
        else
        {
            StartCoroutine(SkillEndToRemoveEvent(time));
        }
    }

    IEnumerator SkillEndToRemoveEvent(float time)
    {
        yield return new WaitForSeconds(time);
        SetThisEventEnd();
    }

    IEnumerator SetTeachFingerGroupActive(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        TeachFingerGroup.SetActive(true);
        SetFingerCollider(true);
    }

    public void SetFingerCollider(bool isActive)
    {
        NormalFingerCollider.SetActive(isActive);
    }

    /// <summary>
    /// 播放boss技能受击效果
    /// </summary>
    IEnumerator ShowBossSkillEffect()
    {
        for (int i = 0; i < skillEffectCount; ++i)
        {
            GameObject which = null;
            // Reuses a pooled effect when one exists, otherwise instantiates a new one, which
            // later joins the pool, so the pool can grow past skillEffectCount.
            if (bossSkillEffectPool.Count <= 0)
            {
                which = Instantiate(bossSkillEffect) as GameObject;
            }
            else
            {
                which = bossSkillEffectPool[0];
                bossSkillEffectPool.RemoveAt(0);

                which.SetActive(true);
                // Turning emission off and on again for every child particle system restarts it on
                // the reused effect.
                var allPs = which.GetComponentsInChildren<ParticleSystem>();
                foreach (var a in allPs)
                {
                    a.enableEmission = false;
                    a.enableEmission = true;
                }
            }

            // Started before the wait, so each effect is pooled and hidden 3 seconds after it
            // spawns.
            StartCoroutine(AddSkillEffectToPool(which));
            which.transform.parent = skillEffectContain;
            which.transform.localPosition = new Vector3(UnityEngine.Random.Range(skillEffectPosX.x, skillEffectPosX.y),
                0, UnityEngine.Random.Range(skillEffectPoxZ.x, skillEffectPoxZ.y));
            which.transform.localScale = Vector3.one;

            // Each effect waits a random 0.5 to 1 seconds with the defaults before its sound. The
            // first one also shakes both cameras.
            float delayTime = UnityEngine.Random.Range(skillEffectDelayTime.x, skillEffectDelayTime.y);
            yield return new WaitForSeconds(delayTime);

            PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveBossEffect);
            if (i == 0)
            {
                SkillOtherEffect();
            }
        }
    }

    /// <summary>
    /// Min and max in x and y, passed to Random.Range.
    /// </summary>
    public Vector2 skillEffectDelayTime = new Vector2(0.5f, 1);
    public Vector2 skillEffectPosX = new Vector2(-50, 50);
    public Vector2 skillEffectPoxZ = new Vector2(-50, 50);

    void SkillOtherEffect()
    {
        iTweenCopy2.ShakePosition(cameraBG.gameObject, new Vector3(-1f, 1f, 1f), 1f);
        iTweenCopy2.ShakePosition(camera3D.gameObject, new Vector3(10f, 10f, 10f), 1f);
    }

    IEnumerator AddSkillEffectToPool(GameObject which)
    {
        yield return new WaitForSeconds(3);
        bossSkillEffectPool.Add(which);
        which.SetActive(false);
    }

    /// <summary>
    /// Prewarms the pool with skillEffectCount hidden effects; it needs instance to be set by Awake
    /// first.
    /// </summary>
    public static void LoadBossSkillEffect()
    {
        instance.bossSkillEffectPool = new List<GameObject>();
        for (int i = 0; i < skillEffectCount; ++i)
        {
            GameObject which = null;
            which = Instantiate(instance.bossSkillEffect) as GameObject;
            which.transform.parent = instance.skillEffectContain;
            which.transform.localPosition = Vector3.zero;
            which.transform.localScale = Vector3.one;
            instance.bossSkillEffectPool.Add(which);
            which.SetActive(false);
        }
    }

    /// <summary>
    /// A new hit effect is instantiated on every call and placed at the world hit point.
    /// </summary>
    public void ShowFingerHitEffect(Vector3 hitPoint)
    {
        GameObject obj = Instantiate(fingerHitEffect) as GameObject;
        obj.transform.parent = skillEffectContain;
        obj.transform.position = hitPoint;
        obj.transform.localScale = Vector3.one;
    }
}
