/// <summary>
/// One tap target in a boss challenge. It starts graded Perfect. While it is playing and not in a
/// tutorial, it drops to Great after the manager's perfectTime and to Failed after greatTime,
/// unless it is tapped first. A tap locks in the grade by disabling the collider and playing the
/// click tweens. Pausing disables the tweens that can be running in the current state, and resuming
/// turns them back on. SendState reports the grade through QTEResultEvent.
/// </summary>
public class BossHit : UnityEngine.MonoBehaviour
{
    private bool isClicked;
    private BossQTEState state;
    public BossBattleManager manager;
    public BossHitObject mQTE;
    private UnityEngine.BoxCollider boxCollider;
    public TweenScale clickTweenScale;
    public TweenAlpha clickTweenAlpha;
    public TweenScale clickTweenLabelScale;
    public TweenAlpha clickTweenLabelAlpha;

    public TweenAlpha disapperTweenAlpha;

    /// <summary>
    /// Grows only while isPlay is true, so paused time does not use up the timing windows.
    /// </summary>
    private float passTime;
    private bool isPlay;
	
    void Awake()
    {
        isClicked = false;
        // Every target starts at Perfect. The grade can only move down, to Great and then Failed,
        // and a tap stops further changes.
        state = BossQTEState.Perfect;
        boxCollider = GetComponent<UnityEngine.BoxCollider>();
        passTime = 0;
    }
    void Start()
    {
        boxCollider.enabled = true;
        // passTime starts counting from the first Update after this.
        isPlay = true;
    }
    public void StopBossHit()
    {
        isPlay = false;
        // Disables the same set of tweens that ContinueBossHit turns back on, chosen by click
        // status and grade.
        if (isClicked)
        {
            clickTweenScale.enabled = false;
            clickTweenAlpha.enabled = false;
            clickTweenLabelScale.enabled = false;
            clickTweenLabelAlpha.enabled = false;
        }
        if (state == BossQTEState.Great)
        {
            disapperTweenAlpha.enabled = false;
        }
        else if (state == BossQTEState.Failed)
        {
            clickTweenLabelAlpha.enabled = false;
        }
    }
    public void ContinueBossHit()
    {
        isPlay = true;
        if (isClicked)
        {
            clickTweenScale.enabled = true;
            clickTweenAlpha.enabled = true;
            clickTweenLabelScale.enabled = true;
            clickTweenLabelAlpha.enabled = true;
        }
        if (state == BossQTEState.Great && !isClicked)
        {
            disapperTweenAlpha.enabled = true;
        }
        else if (state == BossQTEState.Failed && clickTweenLabelAlpha.tweenFactor < 1f)
        {
            clickTweenLabelAlpha.enabled = true;
        }

    }
    void Update()
    {
        if (isPlay)
        {
            passTime += UnityEngine.Time.deltaTime;
            if (manager != null)
            {
                // In tutorial rounds the grade never drops, so the target waits for the tap.
                if (!manager.isGuid)
                {
                    // With perfectTime 0.5 and greatTime 1.2, an untapped target turns Great after
                    // 0.5 s and Failed after 1.2 s. The else-if allows at most one step per frame.
                    if (state == BossQTEState.Perfect && passTime > manager.perfectTime)
                    {
                        beGreat();
                    }
                    else if (state == BossQTEState.Great && passTime > manager.greatTime)
                    {
                        beFailed();
                    }
                }
            }
        }


    }
	
    public void OnClickBoss()
    {
        // A tap after failure is ignored. Otherwise the current grade is kept, because beGreat and
        // beFailed do nothing once isClicked is set.
        if(state != BossQTEState.Failed)
        {
            UIMusicManager.instance.PlayClickQTE(true);
            // With the collider off, no further taps reach this target.
            boxCollider.enabled = false;
            isClicked = true;

            PlayClickTween();
        }
    }

    void beGreat()
    {
        if (!isClicked)
        {
            state = BossQTEState.Great;
            // The fade lasts for the Great window, greatTime minus perfectTime. That is 0.7 s with
            // the values above.
            PlayGreat(manager.greatTime-manager.perfectTime);
        }

    }

    void beFailed()
    {
        if (!isClicked)
        {
            state = BossQTEState.Failed;
            boxCollider.enabled = false;
            PlayDisappeared();
        }
    }
    public void SendState()
    {
        GameEventDispatcher.dispatcherEvent("QTEResultEvent", new QTEResultEvent(state));
    }
    /// <summary>
    /// Applied to the target that the tutorial finger is pointing at.
    /// </summary>
    public void ChangeToTeach()
    {
        mQTE.border.depth = 9;
        mQTE.bg.depth = 10;
        mQTE.label.depth = 10;
    }
    private void PlayClickTween()
    {
        clickTweenScale.ResetToBeginning();
        clickTweenScale.PlayForward();

        clickTweenAlpha.ResetToBeginning();
        clickTweenAlpha.PlayForward();

        clickTweenLabelScale.ResetToBeginning();
        clickTweenLabelScale.PlayForward();

        clickTweenLabelAlpha.ResetToBeginning();
        clickTweenLabelAlpha.PlayForward();

        // Stops a running Great fade, so a tapped target does not keep fading along the timeout
        // path.
        disapperTweenAlpha.enabled = false;

    }

    private void PlayGreat(float duration)
    {
        disapperTweenAlpha.ResetToBeginning();
        disapperTweenAlpha.duration = duration;
        disapperTweenAlpha.PlayForward();
    }

    private void PlayDisappeared()
    {
        // On failure, only the label's alpha tween is played.
        clickTweenLabelAlpha.ResetToBeginning();
        clickTweenLabelAlpha.PlayForward();
    }
}
/// <summary>
/// Spawn group that can be edited in the inspector. It holds optional spawn points (none means the
/// manager's defaults are used) and one delay in seconds per target.
/// </summary>
[System.Serializable]
public class BossQTEPositionMessage
{
    public int index;
    public UnityEngine.Transform[] positions;
    public float[] qteDelayTime;

}
/// <summary>
/// Sent by each target with its grade. The manager counts these to know when a round is finished.
/// </summary>
public class QTEResultEvent : GameEvent
{
    public const string _TAG = "QTEResultEvent";
    public BossQTEState state;

    public QTEResultEvent(BossQTEState state)
        : base("QTEResultEvent")
    {
        this.state = state;
    }
}
/// <summary>
/// Sent once per round. isSuccess is false only when the round is graded Failed.
/// </summary>
public class BossQTEResultEvent : GameEvent
{
    public const string _TAG = "BossQTEResultEvent";
    public bool isSuccess;

    public BossQTEResultEvent(bool isSuccess)
        : base("BossQTEResultEvent")
    {
        this.isSuccess = isSuccess;
    }
}
public class BeginQTE : GameEvent
{
    public const string _TAG = "BeginQTE";
    /// <summary>
    /// 表示出现哪一批boss来
    /// </summary>
    public int index;
    /// <summary>
    /// Values 1 and 2 toggle the manager's hidden objects. Any other value spawns the group at
    /// index.
    /// </summary>
    public int nTag;
    //-- 新的UIPVE时,使用
    public UnityEngine.Vector3 pvePosition;
    public BeginQTE(int index, int tag,UnityEngine.Vector3? pos = null)
        : base("BeginQTE")
    {
        // When no position is given, it defaults to Vector3.zero.
        this.pvePosition = pos ?? UnityEngine.Vector3.zero;
        this.index = index;
        nTag = tag;
    }
}
/// <summary>
/// Sprites and label of one target, whose depths ChangeToTeach sets.
/// </summary>
[System.Serializable]
public class BossHitObject
{
    public UISprite border;
    public UISprite bg;
    public UILabel label;

    public BossHitObject()
    {
  
    }
}
