/*
 * Plays a dialogue that always uses story 1 and ends in a white flash. The two animations chain
 * through onAnimaEvent as in the level story. When the role's closing finishes, ShowShineWhite
 * fades a white sprite in. PlayOnMax then either broadcasts WhiteShineMax and fades the sprite
 * back out, or destroys the object.
 */
using UnityEngine;

public class ModelLevel_Stroy : MonoBehaviour
{
    public const string Name = "ModelLevel_Stroy";

    public TweenAlpha tweenShine;

    public Texture[] roleDialogIcon;
    public GameObject[] RoleDialogObjs;
    public LTAnimation npcAnima;
    public LTAnimation roleAnima;
    public static ModelLevel_Stroy instance;

    void Awake()
    {
        instance = this;
        npcAnima.callback += onAnimaEvent;
        roleAnima.callback += onAnimaEvent;

        // Starts fully transparent, so the flash stays invisible until ShowShineWhite.
        tweenShine.gameObject.GetComponent<UISprite>().alpha = 0f;
        
    }

    public void ShowShineWhite()
    {
        tweenShine.gameObject.GetComponent<UISprite>().alpha = 0f;
        tweenShine.PlayForward();
    }

    /// <summary>
    /// Above 0.9 alpha the flash counts as at its peak: the event is dispatched and the fade
    /// reversed. At any lower alpha the whole story object is destroyed.
    /// </summary>
    public void PlayOnMax()
    {
        if (tweenShine.gameObject.GetComponent<UISprite>().alpha>0.9f)
        {
            GameEventDispatcher.dispatcherEvent(WhiteShineMax._TAG, new WhiteShineMax());
            tweenShine.PlayReverse();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayStory()
    {
        int currentIndex = ModelLevel_ReadDatas.Alldata.lastLevelIndex();
        CheckGameStory(1);
    }

    int stroyIndex = -1;

    public void CheckGameStory(int juqingIndex)
    {
        if(juqingIndex ==-1)
        {
            return;
        }
        stroyIndex  = juqingIndex;
        UILabel lable1 = RoleDialogObjs[0].transform.FindChild("talk/wenb").GetComponent<UILabel>();

        int roleId = GameDataManager.getCurrentRoleId();
        int icoId = roleId - 100;
        // The role icon here is always the first texture, whatever the current role.
        RoleDialogObjs[1].transform.FindChild("Icon").GetComponent<UITexture>().mainTexture = roleDialogIcon[0];
        UILabel lable2 = RoleDialogObjs[1].transform.FindChild("talk/wenb").GetComponent<UILabel>();


        // Story indices are 1-based, so story 1 reads datas[0].
        lable1.text = StoryDatas.self.datas[juqingIndex - 1].cons.NPCWords;
        lable2.text = StoryDatas.self.datas[juqingIndex - 1].HeroWords[0];
        if (npcAnima != null)
        {
            npcAnima.startIntro(false);
        }
    }

    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        if (target == npcAnima)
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
                ShowShineWhite();
            }
        }
    }
}
