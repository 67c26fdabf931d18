global using NorteNix.LTUI;
using UnityEngine;

namespace NorteNix.LTUI
{
    /// <summary>
    /// An intro/outro animation of a UI object. startIntro activates the object and plays it from
    /// its hidden pose to its shown pose; startOutro plays it back and deactivates the object at the
    /// end. The callback hears the start (finish false) and the end (finish true) of each, and
    /// mStatus tells where it stands. This base class scales the object up from nothing; the
    /// subclasses below slide, pop or stamp it instead. Runs on unscaled time, so it plays while
    /// the game is paused.
    /// </summary>
    public class LTAnimation : MonoBehaviour
    {
        /// <summary>The callers spell the same five states in several ways; each name is an alias.</summary>
        public enum AnimaStatus
        {
            // nothing played yet: the object rests in its authored pose
            Normal = 0,
            Stop = Normal,
            AnimaStatus_Idle = Normal,

            // the intro is waiting for its delay or playing
            Intro = 1,
            Intro_Started = Intro,
            INTRO_START = Intro,
            STATUS_INTROING = Intro,
            RUN = Intro,
            Looping = Intro,
            AnimaStatus_In = Intro,

            // the intro has ended: the object is shown
            IntroFinish = 2,
            Intro_Finish = IntroFinish,
            Intro_End = IntroFinish,
            INTRO_END = IntroFinish,
            STATUS_INTRO_COMPLETE = IntroFinish,
            SHOWN = IntroFinish,
            IntroComplete = IntroFinish,
            Inroed = IntroFinish,
            AnimaStatus_IntroMerge = IntroFinish,

            // the outro is playing
            Outro = 3,
            Outro_Started = Outro,
            OUTRO_START = Outro,
            RETURN = Outro,
            AnimaStatus_Out = Outro,

            // the outro has ended: the object is hidden (inactive)
            OutroFinish = 4,
            Outro_Finish = OutroFinish,
            OUTRO_END = OutroFinish,
            STATUS_OUTRO_COMPLETE = OutroFinish,
            HIDDEN = OutroFinish,
            OutroComplete = OutroFinish,
            Outroed = OutroFinish,
            Finish = OutroFinish,
        }

        public delegate void onAnimaEvent(LTAnimation target, bool intro, bool finish);

        /// <summary>Told when an intro or outro starts (finish false) and ends (finish true).</summary>
        public event onAnimaEvent callback;

        public AnimaStatus mStatus = AnimaStatus.Normal;

        /// <summary>Seconds an intro or outro takes.</summary>
        public float duration = 0.3f;

        /// <summary>Seconds the intro waits before it plays, when started with its delay.</summary>
        public float timeToShow = 0f;

        /// <summary>Seconds the object stays shown before the outro starts by itself; 0 stays.</summary>
        public float timerToEnd = 0f;

        protected Vector3 restScale = Vector3.one;
        protected Vector3 restPos = Vector3.zero;
        private bool mInited = false;

        private float mDelay = 0f;
        private float mTime = 0f;
        private float mShownTime = 0f;

        protected virtual void Awake()
        {
            init();
        }

        // Takes the authored pose once, before anything is sampled over it.
        protected void init()
        {
            if (mInited)
            {
                return;
            }
            mInited = true;
            restScale = transform.localScale;
            restPos = transform.localPosition;
        }

        /// <summary>Puts the object in its pose at f (0 hidden, 1 shown).</summary>
        protected virtual void sample(float f)
        {
            transform.localScale = restScale * f;
        }

        /// <summary>Activates the object and plays the intro, after timeToShow when useDelay.</summary>
        public void startIntro(bool useDelay = true)
        {
            gameObject.SetActive(true);
            init();
            mStatus = AnimaStatus.Intro;
            mTime = 0f;
            mShownTime = 0f;
            sample(0f);
            mDelay = useDelay ? timeToShow : 0f;
            if (mDelay <= 0f)
            {
                fire(true, false);
            }
        }

        /// <summary>Plays the outro from the shown pose; the object is deactivated at its end.</summary>
        public void startOutro()
        {
            init();
            mStatus = AnimaStatus.Outro;
            mTime = 0f;
            mDelay = 0f;
            fire(false, false);
        }

        /// <summary>Stops what plays and snaps to the rest pose of the object's state: shown when it is
        /// active, hidden when not.</summary>
        public void reset()
        {
            init();
            mTime = 0f;
            mDelay = 0f;
            mShownTime = 0f;
            if (gameObject.activeSelf)
            {
                sample(1f);
                mStatus = AnimaStatus.IntroFinish;
            }
            else
            {
                sample(0f);
                mStatus = AnimaStatus.OutroFinish;
            }
        }

        /// <summary>Stops what plays, leaving the object in the pose it has.</summary>
        public void stop()
        {
            mStatus = AnimaStatus.Stop;
            mDelay = 0f;
        }

        protected virtual void Update()
        {
            float dt = Time.unscaledDeltaTime;
            switch (mStatus)
            {
                case AnimaStatus.Intro:
                    if (mDelay > 0f)
                    {
                        mDelay -= dt;
                        if (mDelay > 0f)
                        {
                            return;
                        }
                        fire(true, false);
                        if (mStatus != AnimaStatus.Intro)
                        {
                            return;
                        }
                    }
                    mTime += dt;
                    float ti = Mathf.Clamp01(mTime / duration);
                    sample(1f - (1f - ti) * (1f - ti));
                    if (ti >= 1f)
                    {
                        mStatus = AnimaStatus.IntroFinish;
                        mShownTime = 0f;
                        fire(true, true);
                    }
                    break;
                case AnimaStatus.IntroFinish:
                    if (timerToEnd > 0f)
                    {
                        mShownTime += dt;
                        if (mShownTime >= timerToEnd)
                        {
                            startOutro();
                        }
                    }
                    break;
                case AnimaStatus.Outro:
                    mTime += dt;
                    float to = Mathf.Clamp01(mTime / duration);
                    sample(1f - to * to);
                    if (to >= 1f)
                    {
                        mStatus = AnimaStatus.OutroFinish;
                        gameObject.SetActive(false);
                        fire(false, true);
                    }
                    break;
            }
        }

        private void fire(bool intro, bool finish)
        {
            if (callback != null)
            {
                callback(this, intro, finish);
            }
        }
    }

    /// <summary>Slides the object from startPos (hidden) to endPos (shown), in local space.</summary>
    public class LTSlideAnima : LTAnimation
    {
        public Vector3 startPos;
        public Vector3 endPos;

        protected override void sample(float f)
        {
            transform.localPosition = Vector3.Lerp(startPos, endPos, f);
        }
    }

    /// <summary>Slides the object along x only, from startPos.x (hidden) to endPos.x (shown); y and z
    /// stay where the object is (the items of a list each keep their row).</summary>
    public class LTSlideAnima2 : LTSlideAnima
    {
        protected override void sample(float f)
        {
            Vector3 p = transform.localPosition;
            p.x = Mathf.Lerp(startPos.x, endPos.x, f);
            transform.localPosition = p;
        }
    }

    /// <summary>Slides from startPos to endPos while growing from nothing to the authored scale.</summary>
    public class LTSlideScaleAnima : LTSlideAnima
    {
        protected override void sample(float f)
        {
            transform.localPosition = Vector3.Lerp(startPos, endPos, f);
            transform.localScale = restScale * f;
        }
    }

    /// <summary>Pops the object up with a small overshoot; when mTarget is set, it also flies out of
    /// mTarget's position to its own.</summary>
    public class LTPopUpAnimation : LTAnimation
    {
        public Transform mTarget;

        protected override void sample(float f)
        {
            transform.localScale = restScale * (f + Mathf.Sin(f * Mathf.PI) * 0.2f);
            if (mTarget != null && transform.parent != null)
            {
                Vector3 from = transform.parent.InverseTransformPoint(mTarget.position);
                transform.localPosition = Vector3.Lerp(from, restPos, f);
            }
            else
            {
                transform.localPosition = restPos;
            }
        }
    }

    /// <summary>A star stamped on: it turns and shrinks from three times its size onto its place.</summary>
    public class LTStarAnima : LTAnimation
    {
        protected override void sample(float f)
        {
            transform.localScale = restScale * Mathf.Lerp(3f, 1f, f);
            transform.localEulerAngles = new Vector3(0f, 0f, (1f - f) * 180f);
        }
    }

    /// <summary>Turns the object about Axis at Speed degrees a second, for as long as it is enabled.</summary>
    public class LTRotateGUI : MonoBehaviour
    {
        public Vector3 Axis = Vector3.up;
        public float Speed = 30f;

        void Update()
        {
            transform.Rotate(Axis * (Speed * Time.unscaledDeltaTime));
        }
    }
}
