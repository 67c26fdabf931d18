/*
 * Runs the result screen after a battle in the new-year activity. It works out the experience
 * gained and changes the activity manager's level and experience at once. It then plays a timed
 * chain of tweens, skeleton animations and experience-point reveals, and finally enables the
 * buttons and, on a level-up, grants the rewards. Show sets the win flag before InitData reads it,
 * and ShowPage starts the chain. Steps hand off to each other through Invoke by method name, so
 * renaming one breaks the chain without any error. The close and fight buttons do nothing until
 * bHasAnimFinished is set at the end.
 */
using UnityEngine;
using spineAnim;
using System.Collections.Generic;

public class NewYearActivityResultPanel : MonoBehaviour
{
    public const string Name = "NewYearActivityResultPanel";
    static NewYearActivityResultPanel _instance;

    public UIAtlas SpecialAtlas;
    public UIAtlas normalAtlas;
    public float fStayTime;
    public TweenPosition[] vecTweenPosShow;
    public TweenScale[] vecTweenScaleShow;
    public UISprite[] vecSpReward;
    public UILabel[] vecLabReward;
    public TweenPosition[] vecTweenPosReward;
    public TweenScale[] vecTweenScaleReward;
    /// <summary>
    /// Rewards from the manager for this showing; their count limits which reward slots are shown,
    /// tweened and granted.
    /// </summary>
    List<OcaserRwdVO> vecRewardVO;
    int nShowRewardsCount;

    //补给箱子
    public GameObject BoxLight;
    public GameObject BoxContainer;
    public SkeletonAnimation BoxSpine;
    public TweenPosition BoxTweenPos;

    //经验状态栏
    public UISprite[] vecSpExpPoint;
    public GameObject ExpPointContainer;
    public TweenPosition TweenPosExp;
    public float fExpPointTime1;
    public float fExpPointTimeDelay;
    public float fExpPointTime2;
    /// <summary>
    /// Both point counts are out of vecSpExpPoint.Length: nPrevExpPointCount is the count before
    /// this battle's experience and nCurrExpPointCount the count after it. nExpPointCursor walks
    /// the points in both reveal passes.
    /// </summary>
    int nCurrExpPointCount;
    int nPrevExpPointCount;
    int nExpPointCursor;

    bool isBattleWin;

    public UIButton BtnClose;
    public UIButton BtnFight;
    public UILabel LabFight;
    public UITexture[] vecObjDownload;
    public GameObject[] vecObjNative;

    ModelLevel_Game_UI_Connector Inst;
    NewYearActivityManager mngr;
    CallBack_Void callfunc;
    bool hasUpgradeLevel;
    bool bHasAnimFinished = false;

    public static NewYearActivityResultPanel instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// For each download slot, shows the texture from DownloadImageManager if there is one and the
    /// paired native object otherwise. vecObjNative needs at least as many entries as
    /// vecObjDownload.
    /// </summary>
    void OnEnable()
    {
        Inst = ModelLevel_ReadDatas.self.Data_interface.getInterface();
        mngr = NewYearActivityManager.instance;
        bHasAnimFinished = false;

        for (int i = 0; i < vecObjDownload.Length; ++i)
        {
            Texture2D texture2D = DownloadImageManager.instance.GetSpringBossTexture(i);

            bool hasTexture = (null != texture2D);
            if (hasTexture)
            {
                vecObjDownload[i].mainTexture = texture2D;
            }
            vecObjDownload[i].gameObject.SetActive(hasTexture);

            vecObjNative[i].gameObject.SetActive(!hasTexture);

        }
    }

    public static void Show(bool bWin, CallBack_Void call = null)
    {
        UIManager.instance.ShowPanel(NewYearActivityResultPanel.Name);

        instance.callfunc = call;
        instance.isBattleWin = bWin;
        // Close is disabled and the fight button is hidden until ResetBtnValidAndGiveReward runs
        // at the end of the animation chain.
        instance.BtnClose.enabled = false;
        instance.BtnFight.gameObject.SetActive(false);
        instance.InitData();

        instance.ShowPage();

        NewYearActivityManager.instance.SaveH5WebResult(bWin);
    }

    public void ShowPage()
    {
        BoxSpine.gameObject.SetActive(true);

        BoxSpine.Reset();
        BoxSpine.loop = false;
        PlayBoxAnim_KeepOpen();
        // PlayShowRewardsTweenPos is the first step of the chain and starts after fStayTime
        // seconds, with the box held open.
        Invoke("PlayShowRewardsTweenPos", fStayTime);
    }

    void InitData()
    {
        vecRewardVO = mngr.GetCurOcaserRwdVO();
        nShowRewardsCount = vecRewardVO.Count;

        // Rounded up: 35 experience of 100 needed, over 10 points, gives ceil(3.5) = 4, so any
        // nonzero experience shows at least one point. This is read before the manager values
        // change below.
        nPrevExpPointCount = (int)System.Math.Ceiling((double)mngr.CurOcaserExp / (double)mngr.CurOcaserExpNeed * vecSpExpPoint.Length);

        for (int i = 0; i < vecSpReward.Length; ++i)
        {
            if (i < nShowRewardsCount)
            {
                vecSpReward[i].gameObject.SetActive(true);
                if(vecRewardVO[i].SpName=="petsuipian_6")
                    vecSpReward[i].atlas = SpecialAtlas;
                else
                    vecSpReward[i].atlas = normalAtlas;
                vecSpReward[i].spriteName = vecRewardVO[i].SpName;
                vecLabReward[i].text = vecRewardVO[i].Desc;
            }
            else
            {
                vecSpReward[i].gameObject.SetActive(false);
                vecLabReward[i].text = "";
            }
        }

        nExpPointCursor = 0;
        ExpPointContainer.SetActive(true);
        for (int i = 0; i < vecSpExpPoint.Length; ++i)
        {
            vecSpExpPoint[i].gameObject.SetActive(false);
        }
        hasUpgradeLevel = false;
        // A win always counts as a level-up, with every point filled.
        if (isBattleWin)//战胜，等级提升
        {
            hasUpgradeLevel = true;
            nCurrExpPointCount = vecSpExpPoint.Length;

            mngr.CurOcaserLevel += 1;
            mngr.CurOcaserExp = 0;
        }
        else
        {
            OcaserVO nextOV = mngr.GetOcaserVOByIndex(-1);

            // Experience comes from the damage dealt (blood max minus remaining blood) and from
            // the box value, each scaled by a ratio of the VO at index -1. For example, max 1000,
            // remaining 400 and ExpRatBoss 2 give 1200.
            int expFromBoss = (mngr.CurOcaserBloodMax - mngr.CurOcaserBlood) * nextOV.ExpRatBoss;
            int expFromBox = GameDataManager.getVali(G_DataType.G_SpringSpBoxValue) * nextOV.ExpRatFreak;
            int totalExpFromThisTime = expFromBoss + expFromBox;

            // Reaching or passing the requirement levels up and sets experience to 0; surplus
            // experience is not carried over.
            if (totalExpFromThisTime + mngr.CurOcaserExp >= mngr.CurOcaserExpNeed)
            {
                hasUpgradeLevel = true;
                nCurrExpPointCount = vecSpExpPoint.Length;

                mngr.CurOcaserLevel += 1;
                mngr.CurOcaserExp = 0;
            }
            else
            {
                mngr.CurOcaserExp += totalExpFromThisTime;

                nCurrExpPointCount = (int)System.Math.Ceiling((double)mngr.CurOcaserExp / (double)mngr.CurOcaserExpNeed * vecSpExpPoint.Length);
            }
        }

        // Blood is refilled only after expFromBoss has used the remaining value.
        mngr.CurOcaserBlood = mngr.CurOcaserBloodMax;


        LabFight.text = hasUpgradeLevel ? "继续挑战" : "重新挑战";
    }

    void PlayShowRewardsTweenPos()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayAnimEffect(1);
        for (int i = 0; i < vecTweenPosShow.Length; ++i)
        {
            vecTweenPosShow[i].ResetToBeginning();
            vecTweenScaleShow[i].ResetToBeginning();

            vecTweenPosShow[i].PlayForward();
            vecTweenScaleShow[i].PlayForward();
        }
    }

    public void ShowBoxSpineClose()
    {
        PlayBoxAnim_Close();
        BoxLight.gameObject.SetActive(false);
        // The delay is the duration of the skeleton animation at index 3, so the experience bar
        // appears once that animation has run.
        Invoke("ShowExpTweenPos", BoxSpine.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[3].Duration);
    }

    public void ShowExpTweenPos()
    {
        BoxLight.SetActive(false);

        TweenPosExp.ResetToBeginning();
        TweenPosExp.PlayForward();

        showExpPoint();
    }

    /// <summary>
    /// First pass: reveals every point, one every fExpPointTime1. The first nPrevExpPointCount
    /// points get carbon-jindu1 and the rest get carbon-jindu2. When the pass ends, the cursor
    /// moves back to nPrevExpPointCount for the increase pass.
    /// </summary>
    public void showExpPoint()
    {
        if (nExpPointCursor < vecSpExpPoint.Length)
        {
            vecSpExpPoint[nExpPointCursor].gameObject.SetActive(true);
            if (nExpPointCursor < nPrevExpPointCount)
                vecSpExpPoint[nExpPointCursor].spriteName = "carbon-jindu1";
            else
                vecSpExpPoint[nExpPointCursor].spriteName = "carbon-jindu2";

            nExpPointCursor++;
            Invoke("showExpPoint", fExpPointTime1);
        }
        else
        {
            CancelInvoke("showExpPoint");

            nExpPointCursor = nPrevExpPointCount;
            Invoke("ShowExpPointIncrease", fExpPointTimeDelay);

        }

    }

    /// <summary>
    /// Second pass: switches the points from nPrevExpPointCount up to nCurrExpPointCount to
    /// carbon-jindu1, one every fExpPointTime2, calling PlayAnimEffect(3) for each. With 4 points
    /// before and 7 after, points 4, 5 and 6 change. After that the box closes.
    /// </summary>
    public void ShowExpPointIncrease()
    {
        if (nExpPointCursor < nCurrExpPointCount)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayAnimEffect(3);
            vecSpExpPoint[nExpPointCursor].gameObject.SetActive(true);
            vecSpExpPoint[nExpPointCursor].spriteName = "carbon-jindu1";

            nExpPointCursor++;
            Invoke("ShowExpPointIncrease", fExpPointTime2);
        }
        else
        {
            CancelInvoke("ShowExpPointIncrease");

            ShowBoxKeepClose();
        }
    }

    public void ShowBoxKeepClose()
    {

        PlayBoxAnim_KeepClose();
        Invoke("ShowBoxTweenPos", BoxSpine.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[1].Duration);
    }

    /// <summary>
    /// Without a level-up the chain ends here with the buttons enabled. With one, the experience
    /// bar is hidden and the box tween plays, and no method of this class continues the chain from
    /// there.
    /// </summary>
    public void ShowBoxTweenPos()
    {
        if (hasUpgradeLevel)
        {
            ExpPointContainer.SetActive(false);
            BoxTweenPos.ResetToBeginning();
            BoxTweenPos.PlayForward();
        }
        else
        {
            ResetBtnValidAndGiveReward();
        }
    }

    public void ShowBoxSpineOpen()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayAnimEffect(2);
        PlayBoxAnim_Open();
        Invoke("PlayRealRewardsTweenPos", BoxSpine.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[1].Duration);
    }

    /// <summary>
    /// Rewards tween only for slots that hold a reward; the other slots are reset and left at their
    /// start.
    /// </summary>
    public void PlayRealRewardsTweenPos()
    {
        PlayBoxAnim_KeepOpen();
        for (int i = 0; i < vecTweenPosReward.Length; ++i)
        {
            vecTweenPosReward[i].ResetToBeginning();
            vecTweenScaleReward[i].ResetToBeginning();
            if (i < vecRewardVO.Count)
            {
                vecTweenPosReward[i].PlayForward();
                vecTweenScaleReward[i].PlayForward();
            }
        }

    }

    /// <summary>
    /// Ends the chain by unlocking both buttons. On a level-up only, it also adds each reward's ID
    /// and Num to ItemManager and shows their descriptions one per line.
    /// </summary>
    public void ResetBtnValidAndGiveReward() {
        bHasAnimFinished = true;
        BtnClose.enabled = true;
        BtnFight.gameObject.SetActive(true);

        if (hasUpgradeLevel)
        {
            string str = "";
            for (int i = 0; i < vecRewardVO.Count; ++i)
            {
                str += vecRewardVO[i].Desc + "\n";
                ItemManager.instance.AddItem(vecRewardVO[i].ID, vecRewardVO[i].Num);
            }
            UIManager.instance.showAlertTip(str);
        }

    }
    void PlayBoxAnim_KeepClose()
    {
        BoxSpine.AnimationName = "daiji";
        BoxLight.SetActive(false);
    }
    void PlayBoxAnim_Open()
    {
        BoxSpine.AnimationName = "dakai";
        BoxSpine.Update();
    }
    void PlayBoxAnim_Close()
    {
        BoxSpine.AnimationName = "guanshang";
        BoxSpine.Update();
    }

    void PlayBoxAnim_KeepOpen()
    {
        BoxSpine.AnimationName = "dakai_daiji";
        BoxLight.SetActive(true);
    }

    /// <summary>
    /// Each scale array is indexed together with its position array, so it must be at least as
    /// long.
    /// </summary>
    void ResetAllTween()
    {
        for (int i = 0; i < vecTweenPosReward.Length; ++i)
        {
            vecTweenPosReward[i].ResetToBeginning();
            vecTweenScaleReward[i].ResetToBeginning();

        }
        for (int i = 0; i < vecTweenPosShow.Length; ++i)
        {
            vecTweenPosShow[i].ResetToBeginning();
            vecTweenScaleShow[i].ResetToBeginning();

        }

        BoxTweenPos.ResetToBeginning();
        TweenPosExp.ResetToBeginning();
    }

    /// <summary>
    /// Ignored until the chain has finished. The callback runs at most once, then the panel hides
    /// and the next level is requested.
    /// </summary>
    public void OnClose()
    {
        if (bHasAnimFinished)
        {
            ResetAllTween();
            if (null != callfunc)
            {
                callfunc();
                callfunc = null;
            }
            UIManager.instance.HidePanel(NewYearActivityResultPanel.Name);


            ModelLevel_ReadDatas.self.Data_interface.getInterface().NextLevel();
        }
    }
    /// <summary>
    /// After a level-up this goes to the next level, as OnClose does; otherwise it logs a retry
    /// page event and replays the level description.
    /// </summary>
    public void OnClickFightAgain()
    {
        if (bHasAnimFinished)
        {
            ResetAllTween();
            if (null != callfunc)
            {
                callfunc();
                callfunc = null;
            }
            UIManager.instance.HidePanel(NewYearActivityResultPanel.Name);
            if(hasUpgradeLevel)
            {
                ModelLevel_ReadDatas.self.Data_interface.getInterface().NextLevel();
            }
            else
            {
                AldeniaManager.instance.logSender.SendPageLog(false, "年兽结算界面", "重新挑战", "");
                ModelLevel_ReadDatas.self.Data_interface.GameLevelDescPlay();
            }
        }
    }

    public void OnClickOpenWebPage()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "boss");
    }


}
