/*
 * Plays a two-speaker story dialogue once per level, with a played flag per level kept through
 * PlayerUtils. PlayStory finds the entry for the last level, and CheckGameStory fills both labels
 * from StoryDatas, shows the mask and starts the NPC animation. onAnimaEvent then chains NPC
 * voice, role intro and role voice, and finally hides the mask. On level 2 a key press during the
 * story skips it. Both the skip and the normal end show the newcomer gift while BigGifts.FreshMan
 * is still 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Links one level to one story; notShow is true while the story for levelId is not yet saved as
/// played.
/// </summary>
[System.Serializable]
public class ModelLevelStoryMessage
{
    public int levelId;
    public int storyId;
    [HideInInspector]
    public bool notShow;

    public void Save()
    {
        notShow = false;
        PlayerUtils.Save("ModelLevel_StoryCheck" + levelId, 1);
    }

    /// <summary>
    /// Any stored value other than 1, including the default 0 of a fresh save, leaves notShow true
    /// so the story will play.
    /// </summary>
    public void Read()
    {
        if (PlayerUtils.GetInt("ModelLevel_StoryCheck" + levelId, 0) == 1)
            notShow = false;
        else
            notShow = true;
    }
}

public class ModelLevel_StoryCheck : MonoBehaviour
{
    public static ModelLevel_StoryCheck instance;

    public Texture[] roleDialogIcon;
    public GameObject[] RoleDialogObjs;
    public LTAnimation npcAnima;
    public LTAnimation roleAnima;
    public GameObject mask;
    public List<ModelLevelStoryMessage> storyMessages;


    private float StayTime = 2f;


    /// <summary>
    /// Both animations report to onAnimaEvent, and each message loads its played flag here before
    /// PlayStory can read it.
    /// </summary>
    private void Awake()
    {
        instance = this;
        npcAnima.callback += onAnimaEvent;
        roleAnima.callback += onAnimaEvent;
        mask.SetActive(false);

        foreach (ModelLevelStoryMessage m in storyMessages)
            m.Read();
    }

    [ContextMenu("播放剧情")]
    public void PlayGame()
    {
        CheckGameStory(20);
    }

    /// <summary>
    /// Returns true only when a story was started. The loop ends at the first entry whose levelId
    /// is past the current level, so storyMessages must be sorted by levelId: with levels 2, 5 and
    /// 9 and current level 3, entry 5 ends the search with false.
    /// </summary>
    public bool PlayStory()
    {
        int currentIndex = ModelLevel_ReadDatas.Alldata.lastLevelIndex();
        foreach (ModelLevelStoryMessage m in storyMessages)
        {
            if (m.levelId == currentIndex && m.notShow)
            {
                CheckGameStory(m.storyId);
                m.Save();
                return true;
            }
            else if (m.levelId > currentIndex)
            {
                return false;
            }
        }

        return false;
    }

    int stroyIndex = -1;

    /// <summary>
    /// juqingIndex is 1-based into StoryDatas, and -1 means no story. The icon index is the role id
    /// minus 100, so role 102 shows roleDialogIcon[2].
    /// </summary>
    public void CheckGameStory(int juqingIndex)
    {
        if (juqingIndex == -1)
        {
            return;
        }
        stroyIndex = juqingIndex;

        UILabel lable1 = RoleDialogObjs[0].transform.FindChild("talk/wenb").GetComponent<UILabel>();

        int roleId = GameDataManager.getCurrentRoleId();
        int icoId = roleId - 100;
        RoleDialogObjs[1].transform.FindChild("Icon").GetComponent<UITexture>().mainTexture = roleDialogIcon[icoId];
        UILabel lable2 = RoleDialogObjs[1].transform.FindChild("talk/wenb").GetComponent<UILabel>();


        lable1.text = StoryDatas.self.datas[juqingIndex - 1].cons.NPCWords;
        lable2.text = StoryDatas.self.datas[juqingIndex - 1].HeroWords[0];
        if (npcAnima != null)
        {
            mask.SetActive(true);
            npcAnima.startIntro(false);
        }
    }

    /// <summary>
    /// An animation's intro starting plays that speaker's voice, and the NPC animation finishing
    /// its closing starts the role intro.
    /// </summary>
    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        // After a skip on level 2, forceStop swallows every callback, so the forced closings
        // neither restart the chain nor show the gift a second time.
        if (ModelLevel_ReadDatas.Alldata.lastLevelIndex() == 2 && forceStop)
        {
        }
        else if (target == npcAnima)
        {
            if (intro && !finish)
            {
                UIMusicManager.instance.PlayStory(stroyIndex, true, true);
            }
            else if (!intro && finish)
            {
                roleAnima.startIntro(false);
            }
        }
        else if (target == roleAnima)
        {
            if (intro && !finish)
            {
                UIMusicManager.instance.PlayStory(stroyIndex, false, true);
            }
            else if (!intro && finish)
            {
                mask.SetActive(false);
                ModelLevel_Gamelevel.self.isInStory = false;
                if (ModelLevel_ReadDatas.Alldata.lastLevelIndex() == 2)
                {
                    StartCoroutine("showFreshManGifts");
                }
            }
        }
    }

    /// <summary>
    /// Clearing isInStory at once keeps a second key press from repeating the skip.
    /// </summary>
    void Update()
    {
        if (Input.anyKeyDown)
        {
            if (ModelLevel_Gamelevel.self.isInStory && ModelLevel_ReadDatas.Alldata.lastLevelIndex() == 2)
            {
                mask.SetActive(false);
                npcAnima.startOutro();
                roleAnima.startOutro();
                forceStop = true;
                ModelLevel_Gamelevel.self.isInStory = false;
                StartCoroutine("showFreshManGifts");
            }
        }
    }

    IEnumerator showFreshManGifts()
    {
        yield return 1;
        if(PlayerUtils.GetInt("BigGifts.FreshMan", 0) == 0)
        {
            UIBigGiftCome.Show(BigGiftComeFrom.FirstGuide);
        }
        yield return null;
    }

    bool forceStop = false;

    /// <summary>
    /// Slides the first box to the centre, swaps it for the second after StayTime + 0.3 s, then
    /// pushes the second out after StayTime more. With StayTime 2, StoryInterface gets
    /// 2+0.3+0.3+0.35+2+0.35 = 5.3 s.
    /// </summary>
    IEnumerator CoroutineRoleDialog(GameObject dialog, GameObject DelayDialog2, int juqingIndex)
    {
        TweenPosition tp1 = dialog.GetComponent<TweenPosition>();
        TweenPosition tp2 = DelayDialog2.GetComponent<TweenPosition>();

        dialog.SetActive(true);
        Vector3 from_position1 = tp1.from;

        StoryInterface.self.setStoryTime((float)(StayTime + 0.3f + 0.3f + 0.35f + StayTime + 0.35f));
        tp1.SetEndToCurrentValue();
        tp1 = TweenPosition.Begin(dialog, 0.3f, new Vector3(0, 0, 0));

        yield return new WaitForSeconds(StayTime + 0.3f);

        DelayDialog2.SetActive(true);
        Vector3 from_position2 = tp2.from;
        
        UIMusicManager.instance.PlayStory(juqingIndex, false, true);
        tp2.SetEndToCurrentValue();

        tp1.SetEndToCurrentValue();
        tp2 = TweenPosition.Begin(DelayDialog2, 0.3f, new Vector3(0, 0, 0));
        tp1 = TweenPosition.Begin(dialog, 0.3f, new Vector3(-800, 0, 0));

        yield return new WaitForSeconds(0.35f);

        dialog.transform.localPosition = from_position1;
        dialog.SetActive(false);


        yield return new WaitForSeconds(StayTime);

        tp2.SetEndToCurrentValue();
        TweenPosition.Begin(DelayDialog2, 0.3f, new Vector3(800, 0, 0));

        yield return new WaitForSeconds(0.35f);

        DelayDialog2.transform.localPosition = from_position2;
        DelayDialog2.SetActive(false);
    }

    /// <summary>
    /// Parks both boxes off screen at x -800 and x 800 and hides them.
    /// </summary>
    public void resetStory()
    {
        StopCoroutine("CoroutineRoleDialog");
        RoleDialogObjs[0].transform.localPosition = new Vector3(-800, 0, 0);
        RoleDialogObjs[1].transform.localPosition = new Vector3(800, 0, 0);
        RoleDialogObjs[0].SetActive(false);
        RoleDialogObjs[1].SetActive(false);
    }
}
