/*
 * Drives the leaderboard panel: on enable it asks RankManager for rankings, and the callback
 * rebuilds one row per user from a prefab, fills the player's own rank, score and time labels, and
 * sizes the scroll area. The panel registers with an LTScroller as a vertical Scrollable, and
 * onScroller moves a slider sprite to match the scroll position. A PlayerPrefs flag makes the very
 * first open show the nickname panel instead of fetching. Show and OnClose pass a return panel
 * name and a close callback through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

using game.main;

public class RankUIV2 : MonoBehaviour ,Scrollable {

    public const string Name = "RankUI";
    public static RankUIV2 instance;

    public UILabel timeLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;
    public Transform mItemContainer;

    AldeniaUserInfo[] infos;
    RankManager rankManager;

    public LTScroller mScroller;
    private float mContainerHeight;
    
    public Transform spSlider;

    //奖励按钮
    public UIButton buttonReward;
    public UILabel labBtnTitle;
    /// <summary>
    /// Registers as the scroll target; when the SDK reports IsCM, the reward button is blanked and
    /// disabled.
    /// </summary>
    void Awake()
    {
        instance = this;
        mScroller.setTarget(this);

        if (AldeniaManager.instance.aldeniaSDK.IsCM())
        {
            labBtnTitle.text = "";
            buttonReward.isEnabled = false;
        }

    }

    void OnEnable()
    {
        rankManager = RankManager.instance;
        // OnEnable runs before Start, so on the first ever open the flag is still 0 and no fetch
        // happens here; Start then sets it to 1.
        if (PlayerPrefs.GetInt("firstOpenRank", 0) != 0)
		{
            Debug.LogError("do OnEnable");
            GetGameRank();
		}
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("firstOpenRank", 0) == 0)
        {
            PlayerPrefs.SetInt("firstOpenRank", 1);
            UIManager.instance.ShowPanel(UpdateNicknameUI.Name, 1000);
        }
        
    }

    public void GetGameRank()
    {
        rankManager.GetGameRank(OnGetGameRank);
    }

    void OnGetGameRank()
    {
        UIManager.instance.HidePanel("NoticeUI", false);

        // Old rows are destroyed first so repeated fetches do not stack duplicate rows.
        DestroyRankItem();

        infos = rankManager.rankUsersInfo;
        Debug.LogError("infos " + (infos == null ? 0 : infos.Length));
        // Height starts at 100 and grows by 170 per row, e.g. 3 rows give 610; the total is handed
        // to the scroller at the end.
        mContainerHeight = 100;
        if (infos != null)
        {
            Debug.LogError("OnGetGameRank");
            AldeniaUserInfo info;
            GameObject prefab = Resources.Load("UI/RankItemUI", typeof(GameObject)) as GameObject;
            for (int i = 0; i < infos.Length; i++)
            {
                info = infos[i];
                GameObject go = Instantiate(prefab) as GameObject;
                RankItemInfo itemInfo = new RankItemInfo();
                itemInfo.obj = go;
                itemInfo.sc = go.GetComponent<RankItemUISc>();
                itemInfo.obj.transform.parent = mItemContainer;
                itemInfo.obj.transform.localScale = Vector3.one;
                // Rows step down from y 60 by 170 each: 60, -110, -280.
                itemInfo.obj.transform.localPosition = new Vector3(0, startY - mItemHeight * i , 0);
                itemInfo.sc.BindInfo(info);
                itemInfo.obj.SetActive(true);
                mContainerHeight += mItemHeight;

                items.Add(itemInfo);
            }
        }

        timeLabel.text = rankManager.overTime;
        if (rankManager.mUserInfo != null)
        {
            rankLabel.text = rankManager.mUserInfo.rank + "";
            scoreLabel.text = rankManager.mUserInfo.score == null ? "" : rankManager.mUserInfo.score;
        }
        else
        {
            rankLabel.text = "";
            scoreLabel.text = "";
        }

        mScroller.generalCollider(mContainerHeight);
    }

    List<RankItemInfo> items = new List<RankItemInfo>();
    float mItemHeight = 170;
    float startY = 60;

	public float sliderStartY = 220;
	public float sliderEndY = -220;
	public float sliderHeight = 440;

    /// <summary>
    /// Destroys every row GameObject and empties the list; used before rebuilding and on close.
    /// </summary>
    public void DestroyRankItem()
    {
        if (items != null)
        {
            int count = items.Count;
            for (int i = 0; i < count; i++)
            {
                Destroy(items[i].obj);
            }
            items.Clear();
        }
    }

    public void OnClose()
    {
        DestroyRankItem();
        UIManager.instance.HidePanel(Name,false);
        if (!string.IsNullOrEmpty(fromName))
        {
            UIManager.instance.ShowPanel(fromName, 0);
        }

        if (onCloseEvt != null)
        {
            onCloseEvt();
        }

        // Return panel and callback are cleared after use, so each Show must supply fresh ones.
        fromName = null;
        onCloseEvt = null;
    }

    /// <summary>
    /// 奖励按钮
    /// </summary>
    public void GetReward()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "dailyRank");
    }

    public float getContainerSize()
    {
        return mContainerHeight;
    }

    public bool isHorizon()
    {
        return false;
    }

    public void onScroller(float panelSize)
    {
        // Container y over the scrollable range gives progress, e.g. height 610, panel 400 and y
        // 105 give 0.5, placing the slider at 220 - 0.5 * 440 = 0; the result is clamped between
        // sliderStartY and sliderEndY.
        float percent = mItemContainer.localPosition.y / (mContainerHeight - panelSize);

        float movey = sliderStartY - percent * sliderHeight;

        if (movey > sliderStartY)
        {
            movey = sliderStartY;
        }
        else if (movey < sliderEndY)
        {
            movey = sliderEndY;
        }
        spSlider.transform.localPosition = new Vector3(0, movey, 0);

    }

    [HideInInspector]
    protected string fromName;
    [HideInInspector]
    protected CallBack_Void onCloseEvt;

    public static void Show(string fromName, CallBack_Void onCloseEvt, int priority = 0)
    {
        // The fields are set after ShowPanel, relying on Awake having assigned instance by then.
        UIManager.instance.ShowPanel(Name, priority);
        RankUIV2.instance.fromName = fromName;
        RankUIV2.instance.onCloseEvt = onCloseEvt;
    }


}

public class RankItemInfo
{
    public GameObject obj;
    public RankItemUISc sc;
}
