/// <summary>
/// Runs boss tap challenges. A BeginQTE event either toggles the objects hidden during a challenge
/// (tags 1 and 2) or spawns a group of tap targets, each after its own delay. Every target is a
/// BossHit that reports its grade back through QTEResultEvent. When every spawned target has
/// reported, the round is graded, BossQTEResultEvent is broadcast and the targets are destroyed. A
/// play count stored through PlayerUtils makes the first guidStep rounds tutorials with a pointing
/// finger, and in those rounds targets do not time out. GamePause forwards pausing to the live
/// targets.
/// </summary>
public class BossBattleManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// 多少局
    /// </summary>
    const string Teach_Time = "Boss_Battle_Teach_Time"; 
    static BossBattleManager _instance;
    /// <summary>
    /// Falls back to FindObjectOfType when read before Start has assigned _instance, for example
    /// from another object's Awake.
    /// </summary>
    public static BossBattleManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BossBattleManager>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Switched off while targets are on screen, and back on after grading or when a tag-2 BeginQTE
    /// arrives.
    /// </summary>
    public UnityEngine.GameObject[] hiddenObjInQTE;
    public UnityEngine.GameObject BOSS_QTE_PREFAB;
    public UnityEngine.GameObject resultShow;

    public UnityEngine.Transform qteContainer;
    /// <summary>
    /// Default spawn points, used when the chosen message has no positions of its own.
    /// </summary>
    public UnityEngine.Transform[] qtePossitions;
    /// <summary>
    /// Spawn groups chosen by BeginQTE.index. The length of an entry's qteDelayTime sets how many
    /// targets spawn.
    /// </summary>
    public System.Collections.Generic.List<BossQTEPositionMessage> qteMessages;
    /// <summary>
    /// BossHit keeps the Perfect grade until this many seconds have passed. greatTime is the later
    /// cutoff after which an untapped target fails.
    /// </summary>
    public float perfectTime;
    public float greatTime;
    public float lifeTime;
    /// <summary>
    /// Number of rounds, counted across sessions under Teach_Time, that run as tutorials.
    /// </summary>
    public int guidStep;
    //教学………………………………………………………………
    public UnityEngine.GameObject mGuid;
    public UnityEngine.Transform mFinger;

    /// <summary>
    /// qteNumber is how many results the round expects and receivedQTENumber how many have arrived.
    /// When the two are equal, the round is graded.
    /// </summary>
    private int qteNumber;
    private int receivedQTENumber;
    private System.Collections.Generic.List<BossQTEState> qteResult;
    /// <summary>
    /// Targets in spawn order. The tutorial finger indexes into this list by the number of results
    /// received so far.
    /// </summary>
    private System.Collections.Generic.List<BossHit> bossHits;
    private bool isGamePause;
    /// <summary>
    /// True during tutorial rounds. BossHit reads it and skips its timeouts.
    /// </summary>
    public bool isGuid;
    void Awake()
    {
        qteResult = new System.Collections.Generic.List<BossQTEState>();
        // Both handlers are removed again in OnDestroy.
        GameEventDispatcher.addListener("BeginQTE", OnShowQTE);
        GameEventDispatcher.addListener("QTEResultEvent", OnGetQTEResult);
        isGamePause = false;
        bossHits = new System.Collections.Generic.List<BossHit>();
    }
    void Start()
    {
        _instance = this;
    }
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("BeginQTE", OnShowQTE);
        GameEventDispatcher.removeListener("QTEResultEvent", OnGetQTEResult);
    }
    [UnityEngine.ContextMenu("重置教学")]
    public void ResetTeach()
    {
        PlayerUtils.Save(Teach_Time, 0);
    }
    public void GamePause(bool isPause)
    {
        // Only targets already in bossHits are affected.
        if (isPause)
        {
            foreach (BossHit hit in bossHits)
            {
                hit.StopBossHit();
            }
        }
        else
        {
            foreach (BossHit hit in bossHits)
            {
                hit.ContinueBossHit();
            }
        }
    }
    public bool isInQteGuide()
    {
        // Same test OnShowQTE uses to set isGuid, but this one reads the count without adding a
        // round.
        int qteTime = PlayerUtils.GetInt(Teach_Time, 0);

        return qteTime < guidStep;
    }
    public void OnShowQTE(object sender, GameEvent evt)
    {
        BeginQTE e = (BeginQTE)evt;
        // Tag 1 hides the listed objects and tag 2 shows them. Any other tag starts a round.
        if (e.nTag == 1 || e.nTag == 2)
        {
            foreach (UnityEngine.GameObject item in hiddenObjInQTE)
            {
                item.SetActive(e.nTag == 2);
            }
        }
        else
        {
            int createGroupIndex = e.index;

            //教学……………………………………………………………
            int qteTime = PlayerUtils.GetInt(Teach_Time, 0);
            // The count is read and then increased. With guidStep 2, the rounds that read 0 and 1
            // are tutorials and the round that reads 2 is not.
            isGuid = qteTime < guidStep;
            PlayerUtils.Save(Teach_Time, qteTime + 1);
            LTUIInterface.instance.getInterface().ControllBossAct(isGuid);//非教学关闭教学
            foreach (UnityEngine.GameObject item in hiddenObjInQTE)
            {
                item.SetActive(false);
            }


            // Throws if index is outside qteMessages.
            BossQTEPositionMessage message = qteMessages[createGroupIndex];

            createGroupIndex++;//循环
            if (createGroupIndex >= qteMessages.Count)
            {
                createGroupIndex = 0;
            }
            // One coroutine starts per entry in this array, so qteNumber equals the number of
            // targets that will spawn and report.
            int[] positionIndexs = confirmPositionIndex(message);
            // Resetting here means a BeginQTE arriving mid-round throws away the partial results
            // of the earlier round.
            qteResult.Clear();
            qteNumber = positionIndexs.Length;
            receivedQTENumber = 0;
            UnityEngine.Transform[] possitions;
            if (message.positions == null || message.positions.Length == 0)
                possitions = qtePossitions;
            else
                possitions = message.positions;
            // Target i spawns at possitions[i] after qteDelayTime[i] seconds, so the position
            // array needs at least as many entries as qteDelayTime. Only the first target runs
            // ShowGuid once it exists.
            for (int i = 0; i < positionIndexs.Length; i++)
            {
                if (i == 0)
                    StartCoroutine(createQTE(possitions[i], message.qteDelayTime[i], ShowGuid));
                else
                    StartCoroutine(createQTE(possitions[i], message.qteDelayTime[i], null));
   
            }
        }
    }
    /// <summary>
    /// Called right after the first target spawns. It places the finger 25 right and 40 down from
    /// that target and changes the target's sprite depths through ChangeToTeach.
    /// </summary>
    public void ShowGuid()
    {
        if (isGuid)
        {
            mFinger.localPosition = bossHits[0].transform.localPosition + new UnityEngine.Vector3(25f, -40f, 0);
            mFinger.localScale = UnityEngine.Vector3.one;
            bossHits[0].ChangeToTeach();
            mGuid.SetActive(true);
        }
    }
    public void OnGetQTEResult(object sender, GameEvent evt)
    {
        QTEResultEvent e = (QTEResultEvent)evt;
        // Results are counted in order of arrival. After k results the finger moves to
        // bossHits[k], the target spawned k-th counting from zero, which must already exist.
        receivedQTENumber++;
        qteResult.Add(e.state);
        if (receivedQTENumber == qteNumber)
        {
            {
                if (isGuid)
                mGuid.SetActive(false);
            }
            SendQTEReusltToGame();
        }
        else
        {
            if (isGuid && receivedQTENumber < bossHits.Count)
            {
                mFinger.localPosition = new UnityEngine.Vector3(bossHits[receivedQTENumber].transform.localPosition.x + 40f, bossHits[receivedQTENumber].transform.localPosition.y+30, 0);
                mFinger.localScale = UnityEngine.Vector3.one;
                bossHits[receivedQTENumber].ChangeToTeach();
            }
        }

    }
    public void SendQTEReusltToGame()
    {
        foreach (UnityEngine.GameObject item in hiddenObjInQTE)
        {
            item.SetActive(true);
        }
        BossQTEState result = calResult();
        // Great still counts as success. Only Failed counts as failure.
        bool success = result == BossQTEState.Failed ? false : true;

        showResultTween(result);

        GameEventDispatcher.dispatcherEvent("BossQTEResultEvent", new BossQTEResultEvent(success));
        // Destroy takes effect at the end of the frame, so childCount does not change while this
        // loop runs.
        for (int i = 0; i < qteContainer.childCount; i++)
        {
            Destroy(qteContainer.GetChild(i).gameObject);
        }
        // A fresh list, so GamePause and the finger can no longer reach the destroyed targets.
        bossHits = new System.Collections.Generic.List<BossHit>();

    }

    private void showResultTween(BossQTEState result)
    {
    }

    /// <summary>
    /// The worst grade wins. Perfect, Great, Perfect gives Great. Any Failed ends the scan with
    /// Failed. An empty list gives Perfect.
    /// </summary>
    BossQTEState calResult()
    {
        BossQTEState result = BossQTEState.Perfect;
        foreach (BossQTEState item in qteResult)
        {
            if (item == BossQTEState.Failed)
            {
                result = BossQTEState.Failed;
                break;
            }
            else if (item == BossQTEState.Great)
            {
                result = BossQTEState.Great;
            }
        }

        return result;
    }
    private System.Collections.IEnumerator createQTE(UnityEngine.Transform position, float delayTime, CallBack_Void callBack)
    {
        // Waits for the target's delay, then parents the prefab to qteContainer and copies the
        // spawn point's localPosition onto it.
        yield return new UnityEngine.WaitForSeconds(delayTime);
        UnityEngine.GameObject qte = (UnityEngine.GameObject)Instantiate(BOSS_QTE_PREFAB, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        BossHit hit = qte.GetComponent<BossHit>();
        // BossHit reads perfectTime, greatTime and isGuid through this reference.
        hit.manager = this;
        // Added before the callback runs, so ShowGuid finds the first target at bossHits[0].
        bossHits.Add(hit);
        qte.transform.parent = qteContainer;
        qte.transform.localPosition = position.localPosition;
        qte.transform.localScale = UnityEngine.Vector3.one;
        qte.SetActive(true);
        if (callBack != null)
        {
            callBack();
        }
    }
    //!!!!!!!!==============================测试专用
    public System.Collections.IEnumerator createQTETest(UnityEngine.Transform position, float delayTime, CallBack_Void callBack)
    {
        yield return new UnityEngine.WaitForSeconds(delayTime);
        UnityEngine.GameObject qte = (UnityEngine.GameObject)Instantiate(BOSS_QTE_PREFAB, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        BossHit hit = qte.GetComponent<BossHit>();
        hit.manager = this;
        bossHits.Add(hit);

        qte.transform.parent = qteContainer;
        qte.transform.localPosition = position.localPosition;
        qte.transform.localScale = UnityEngine.Vector3.one;
        qte.SetActive(true);
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Makes one random draw per delay entry from a pool of indices 0 to count-1. Each draw lies in
    /// [0, current pool size), and the drawn value is then removed from the pool. For example, with
    /// count 3 and two delays, the pool starts as {0,1,2}. Drawing 1 leaves {0,2}, and the next
    /// draw lies in [0,2).
    /// </summary>
    int[] confirmPositionIndex(BossQTEPositionMessage message)
    {
        int count;
        if (message.positions == null || message.positions.Length == 0)
        {
            count = qtePossitions.Length;
        }
        else
        {
            count = message.positions.Length;
        }

        System.Collections.Generic.List<int> remaind;
        int[] result = new int[message.qteDelayTime.Length];

        remaind = new System.Collections.Generic.List<int>();
        for (int i = 0; i < count; i++)
        {
            remaind.Add(i);
        }

        for (int i = 0; i < message.qteDelayTime.Length; i++)
        {
            result[i] = UnityEngine.Random.Range(0, remaind.Count);
            remaind.Remove(result[i]);
        }

        // Only the length of this array is used by OnShowQTE, as the target count.
        return result;
    }
}
