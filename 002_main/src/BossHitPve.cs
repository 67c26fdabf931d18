/*
 * Runs a timed tap challenge. Update adds elapsed time and refreshes a countdown label, while each
 * tap lowers the remaining tap count. Reaching zero taps sets Perfect; passing lifeTime first sets
 * Failed. Disappeared then dispatches a QTEResultEvent with that state and destroys the object.
 */
using UnityEngine;

public class BossHitPve : MonoBehaviour
{
    float reduceSize = 0;
    BossQTEState state;
    public BossHitObject mQTE;
    BoxCollider boxCollider;
    public GameObject Finger;
   private float passTime;
   public float lifeTime;
   public int clickCountMax;
   private Vector3 startSize;

   public TweenScale clickTweenScale;
   public TweenAlpha clickTweenAlpha;
   public TweenScale clickTweenLabelScale;
   public TweenAlpha clickTweenLabelAlpha;
    void Awake()
    {
        startSize = clickTweenScale.from;
        boxCollider = GetComponent<BoxCollider>();
    }

    void Start()
    {
        state = BossQTEState.Great;
        boxCollider.enabled = true;
        passTime = 0.0f;
        UpdateText();

    }

    void Update()
    {
        passTime += Time.deltaTime;
        if (passTime > lifeTime && state != BossQTEState.Perfect)
        {
            state = BossQTEState.Failed;
            Disappeared();
        }
        else
        {
            UpdateText();
        }
    }

    void UpdateText()
    {
        // Example: with lifeTime 5 and passTime 1.234 the label reads "3.77 秒".
        mQTE.label.text = (lifeTime - passTime).ToString("F2") + " 秒";
    }

    public void OnClickBoss()
    {
        if (clickCountMax > 0)
        {  
            clickCountMax--;
            reduceSize += 0.1f;
            PlaySmall();
            UIMusicManager.instance.PlayClickQTE(true);
            if (clickCountMax <= 0)
            {
                // Disabling the collider stops further taps before the object is destroyed.
                boxCollider.enabled = false;
                state = BossQTEState.Perfect;
                Disappeared();
            }
        }
    }
    public  void SendState()
    {
        GameEventDispatcher.dispatcherEvent("QTEResultEvent", new QTEResultEvent(state));
    }

    void PlaySmall()
    {
        // Each tap restarts the tween, scaling from 1.7 down to 1 on x and y.
        clickTweenScale.from=new Vector3(1.7f, 1.7f, 1f);
        clickTweenScale.to = new Vector3(1f, 1f, 1f);
        
        clickTweenScale.ResetToBeginning();
        clickTweenScale.PlayForward();
    }

    void Disappeared()
    {
        SendState();
        GameObject.Destroy(gameObject);
    }
}
