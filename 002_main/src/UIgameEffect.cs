/*
 * Drives the in-game UI effects by polling state on LTUIInterface.instance every frame from
 * Update. Each Check method reads a flag, value or index, starts NGUI tweens, particle systems or
 * coroutines, and usually writes the value back to its idle state so the effect fires once. Coin
 * bursts and damage numbers come from small pools of cloned template objects kept in string-keyed
 * dictionaries. The mission banner runs as a small state machine keyed on preMissionID, and tween
 * callbacks call public methods here by name when an animation finishes. Start must run before the
 * first Update, because it records the template tween values that Reset replays. reset, _FlushAll
 * and resetDictionary hide the effects and, in the first two, stop running coroutines.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIgameEffect : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this component's Start has run.
    /// </summary>
    public static UIgameEffect instance;
    /// <summary>
    /// Template for the coin burst; it is pool entry "0", and Start copies its TweenPosition and
    /// TweenScale settings as the values every clone replays.
    /// </summary>
    public GameObject tp;
    /// <summary>
    /// World-space point that coins fly toward at the end of CoroutineCoinChange.
    /// </summary>
    public Transform coinp;
    /// <summary>
    /// Coin burst pool keyed "0" to "9". Keys are only ever added in order with no gaps, so index
    /// loops up to Count reach every entry.
    /// </summary>
    private Dictionary<string, GameObject> BaoJinBiObj = new Dictionary<string, GameObject>();
    //击血
    private Dictionary<string, GameObject> JianxueObj = new Dictionary<string, GameObject>();

    /// <summary>
    /// Layout: [0] is the template's rest position, then the from/to pair of each TweenPosition, so
    /// [1],[2] belong to the first and [3],[4] to the second; the array has room for two.
    /// </summary>
    private Vector3[] tpPosition = new Vector3[5];
    /// <summary>
    /// Duration of each TweenPosition on the template, in component order.
    /// </summary>
    private float[] tpDuration;

    /// <summary>
    /// From and to scale of the template's TweenScale; there is room for one component's pair.
    /// </summary>
    private Vector3[] tsScale = new Vector3[2];
    private float[] tsDuration;

    private TweenPosition am;
    public ParticleSystem biaoxueAnim;

    public GameObject jianxueBomb;
    public GameObject RoleAddBlood;
    public GameObject xiaLaKuang;

    /// <summary>
    /// Element 0 slides in first and element 1 answers it in CoroutineRoleDialog; both must be
    /// assigned.
    /// </summary>
    public GameObject[] RoleDialog;
    /// <summary>
    /// Indexed by CurSelectRoleIdInUI - 100, so role id 101 uses element 1.
    /// </summary>
    public Texture[] roleDialogIcon;

    public GameObject ChaseAfter_kill;
    public GameObject ChaseAfter_title;
    /// <summary>
    /// Rest positions of the chase panels, captured in Start before any tween moves them; the hide
    /// tweens and reset_ChaseAfter return to them.
    /// </summary>
    private Vector3 kill_p;
    private Vector3 title_p;


    public GameObject readyAttack;
    public GameObject LevelUpWarning;


    public GameObject warning;

    public GameObject MissionSystem;
    
    private GameObject missionlefttorightkuang;
    private GameObject missionrighttoleftkuang;
    private GameObject missionShow;
    private GameObject missionComplete;
    private GameObject missionFailed;
    private GameObject missionRewards;
    private UILabel missionLabel;

    /// <summary>
    /// Mission id whose banner is shown, or -1 for none; a change in the polled id restarts the
    /// slide-in.
    /// </summary>
    private int preMissionID = -1;
    /// <summary>
    /// Seconds both banner frames take to slide in.
    /// </summary>
    public float kuangTime = 1f;
    public float CompleteTime = 1f;

    public float bombtime;
    public float stoptime;
    private Vector3 targetp;

    /// <summary>
    /// Indexed by mission_Type - 1, so mission types run from 1 to 8.
    /// </summary>
    private string[] missionIcon = new string[]
    {
        "Item6",//击杀
        "Item2",//连击
        "Item4",//点石头
        "Item5",//金币
        "Scroll1",//故事主线地洞1
        "Scroll2",//故事主线地洞2
        "Scroll3",//故事主线地洞3
        "Item6"//地洞
    };

    /// <summary>
    /// Last progress value written to missionLabel, so the text is rewritten only when it changes.
    /// </summary>
    private int premissionValue;
    /// <summary>
    /// Set when a new mission id appears; refreshMissionNum and MissionCompleteplay read it, so
    /// they need a mission to have started first.
    /// </summary>
    private UIGameMisson mission;

    /// <summary>
    /// Looks up the mission banner children by name; a missing child makes .gameObject throw here.
    /// missionLabel is not found here but in reSetMission.
    /// </summary>
    private void Awake()
    {
        missionlefttorightkuang = MissionSystem.transform.FindChild("lefttoright").gameObject;
        missionrighttoleftkuang = MissionSystem.transform.FindChild("righttoleft").gameObject;
        missionShow = MissionSystem.transform.FindChild("missionshow").gameObject;
        missionComplete = MissionSystem.transform.FindChild("targetachieve").gameObject;
        missionRewards = MissionSystem.transform.FindChild("missionReward").gameObject;
        missionFailed = MissionSystem.transform.FindChild("targetFailed").gameObject;
    }
    void Start()
    {
        instance = this;
        // Keeps the particle system still until BaoxueChecked places and plays it.
        biaoxueAnim.Stop();

        // Registering the templates as key "0" makes the pools reuse them before cloning.
        BaoJinBiObj.Add(0 + "", tp);
        JianxueObj.Add(0 + "", jianxueBomb);

        tpPosition[0] = tp.transform.localPosition;

        TweenPosition[] tpArray = tp.GetComponents<TweenPosition>();
        tpDuration = new float[tpArray.Length];
        // With two TweenPosition components, i = 0 fills [1] and [2] and i = 1 fills [3] and [4],
        // matching the reads in Reset.
        for (var i = 0; i < tpArray.Length; i++)
        {
            tpPosition[i * 2 + 1] = tpArray[i].from;
            tpPosition[(i + 1) * 2] = tpArray[i].to;
            tpDuration[i] = tpArray[i].duration;
        }

        TweenScale[] tsArray = tp.GetComponents<TweenScale>();
        tsDuration = new float[tsArray.Length];
        for (var i = 0; i < tsArray.Length; i++)
        {
            tsScale[i * 2] = tsArray[i].from;
            tsScale[i * 2 + 1] = tsArray[i].to;
            tsDuration[i] = tsArray[i].duration;
        }

        // Read before any effect tween runs, so these are the true resting points.
        kill_p = ChaseAfter_kill.transform.localPosition;
        title_p = ChaseAfter_title.transform.localPosition;

        
        //readyAttack
        TweenPosition attack_tp = readyAttack.GetComponent<TweenPosition>();
        // Pushes the tween length to LTUIInterface; CheckReadyTOAttack pushes it again each time
        // the effect plays.
        LTUIInterface.instance.setReadyTime(attack_tp.duration);
       

        TweenPosition warning_tp = LevelUpWarning.GetComponent<TweenPosition>();
        LTUIInterface.instance.setWarningTime(warning_tp.duration);
        

        // Hidden until CheckcRoleAddHp has a heal amount to show.
        RoleAddBlood.SetActive(false);

        Debug.Log("GameEffect");
    }

    /// <summary>
    /// Runs every poll each frame in a fixed order; each handler checks its own state on
    /// LTUIInterface and most reset it once acted on.
    /// </summary>
    void Update()
    {
        CheckcRoleAddHp();

        BombCoinsChecked();

        BaoxueChecked();
       
        GetBaoxiangChecked();

        SkillHunPoChecked();//技能弹出来的元素

        EnemyDropHpValueChecked();//减血产生的元素

        CheckLittleMapAppear();

        CheckXialaKuang();

        CheckRoleDialog();

        CheckLeftButtons();

        CheckSystemTips();

        CheckYiJiBiSha();

        CheckChaseAfter();

        CheckWarning();

        CheckReadyTOAttack();

        CheckLevelUpWarning();

        CheckMissionSystem();
    }

    /// <summary>
    /// Fills both the compact progress view and the sliding detail frame. Progress is shown as
    /// remaining over total: total 10 with value 3 gives "7/10". It also caches missionLabel for
    /// refreshMissionNum.
    /// </summary>
    private void reSetMission(UIGameMisson mission)
    {
        missionShow.transform.FindChild("icon").GetComponent<UISprite>().spriteName = missionIcon[mission.mission_Type - 1];
        missionLabel = missionShow.transform.FindChild("mission").GetComponent<UILabel>();
        missionLabel.text = (mission.mission_Totalvalue - mission.mission_value) + "/" + mission.mission_Totalvalue;

        missionrighttoleftkuang.transform.FindChild("mission").GetComponent<UILabel>().text = mission.mission_desc + mission.mission_value;
        // Reward text is the fixed prefix followed by mission_Rewards.
        missionrighttoleftkuang.transform.FindChild("rewards").GetComponent<UILabel>().text = "奖励：金币x" + mission.mission_Rewards;

        missionrighttoleftkuang.transform.FindChild("icon").GetComponent<UISprite>().spriteName = missionIcon[mission.mission_Type - 1];
    }

    /// <summary>
    /// Uses the same remaining/total format as reSetMission, with the polled value in place of
    /// mission_value.
    /// </summary>
    private void refreshMissionNum(int number)
    {
        if (premissionValue != number)
        {
            premissionValue = number;
            missionLabel.text = (mission.mission_Totalvalue - number) + "/" + mission.mission_Totalvalue;
        }
    }

    /// <summary>
    /// Checked in priority order: completed, failed, active mission, no mission. The completed and
    /// failed branches clear their flag and the mission id, so each plays once; on the next frame
    /// the id is -1 and the last branch hides the banner frames.
    /// </summary>
    private void CheckMissionSystem()
    {
        int missionID = LTUIInterface.instance.getCurMission();
        if (LTUIInterface.instance.getIsMissionEndd())
        {
            TweenPosition tp = missionComplete.GetComponent<TweenPosition>();

            // Rewinds before PlayForward so a repeat completion starts from the start pose. The
            // tween later calls missionCompleteOver by name on this object, so that method name
            // must stay in step with this string.
            tp.ResetToBeginning();
            tp.duration = CompleteTime;
            tp.eventReceiver = this.gameObject;
            tp.callWhenFinished = "missionCompleteOver";
            tp.PlayForward();
            missionComplete.SetActive(true);

            // Clearing the id here lets the next frame's no-mission branch hide the frames, while
            // the completion banner keeps playing.
            LTUIInterface.instance.setCurMission(-1);
            preMissionID = -1;

            LTUIInterface.instance.setIsMissionEnd(false);
            
            return;
        }
        else if (LTUIInterface.instance.getIsMissionFailed())
        {
            TweenPosition tp = missionFailed.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            tp.duration = CompleteTime;
            tp.eventReceiver = this.gameObject;
            tp.callWhenFinished = "missionFailedOver";

            tp.PlayForward();
            missionFailed.SetActive(true);


            LTUIInterface.instance.setCurMission(-1);
            preMissionID = -1;

            // Unlike the completed branch, the failed branch hides the frames at once.
            missionlefttorightkuang.SetActive(false);
            missionrighttoleftkuang.SetActive(false);
            missionShow.SetActive(false);

            LTUIInterface.instance.setIsMissionFailed(false);
            return;
        }
        else if (missionID > 0)
        {
            // Runs once per new id. Both frames slide in for kuangTime, but only the right-to-left
            // frame carries the missionMoveOver callback, which swaps both frames for the compact
            // view.
            if (preMissionID != missionID)
            {
                preMissionID = missionID;

                var rightPosition = missionrighttoleftkuang.transform.localPosition;
                TweenPosition tp = missionrighttoleftkuang.GetComponent<TweenPosition>();
                tp.ResetToBeginning();
                tp.duration = kuangTime;
                tp.eventReceiver = this.gameObject;
                tp.callWhenFinished = "missionMoveOver";
                tp.PlayForward();

                var leftPosition = missionlefttorightkuang.transform.localPosition;
                TweenPosition tp2 = missionlefttorightkuang.GetComponent<TweenPosition>();
                tp2.ResetToBeginning();
                tp2.duration = kuangTime;
                tp2.PlayForward();

                // Mission ids are 1-based: missionID 3 reads element 2.
                mission = UIReadData.instance.gameMissions[missionID - 1];

                reSetMission(mission);

                missionrighttoleftkuang.SetActive(true);
                missionlefttorightkuang.SetActive(true);
            }

            int num = LTUIInterface.instance.getCurrentMissionValue();
            // Values of zero or below leave the label as it is; only positive values reach
            // refreshMissionNum.
            if (num <= 0)
            {
                num = 0;
            }
            else
                refreshMissionNum(num);
        }
        else
        {
            preMissionID = -1;
            missionlefttorightkuang.SetActive(false);
            missionrighttoleftkuang.SetActive(false);
            missionShow.SetActive(false);
        }
    }

    IEnumerator Missiondelay(TweenPosition tp)
    {
        yield return new WaitForSeconds(2f);
        tp.PlayReverse();
    }

    /// <summary>
    /// Slide-in finished: the large frames give way to the compact progress view.
    /// </summary>
    public void missionMoveOver()
    {
        missionlefttorightkuang.SetActive(false);
        missionrighttoleftkuang.SetActive(false);
        missionShow.SetActive(true);
    }

    /// <summary>
    /// Puts the reward label back at its origin and hides the reward and completion objects.
    /// </summary>
    public void rewardsAlphaOver()
    {
        missionRewards.transform.FindChild("mission").localPosition = Vector3.zero;
        missionRewards.SetActive(false);
        missionComplete.SetActive(false);
    }

    /// <summary>
    /// The same callback fires after the forward and the reverse pass. A banner y of exactly 300 is
    /// treated as the end of the return trip and hides it; any other position means the forward
    /// pass just ended, so the return is scheduled one second later.
    /// </summary>
    public void missionCompleteOver()
    {
        TweenPosition tp = missionComplete.GetComponent<TweenPosition>();
        if (missionComplete.transform.localPosition.y == 300f)
        {
            missionComplete.SetActive(false);
            CancelInvoke("MissionCompleteplay");
        }
        else
        {
            Invoke("MissionCompleteplay", 1f);
        }
    }

    /// <summary>
    /// Sends the completion banner back, and shows the reward label at its origin, fading alpha
    /// from 1 to 0.01 over CompleteTime while its legacy Animation plays. Needs mission to be set.
    /// </summary>
    private void MissionCompleteplay()
    {
        TweenPosition tp = missionComplete.GetComponent<TweenPosition>();
        tp.PlayReverse();
        missionRewards.SetActive(true);
        GameObject obj = missionRewards.transform.FindChild("mission").gameObject;
        obj.transform.localPosition = Vector3.zero;
        UILabel label = obj.GetComponent<UILabel>();
        label.alpha = 1f;
        TweenAlpha tpa = TweenAlpha.Begin(label.gameObject, CompleteTime, 0.01f);
        tpa.eventReceiver = this.gameObject;
        tpa.callWhenFinished = "";

        label.text = "奖励：金币x" + mission.mission_Rewards;

        obj.animation.Play();
    }

    /// <summary>
    /// Same two-pass pattern as missionCompleteOver, but the one-second hold comes from the tween's
    /// delay instead of Invoke.
    /// </summary>
    public void missionFailedOver()
    {
        TweenPosition tp = missionFailed.GetComponent<TweenPosition>();
        if (missionFailed.transform.localPosition.y == 300f)
        {
            missionFailed.SetActive(false);
        }
        else
        {
            tp.delay = 1f;
            tp.PlayReverse();
        }
    }

    /// <summary>
    /// A positive heal amount shows "+amount" at the position LTUIInterface gives, rising 100 units
    /// while fading over addHpShowTime. From (10,20,0) it moves to (10,120,0) in 0.2 s by default.
    /// The amount is then cleared to 0.
    /// </summary>
    private void CheckcRoleAddHp()
    {
        int num = LTUIInterface.instance.getCheckAddHP();
        if (num > 0)
        {
            RoleAddBlood.SetActive(true);
            RoleAddBlood.transform.GetChild(0).GetComponent<UILabel>().text = "+" + num;
            TweenPosition tp = RoleAddBlood.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            Vector3 startPos = LTUIInterface.instance.getAddHPPosition();
            // Placed at the start point before playing, so the label does not show at its old
            // position for a frame.
            RoleAddBlood.transform.localPosition = startPos;
            tp.eventReceiver = this.gameObject;
            tp.callWhenFinished = "AddHpTweenOver";
            tp.from = startPos;
            tp.duration = addHpShowTime;
            tp.to = new Vector3(startPos.x, startPos.y + 100f, startPos.z);
            tp.PlayForward();

            TweenAlpha ta = RoleAddBlood.GetComponent<TweenAlpha>();
            ta.ResetToBeginning();
            ta.duration = addHpShowTime;
            ta.PlayForward();

            LTUIInterface.instance.setCheckAddHp(0);
        }
    }

    /// <summary>
    /// Tween callback: blanks and hides the heal label until the next heal.
    /// </summary>
    public void AddHpTweenOver()
    {
        RoleAddBlood.transform.GetChild(0).GetComponent<UILabel>().text = "";
        RoleAddBlood.gameObject.SetActive(false);
    }

	/// <summary>
	/// Follows the flag as a level, not a one-shot: shown while true, hidden when false. The
	/// activeSelf check stops the fade from restarting every frame.
	/// </summary>
	private void CheckWarning()
    {
        bool isWarning = LTUIInterface.instance.getWarning();
        if (isWarning)
        {
            if (!warning.activeSelf)
            {
                warning.SetActive(true);
                TweenAlpha ta = warning.GetComponent<TweenAlpha>();
                ta.ResetToBeginning();
                ta.PlayForward();
            }
        }
        else
        {
            if (warning.activeSelf)
            {
                TweenAlpha ta = warning.GetComponent<TweenAlpha>();
                ta.ResetToBeginning();
            }
            warning.SetActive(false);
        }
    }

    /// <summary>
    /// Tween callback that hides the warning and rewinds its fade.
    /// </summary>
    public void WarningOver()
    {
        if (warning.activeSelf)
        {
            TweenAlpha ta = warning.GetComponent<TweenAlpha>();
            ta.ResetToBeginning();
        }
        warning.SetActive(false);
    }

    /// <summary>
    /// One-shot: the flag is cleared only after the effect starts. If the object is still active,
    /// the flag stays set and is served once ReadyAttackOver has hidden it.
    /// </summary>
    private void CheckReadyTOAttack()
    {
        bool isReady = LTUIInterface.instance.getReadyAttack();
        
        if (isReady)
        {
            if (!readyAttack.activeSelf)
            {
                readyAttack.SetActive(true);

                TweenPosition tp = readyAttack.GetComponent<TweenPosition>();
                LTUIInterface.instance.setReadyTime(tp.duration);
                
                Debug.Log("attack_tp.duration: " + tp.duration);
                tp.ResetToBeginning();
                
                tp.PlayForward();

                LTUIInterface.instance.setReadyAttack(false);
            }
        }
    }

    public void ReadyAttackOver()
    {
        if (readyAttack.activeSelf)
        {
            TweenPosition tp = readyAttack.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
        }
        readyAttack.SetActive(false);
    }

    /// <summary>
    /// Same one-shot pattern as CheckReadyTOAttack, using the level-up warning flag.
    /// </summary>
    private void CheckLevelUpWarning()
    {
        bool isLevelUpWarning = LTUIInterface.instance.getWarningTimeNow();
        if (isLevelUpWarning)
        {
            if (!LevelUpWarning.activeSelf)
            {
                LevelUpWarning.SetActive(true);
                TweenPosition tp = LevelUpWarning.GetComponent<TweenPosition>();
                LTUIInterface.instance.setWarningTime(tp.duration);
                Debug.Log("attack_tp.duration: " + tp.duration);
                tp.ResetToBeginning();
                tp.PlayForward();

                LTUIInterface.instance.setWarningTimeNow(false);
            }
        }
    }

    public void ReadyWarningOver()
    {
        if (LevelUpWarning.activeSelf)
        {
            TweenPosition tp = LevelUpWarning.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
        }
        LevelUpWarning.SetActive(false);
    }

    /// <summary>
    /// Pause after all four letters are shown, and the stagger between letters.
    /// </summary>
    private float YJBS_delayTime = 2f;
    private float YJBS_ComeOutTime = 0.05f;
    public float YJBS_AppearTime = 0f;
    private void CheckYiJiBiSha()
    {
    }

    /// <summary>
    /// Timeline: the four letters start at 0.3 scale, the Animation clip plays, and after 1 s each
    /// letter grows to full size over 0.2 s, 0.05 s apart. After a further 2 s, positions are
    /// restored, the letters hidden, and LTUIInterface told it is done, about 3.2 s in all.
    /// </summary>
    IEnumerator CoroutineYiJiBiSha(GameObject YJBS_Obj)
    {
        Vector3 rollbackPosition = YJBS_Obj.transform.localPosition;
        GameObject YiObj = YJBS_Obj.transform.FindChild("Yi").gameObject;
        GameObject JiObj = YJBS_Obj.transform.FindChild("Ji").gameObject;
        GameObject BiObj = YJBS_Obj.transform.FindChild("Bi").gameObject;
        GameObject ShaObj = YJBS_Obj.transform.FindChild("Sha").gameObject;
        YiObj.transform.localScale = 0.3f * Vector3.one;
        JiObj.transform.localScale = 0.3f * Vector3.one;
        BiObj.transform.localScale = 0.3f * Vector3.one;
        ShaObj.transform.localScale = 0.3f * Vector3.one;
        YiObj.SetActive(true);
        JiObj.SetActive(true);
        BiObj.SetActive(true);
        ShaObj.SetActive(true);
        
        Vector3 YiPosition = YiObj.transform.localPosition;
        Vector3 JiPosition = JiObj.transform.localPosition;
        Vector3 BiPosition = BiObj.transform.localPosition;
        Vector3 ShaPosition = ShaObj.transform.localPosition;

        YJBS_Obj.GetComponent<Animation>().Play("YiJiBiSha");

        yield return new WaitForSeconds(1f);
        float tweentime = 0.2f;
		YiObj.SetActive(true);
        TweenScale.Begin(YiObj, tweentime, Vector3.one);
		yield return new WaitForSeconds(YJBS_ComeOutTime);
		JiObj.SetActive(true);
        TweenScale.Begin(JiObj, tweentime, Vector3.one);
		yield return new WaitForSeconds(YJBS_ComeOutTime);
		BiObj.SetActive(true);
        TweenScale.Begin(BiObj, tweentime, Vector3.one);
		yield return new WaitForSeconds(YJBS_ComeOutTime);
		ShaObj.SetActive(true);
        TweenScale.Begin(ShaObj, tweentime, Vector3.one);
		yield return new WaitForSeconds(YJBS_ComeOutTime);

        yield return new WaitForSeconds(YJBS_delayTime);
        YJBS_Obj.transform.localPosition = rollbackPosition;

        YiObj.SetActive(false);
        JiObj.SetActive(false);
        BiObj.SetActive(false);
        ShaObj.SetActive(false);

        YiObj.transform.localPosition = YiPosition;
        JiObj.transform.localPosition = JiPosition;
        BiObj.transform.localPosition = BiPosition;
        ShaObj.transform.localPosition = ShaPosition;

        LTUIInterface.instance.SetYiJiBiSha(true);
    }
    /// <summary>
    /// Starts at the maximum and drops to 0 when the remaining distance reaches 0, so ChaseAfter
    /// starts once; reset_ChaseAfter puts it back.
    /// </summary>
    public int chasedistance = LTUIInterface.MaxChaseAfterdistance;
    public float ChaseAfterTime_delay = 5f;
    private int curdistance = 0;
    /// <summary>
    /// Each frame redraws the counter with the distance covered. With a maximum of 100 and 30
    /// remaining, it passes 70 covered, showing "30" and lighting segments 1 to 8.
    /// </summary>
    private void CheckChaseAfter()
    {
        int num = LTUIInterface.instance.getChaseAfterDistance();
        checkChaseAfter_process(LTUIInterface.MaxChaseAfterdistance-num,LTUIInterface.MaxChaseAfterdistance,false);
        if (num == 0)
        {
            if (chasedistance > num)
            {
                chasedistance = num;
                StartCoroutine(ChaseAfter());
            }
        }
    }

    /// <summary>
    /// Slides both chase panels back to their rest points over 0.2 s, then hides them.
    /// </summary>
    IEnumerator ChaseAfter()
    {
        TweenPosition.Begin(ChaseAfter_title, 0.2f, title_p);
        TweenPosition.Begin(ChaseAfter_kill, 0.2f, kill_p);
        
        yield return new WaitForSeconds(0.2f);
        ChaseAfter_title.SetActive(false);
        ChaseAfter_kill.SetActive(false);
    }

    /// <summary>
    /// Consumes the tip index by setting it back to -1.
    /// </summary>
    private void CheckSystemTips()
    {
        int tipsIndex = LTUIInterface.instance.GetSystemTipsIndex();
        if (tipsIndex != -1)
        {
            LTUIInterface.instance.SetSystemTipsIndex(-1);
        }
        
    }

    /// <summary>
    /// Consumes the index; only index 1 shows the chase panels and starts their slide-in.
    /// </summary>
    private void CheckLeftButtons()
    {
        int leftBtnIndex = LTUIInterface.instance.GetLeftBtnIndex();
        if (leftBtnIndex != -1)
        {
            LTUIInterface.instance.SetLeftBtnIndex(-1);

            if (leftBtnIndex == 1)
            {
                ChaseAfter_kill.SetActive(true);
                ChaseAfter_title.SetActive(true);
                StartCoroutine(CoroutineChaseAfter());
            }
        }
    }

    /// <summary>
    /// Moves the title 210 units down and the kill panel 800 units right over 0.2 s, then plays the
    /// Button's scale pulse from the start.
    /// </summary>
    IEnumerator CoroutineChaseAfter()
    {
        ChaseAfter_kill.transform.localScale = Vector3.one;
        TweenPosition.Begin(ChaseAfter_title, 0.2f, new Vector3(title_p.x, title_p.y-210, title_p.z));
        TweenPosition.Begin(ChaseAfter_kill, 0.2f, new Vector3(kill_p.x+800, kill_p.y, kill_p.z));

        yield return new WaitForSeconds(0.2f);

        TweenScale ts = ChaseAfter_kill.transform.FindChild("Button").GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.Play();
    }

    /// <summary>
    /// Drawing with 0 of 100 shows "100" and lights only the first progress segment.
    /// </summary>
    public void reset_ChaseAfter()
    {
        ChaseAfter_title.transform.localPosition = title_p;
        ChaseAfter_kill.transform.localPosition = kill_p;

        ChaseAfter_title.SetActive(false);
        ChaseAfter_kill.SetActive(false);
        chasedistance = LTUIInterface.MaxChaseAfterdistance;
        checkChaseAfter_process(0, 100, true);
    }

    /// <summary>
    /// Draws the remaining distance, MaxDistance - curDistance, as up to three digit sprites named
    /// bai, shi and ge, plus a ten-segment bar. MaxDistance must be nonzero.
    /// </summary>
    private void checkChaseAfter_process(int curDistance, int MaxDistance, bool forceReset)
    {
        //显示部分：
        GameObject obj = ChaseAfter_title.transform.FindChild("position_tips/Distance_Num").gameObject;
        int bai = 0;
        int shi = 0;
        int ge = 0;
        int curPos = -1;
        for (int i = 0; i < obj.transform.GetChildCount(); i++)
        {
            GameObject temp = obj.transform.GetChild(i).gameObject;

            UISprite uiSprite = temp.GetComponent<UISprite>();
            int num = MaxDistance - curDistance;
            int numi = 0;
            if (temp.name.Equals("bai"))
            {
                numi = (num / 100) % 10;
                bai = numi;
                curPos = 3;
            }
            else if (temp.name.Equals("shi"))
            {
                numi = (num / 10) % 10;
                shi = numi;
                curPos = 2;
            }
            else if (temp.name.Equals("ge"))
            {
                numi = (num) % 10;
                ge = numi;
                curPos = 1;
            }
            
            // Nonzero digits are always shown. A zero tens digit shows only inside a three-digit
            // number, and a zero units digit only when the whole number is 0 or at least 10. So
            // 105 shows "105", 5 shows "5" and 0 shows "0", while a zero hundreds digit is always
            // hidden.
            if (numi > 0)
            {
                if (!temp.activeSelf)
                {
                    temp.SetActive(true);
                }
            }
            else
            {
                if ((curPos == 2 && shi == 0 && num >= 100) || (curPos == 1 && ge == 0 && (num == 0 || num >= 10)))
                {
                    if (!temp.activeSelf)
                    {
                        temp.SetActive(true);
                    }
                }
                else
                {
                    temp.SetActive(false);
                }
            }
            // Digit sprites are named "m_" plus the digit, for example "m_7".
            uiSprite.spriteName = "m_" + numi;
        }
        // Integer progress in tenths: 70 of 100 gives 7, and segments i = 0 to 7 (children "1" to
        // "8") get the filled sprite.
        int index = (curDistance*10) / MaxDistance;
        GameObject obj2 = ChaseAfter_kill.transform.FindChild("dian_jindu").gameObject;
        for (int i = 0; i < 10; i++)
        {
            GameObject temp = obj2.transform.FindChild("" + (i + 1)).gameObject;
            UISprite uiSprite = temp.GetComponent<UISprite>();
            if (index >= i)
            {
                uiSprite.spriteName = "progress";
            }
            else
            {
                uiSprite.spriteName = "progress_bg";
            }
        }
    }


    /// <summary>
    /// Slides the button in, pulses its "wenzi" child, and holds for shieldTime. It then sets wenzi
    /// to 1.2 scale if it ended exactly at 1.35, otherwise 1, slides back and hides after 0.3 s.
    /// </summary>
    IEnumerator CoroutineLeftBtns(GameObject leftBtnObj)
    {
        if (leftBtnObj == null)
        {
            Debug.Log("LeftButtonObj Is Null!!! Please check first!!");
            yield return new WaitForSeconds(0f);
        }
        else
        {

            TweenPosition tpr = leftBtnObj.GetComponent<TweenPosition>();

            tpr.ResetToBeginning();
            tpr.PlayForward();

            yield return new WaitForSeconds(0.3f);

            GameObject wenzi = leftBtnObj.transform.FindChild("wenzi").gameObject;
            TweenScale tps = wenzi.GetComponent<TweenScale>();
            tps.ResetToBeginning();
            tps.Play();
            yield return new WaitForSeconds(shieldTime);
            if (wenzi.transform.localScale == Vector3.one * 1.35f)
            {
                wenzi.transform.localScale = Vector3.one * 1.2f;
            }
            else
            {
                wenzi.transform.localScale = Vector3.one;
            }
            tpr.PlayReverse();

            yield return new WaitForSeconds(0.3f);
            leftBtnObj.SetActive(false);

        }
    }

    /// <summary>
    /// A story id other than -1 fills both dialog boxes and starts their animation; the id is
    /// cleared so it plays once. Row juqingId, column 0 holds the first line, and column 1 + roleId
    /// holds the reply: role 102 reads column 3. Tool buttons are hidden while the dialog runs.
    /// </summary>
    private void CheckRoleDialog()
    {
        int juqingId = LTUIInterface.instance.isTimeToInstructGame();
        
        if (juqingId != -1)
        {
            if (juqingId != 1)//第一句不播
            {
                MusicManager.self.PlayGameInfoMusic(juqingId);
            }

            LTUIInterface.instance.setInstructGame(-1);

            var dialog0Txt = RoleDialog[0].transform.FindChild("bg/dialog_txt").GetComponent<UILabel>();
            var curRoleId = DataController.instance.CurSelectRoleIdInUI;
            var roleId = curRoleId - 100;
            RoleDialog[1].transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = roleDialogIcon[roleId];
            var dialog1Txt = RoleDialog[1].transform.FindChild("bg/dialog_txt").GetComponent<UILabel>();
            dialog0Txt.text = UIconfig.JuQingTxt[juqingId,0];
            dialog1Txt.text = UIconfig.JuQingTxt[juqingId,1+roleId];

            for (int i = 0; i < UIGameRun.instance.ToolsBtn.Length; i++)
            {
                UIGameRun.instance.ToolsBtn[i].SetActive(false);
                UIGameRun.instance.ToolsBtn_bgs[i].SetActive(false);
            }

            StartCoroutine(CoroutineRoleDialog(RoleDialog[0], RoleDialog[1]));
        }
        
    }

    /// <summary>
    /// With StayTime 2, the first box slides in over 0.3 s and holds for 2.3 s. The second then
    /// slides in as the first leaves, the first is reset to its tween's from point and hidden 0.35
    /// s later, and the second holds for 2 s before sliding off and resetting. That is about 5 s in
    /// all. Tool buttons come back only if isToolsShow is set.
    /// </summary>
    IEnumerator CoroutineRoleDialog(GameObject dialog, GameObject DelayDialog2)
    {
        TweenPosition tp = dialog.GetComponent<TweenPosition>();
        TweenPosition DelayTp = DelayDialog2.GetComponent<TweenPosition>();
        dialog.SetActive(true);
        Vector3 originPosition = tp.from;
        TweenPosition.Begin(dialog, 0.3f, new Vector3(95f, 237f, 0f));
        yield return new WaitForSeconds(StayTime + 0.3f);
        if (UIGameRun.instance.isToolsShow)
        {
            for (int i = 0; i < UIGameRun.instance.ToolsBtn.Length; i++)
            {
                UIGameRun.instance.ToolsBtn[i].SetActive(true);
                UIGameRun.instance.ToolsBtn_bgs[i].SetActive(true);
            }
        }
        DelayDialog2.SetActive(true);
        Vector3 originPosition2 = DelayTp.from;
        TweenPosition.Begin(DelayDialog2, 0.3f, new Vector3(435f, 125f, 0f));
        TweenPosition.Begin(dialog, 0.3f, new Vector3(-450f, 237f, 0f));

        yield return new WaitForSeconds(0.35f);
        dialog.transform.localPosition = originPosition;
        dialog.SetActive(false);

        yield return new WaitForSeconds(StayTime);

        TweenPosition.Begin(DelayDialog2, 0.3f, new Vector3(1100f, 125f, 0f));

        yield return new WaitForSeconds(0.35f);
        DelayDialog2.transform.localPosition = originPosition2;
        DelayDialog2.SetActive(false);
    }

    /// <summary>
    /// Ids 0 to 7 (shifted to cases 1 to 8) show tip Xiala_ZiTips[kuangId]; any other id is only
    /// cleared. Either way the request is reset to Story_Null.
    /// </summary>
    private void CheckXialaKuang()
    {
        int kuangId = LTUIInterface.instance.getXiaLaKuang();

        if (kuangId > -1)
        {
            int kuangId2 = kuangId + 1;
            switch (kuangId2)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    xiaLaKuang.SetActive(true);
                    xiaLaKuang.transform.FindChild("wenben").GetComponent<UILabel>().text = UIconfig.Xiala_ZiTips[kuangId];
                    StartCoroutine(XialaKuangCoroutine(xiaLaKuang));
                    break;
                default:
                    break;
            }
            LTUIInterface.instance.setXiaLaKuang(UIStoryType.Story_Null);
        }
    }

    /// <summary>
    /// Starts the box at its tween's from point, plays forward, holds 2 s, plays in reverse, and
    /// hides it 0.5 s later.
    /// </summary>
    IEnumerator XialaKuangCoroutine(GameObject DiKuangObj)
    {

        Vector3 p = DiKuangObj.GetComponent<TweenPosition>().from;
        Vector3 b = DiKuangObj.GetComponent<TweenPosition>().to;
        DiKuangObj.transform.localPosition = b;

        DiKuangObj.transform.localPosition = p;

        TweenPosition tp = DiKuangObj.GetComponent<TweenPosition>();
        tp.PlayForward();
        yield return new WaitForSeconds(2f);
        tp.PlayReverse();
        yield return new WaitForSeconds(0.5f);
        DiKuangObj.SetActive(false);
    }
    private void CheckLittleMapAppear()
    {
    }

    /// <summary>
    /// Takes the first free slot among keys "0" to "29": the first missing key creates a clone,
    /// otherwise the first inactive entry is reused. Keys 0 to 4 all active gives a new clone under
    /// "5". If all 30 are active, this hit is not shown.
    /// </summary>
    private void EnemyDropHpValueChecked()
    {
        int num = LTUIInterface.instance.getHpdropValue();
        if (num > 0)
        {
            LTUIInterface.instance.setHpdropValue(0);

            Vector3 pos = LTUIInterface.instance.GetHpDropPosition();

            for (int i = 0; i < 30; i++)
            {
                GameObject TrueObj;
                if (!JianxueObj.ContainsKey(i + ""))
                {
                    TrueObj = Instantiate(jianxueBomb) as GameObject;
                    TrueObj.transform.parent = jianxueBomb.transform.parent;
                    TrueObj.transform.localScale = Vector3.one;
                    TrueObj.transform.localPosition = Vector3.zero;
                    TrueObj.transform.localRotation = Quaternion.identity;

                    Renderer[] renders = TrueObj.GetComponentsInChildren<Renderer>();
                    foreach (Renderer render in renders)
                    {
                        // Puts every renderer in the clone on the "UI2" layer.
                        render.gameObject.layer = LayerMask.NameToLayer("UI2");
                    }
                    JianxueObj.Add(i+"", TrueObj);

                    TrueObj.SetActive(true);
                    TrueObj.transform.localPosition = pos;

                    StartCoroutine(JianxueValueCoroutine(TrueObj, num));
                    break;
                }
                else
                {
                    TrueObj = JianxueObj[i+""];
                    if (!TrueObj.activeSelf)
                    {
                        TrueObj.transform.localPosition = pos;
                        TrueObj.SetActive(true);

                        StartCoroutine(JianxueValueCoroutine(TrueObj, num));
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// When the flag is set, skillItemReset adds the stored value as MP, then the flag is cleared.
    /// </summary>
    private void SkillHunPoChecked()
    {
        bool isGetSpecialItem = LTUIInterface.instance.getIsSkillAddTime();
        if (isGetSpecialItem)
        {
            skillItemReset();
            LTUIInterface.instance.SetSkillAddTime(false);
        }
    }

    private void GetBaoxiangChecked()
    {
    }

    /// <summary>
    /// One-shot: moves the particle system to the position LTUIInterface gives and restarts it
    /// there.
    /// </summary>
    private void BaoxueChecked()
    {
        if (LTUIInterface.instance.getBiaoXue())
        {
            LTUIInterface.instance.setBiaoXue(false);
            if (!biaoxueAnim.gameObject.activeSelf)
            {
                biaoxueAnim.gameObject.SetActive(true);
            }
            biaoxueAnim.transform.localPosition = LTUIInterface.instance.GetBiaoXuePosition();
            biaoxueAnim.Play();
        }
    }


    /// <summary>
    /// Same pool search as EnemyDropHpValueChecked, but up to ten coin objects; if all ten are
    /// busy, this request shows nothing. Reset starts the burst animation for the chosen object.
    /// </summary>
    private void BombCoinsChecked()
    {
        if (LTUIInterface.instance.getIsBombCoin())
        {
            LTUIInterface.instance.setBombCoin(false);
            for (int i = 0; i < 10; i++)
            {
                GameObject TrueObj;
                if (!BaoJinBiObj.ContainsKey(i + ""))
                {
                    TrueObj = Instantiate(tp) as GameObject;
                    TrueObj.transform.parent = tp.transform.parent;
                    TrueObj.transform.localScale = Vector3.one;
                    TrueObj.transform.localPosition = Vector3.zero;
                    TrueObj.transform.localRotation = Quaternion.identity;

                    Renderer[] renders = TrueObj.GetComponentsInChildren<Renderer>();
                    foreach (Renderer render in renders)
                    {
                        render.gameObject.layer = LayerMask.NameToLayer("UI2");
                    }
                    BaoJinBiObj.Add(i + "",TrueObj);

                    TrueObj.SetActive(true);
                    TrueObj.transform.FindChild("SmallSparks").GetComponent<ParticleSystem>().Stop();
                    Reset(TrueObj, LTUIInterface.instance.GetBombCoinPosition());

                    break;
                }
                else
                {
                    TrueObj = BaoJinBiObj[i + ""];
                    if (!TrueObj.activeSelf)
                    {
                        TrueObj.transform.FindChild("SmallSparks").GetComponent<ParticleSystem>().Stop();
                        Reset(TrueObj, LTUIInterface.instance.GetBombCoinPosition());
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the skill-none flag only when both skill slots of the selected role are Skill_null. It
    /// then hides the bleed effect, dialogs and damage numbers, and stops every coroutine on this
    /// component.
    /// </summary>
    public void _FlushAll()
    {
        int curSelectRoleInUI = DataController.instance.CurSelectRoleIdInUI;
        if (LTUIInterface.instance.getHeroSkillType(curSelectRoleInUI, 0).Equals(UISkillType.Skill_null) &&
            LTUIInterface.instance.getHeroSkillType(curSelectRoleInUI, 1).Equals(UISkillType.Skill_null))
        {
            LTUIInterface.instance.setSkillNone(true);
        }
        else
        {
            LTUIInterface.instance.setSkillNone(false);
        }
        biaoxueAnim.gameObject.SetActive(false);
        RoleDialog[0].transform.localPosition = new Vector3(-450f, 237f, 0f);
        RoleDialog[1].transform.localPosition = new Vector3(1100f, 89f, 0f);
        for (int i = 0; i < RoleDialog.Length; i++)
        {
            RoleDialog[i].SetActive(false);
        }

        for (int i = 0; i < JianxueObj.Count; i++)
        {
            JianxueObj[i + ""].SetActive(false);
        }
        StopAllCoroutines();
    }

    /// <summary>
    /// Moves the stored value into MP and zeroes it, so each amount is added only once.
    /// </summary>
    private void skillItemReset()
    {
        int addValue = LTUIInterface.instance.getEnemyDiedAddValue();

        UIGameRun.instance.addMp(addValue);
        UIGameRun.instance.CheckMPUpdate();

        LTUIInterface.instance.setEnemyDiedAddValue(0);
    }

    /// <summary>
    /// Replays the template tweens shifted by newPosition. With tpPosition[0] of (0,10,0) and
    /// newPosition (100,50,0), the coin starts at (100,60,0) and every from/to pair moves by the
    /// same offset. CoroutineCoinChange then flies the coin away.
    /// </summary>
    private void Reset(GameObject obj,Vector3 newPosition)
    {
        obj.SetActive(true);
        obj.transform.localScale = tsScale[0];
        obj.transform.localPosition = tpPosition[0] + newPosition;
        TweenPosition[] tpArray = obj.GetComponents<TweenPosition>();
        for (var i = 0; i < tpArray.Length; i++)
        {
            tpArray[i].ResetToBeginning();
            tpArray[i].from = tpPosition[i * 2 + 1] + newPosition;
            tpArray[i].to = tpPosition[(i + 1) * 2] + newPosition;
            tpArray[i].duration = tpDuration[i];
            tpArray[i].PlayForward();
        }

        TweenScale[] tsArray = obj.GetComponents<TweenScale>();
        for (var i = 0; i < tsArray.Length; i++)
        {
            tsArray[i].ResetToBeginning();
            tsArray[i].from = tsScale[0];
            tsArray[i].to = tsScale[1];
            tsArray[i].duration = tsDuration[i];
            tsArray[i].PlayForward();
        }

        StartCoroutine(CoroutineCoinChange(obj,newPosition));
    }

    IEnumerator CoroutineCoinChange(GameObject obj, Vector3 newPosition)
    {
		// Half a second of the burst plays before the sparks start and the coin heads for coinp.
		yield return new WaitForSeconds(0.5f);
        obj.transform.FindChild("SmallSparks").GetComponent<ParticleSystem>().Play();

        //原始位置
        Vector3 target = obj.transform.localPosition;
        //移动到右上角
        obj.transform.position = coinp.position;
        // Setting the world position and reading localPosition turns coinp into the coin's parent
        // space, used as the tween target.
        targetp = obj.transform.localPosition;

        //回到原始位置
        tp.transform.localPosition = target;
        // GetComponent takes only the first TweenPosition and TweenScale, retargeted to fly from
        // tpPosition[4] + newPosition to coinp, shrinking from 3 to 1 over 0.5 s. tpPosition[4] is
        // zero when the template has fewer than two TweenPosition components.
        TweenPosition tp2 = obj.GetComponent<TweenPosition>();
        tp2.ResetToBeginning();
        tp2.from = tpPosition[4] + newPosition;
        tp2.to = targetp;
        tp2.duration = 0.5f;
        tp2.PlayForward();

        TweenScale ts2 = obj.GetComponent<TweenScale>();
        ts2.ResetToBeginning();
        ts2.from = 3 * Vector3.one;
        ts2.to = Vector3.one;
        ts2.duration = 0.5f;
        ts2.PlayForward();

        yield return new WaitForSeconds(0.5f);
        // Hiding the coin frees its pool slot before the coin is counted.
        obj.SetActive(false);

        LTUIInterface.instance.getInterface().AddCoin();

    }

    /// <summary>
    /// Hides every pooled coin and damage number, then rewinds and hides the ready, level-up and
    /// warning effects if they are showing; it stops no coroutines.
    /// </summary>
    public void resetDictionary()
    {
        for (int i = 0; i < BaoJinBiObj.Count; i++)
        {
            BaoJinBiObj[i+""].SetActive(false);
        }
        for (int i = 0; i < JianxueObj.Count; i++)
        {
            JianxueObj[i + ""].SetActive(false);
        }
        if (readyAttack.activeSelf)
        {
            TweenPosition tp = readyAttack.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            readyAttack.SetActive(false);
        }
        if (LevelUpWarning.activeSelf)
        {
            TweenPosition tp = LevelUpWarning.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            LevelUpWarning.SetActive(false);
        }
        if (warning.activeSelf)
        {
            TweenAlpha ta = warning.GetComponent<TweenAlpha>();
            ta.ResetToBeginning();
            warning.SetActive(false);
        }
    }

    public float addHpShowTime = 0.2f;

    public IEnumerator waitforAmoment(float time)
    {
        yield return new WaitForSeconds(time);
    }

    IEnumerator MoveToBaoXiangIcon()
    {
        yield return new WaitForSeconds(0.2f);
    }
    
    public float shieldTime = 3f;
    public float StayTime = 2f;
    

    /// <summary>
    /// Fades the number while its "Label" child plays the XueDong clip; after 0.9 s the object is
    /// hidden, which frees its pool slot.
    /// </summary>
    IEnumerator JianxueValueCoroutine(GameObject obj, int childValue)
    {
        TweenAlpha ta = obj.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.PlayForward();
        bool isRandRight = UnityEngine.Random.Range(0, 2) == 1;
        GameObject child = obj.transform.FindChild("Label").gameObject;

        child.GetComponent<UILabel>().text = childValue + "";

        child.animation.Play("XueDong");

        yield return new WaitForSeconds(0.9f);
        obj.SetActive(false);
    }

    /// <summary>
    /// Restores the button text scale, slides the button out and tells LTUIInterface the button was
    /// used.
    /// </summary>
    public void ClickYiJiBiSha(GameObject obj)
    {
        obj.transform.FindChild("wenzi").localScale = Vector3.one;
        StartCoroutine(CoroutineClickLeftBtns(obj));
        LTUIInterface.instance.RunClickLeft_YiJiBiSha();
    }

    /// <summary>
    /// A null obj falls back to the Button under ChaseAfter_kill.
    /// </summary>
    public void ChaseAfterRun(GameObject obj)
    {
        if (obj == null)
        {
            obj = ChaseAfter_kill.transform.FindChild("Button").gameObject;
        }
        StartCoroutine(CoroutineClickChaseAfter(obj));
        LTUIInterface.instance.RunClickLeft_DiJiZhuiSha();
    }

    /// <summary>
    /// Does nothing once no distance is left. Otherwise it tries to spend 10 diamonds; on success
    /// the chase runs, and when CostCurrency returns false the game is paused instead.
    /// </summary>
    public void ClickDiJiZhuiSha(GameObject obj)
    {
        if (LTUIInterface.instance.getChaseAfterDistance() <= 0)
        {
            return;
        }

        if (LTUIInterface.instance.CostCurrency(UICurrencyType.Diamond, 10))
        {
            ChaseAfterRun(obj);
        }
        else
        {
            LTUIInterface.instance.setGameRunPause(true);
        }
    }

    public void ClickProtect(GameObject obj)
    {
        StartCoroutine(CoroutineClickLeftBtns(obj));
        LTUIInterface.instance.RunClickLeft_protect();
    }

    /// <summary>
    /// Plays the parent panel's and the title's position tweens in reverse, then after 0.3 s resets
    /// the chase UI to its rest state.
    /// </summary>
    IEnumerator CoroutineClickChaseAfter(GameObject ChaseObj)
    {
        if (ChaseObj == null)
        {
            Debug.Log("LeftButtonObj Is Null!!! Please check first!!");
            yield return new WaitForSeconds(0f);
        }
        else
        {
            TweenPosition tpr = ChaseObj.transform.parent.gameObject.GetComponent<TweenPosition>();
            tpr.ResetToBeginning();
            tpr.PlayReverse();

            TweenPosition tpr2 = ChaseAfter_title.GetComponent<TweenPosition>();
            tpr2.ResetToBeginning();
            tpr2.PlayReverse();
            yield return new WaitForSeconds(0.3f);

            reset_ChaseAfter();
        }
    }

    /// <summary>
    /// Slides the button back with its tween in reverse and hides it after 0.3 s.
    /// </summary>
    IEnumerator CoroutineClickLeftBtns(GameObject leftBtnObj)
    {
        if (leftBtnObj == null)
        {
            Debug.Log("LeftButtonObj Is Null!!! Please check first!!");
            yield return new WaitForSeconds(0f);
        }
        else
        {
            TweenPosition tpr = leftBtnObj.GetComponent<TweenPosition>();
            tpr.ResetToBeginning();
            tpr.PlayReverse();
            yield return new WaitForSeconds(0.3f);
            leftBtnObj.SetActive(false);
        }
    }

    /// <summary>
    /// Stops all coroutines first, so nothing resumes into the states set below. It then hides the
    /// tip box, dialogs and damage numbers, resets the chase UI and cancels a pending
    /// MissionCompleteplay.
    /// </summary>
    public void reset()
    {
        StopAllCoroutines();
        xiaLaKuang.SetActive(false);
        LTUIInterface.instance.setXiaLaKuang(UIStoryType.Story_Null);
        RoleDialog[0].transform.localPosition = new Vector3(-450f, 237f, 0f);
        RoleDialog[1].transform.localPosition = new Vector3(1100f, 125f, 0f);
        RoleDialog[0].SetActive(false);
        RoleDialog[1].SetActive(false);
        for (int i = 0; i < JianxueObj.Count; i++)
        {
            JianxueObj[i + ""].SetActive(false);
        }
        reset_ChaseAfter();

        if (IsInvoking("MissionCompleteplay"))
        {
            CancelInvoke("MissionCompleteplay");
        }
    }

    public void ResetYiJiBisha()
    {
        // StartCoroutine needs an active object, so this does nothing while the object is
        // inactive.
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(resetYiJiBisha());
        }
    }

    IEnumerator resetYiJiBisha()
    {
        yield return new WaitForSeconds(0.3f);
    }
}
