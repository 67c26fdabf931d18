/*
 * Shows a row of reward item widgets, or for the real-gift type only a picture, and grants the
 * items when the player collects. Show raises the panel and drives the single live instance saved
 * in Awake, setting the type and word flag before ShowPage, which reads the type. Item widgets are
 * pooled in a static list and reused across showings. On collect, cup rewards and real gifts close
 * at once, while other types play the outro. When the outro finishes, onAnimaEvent closes the
 * panel and runs the stored close callback.
 */
using UnityEngine;
using System.Collections.Generic;
using ItemManger;


/// <summary>
/// 流程走其子系统，抽卡之类
///     通用
///  关卡结束后的奖励 心魂VersusWin > LEvelOverReward> LevelReward
///  vip礼包  VIPReward >>VIPGift >vip总页面
///  双倍领取奖励 DoubleReward >打开网页官网 领取序列号
/// </summary>
public class LevelOverRewardUI : MonoBehaviour
{
    public const string Name = "LevelOverRewardUI";
    /// <summary>
    /// Set in Awake, so Show only works once ShowPanel has created this panel.
    /// </summary>
    private static LevelOverRewardUI instnce;
    /// <summary>
    /// vip领取特效 看奖品图片
    /// </summary>
    public GameObject vipSprite;
    /// <summary>
    /// 普通奖品预制
    /// </summary>
    public GameObject objRewardModel;

    public UITexture textureReal;
    private float itemWidth = 160;
    private List<DropItem> rewards = new List<DropItem>();

    public LTAnimation anima;

    public Transform tranRwardContainer;

    private CallBack_Void onCloseEvt;

    /// <summary>
    /// 是否显示获取的文字信息
    /// </summary>
    private bool showWord;
    private RewardType rwdType;
    /// <summary>
    /// Static pool of widgets shared by every showing. Entry i serves the i-th reward.
    /// </summary>
    private static List<LevelRewardItemUI> scripts = new List<LevelRewardItemUI>();

    void Awake()
    {
        instnce = this;
        anima.callback += new LTAnimation.onAnimaEvent(onAnimaEvent);
    }

    public static void Show(List<DropItem> drops, CallBack_Void evt, RewardType type = RewardType.TypeComm, bool showWord = true)
    {
        UIManager.instance.ShowPanel(Name, 800);
        instnce.showWord = showWord;
        instnce.rwdType = type;
        instnce.ShowPageByType (type);
        instnce.ShowPage(drops, evt);
    }

    public void ShowPageByType(RewardType type)
    {
        if (type == RewardType.TypeVIP)
        {
            vipSprite.SetActive(true);
            textureReal.gameObject.SetActive(false);
        }
        else if(RewardType.TypeRealGift == type)
        {
            vipSprite.SetActive(false);
            textureReal.gameObject.SetActive(true);
        }
        else
        {
            vipSprite.SetActive(false);
            textureReal.gameObject.SetActive(false);
        }
    }

    public void ShowPage( List<DropItem> drops, CallBack_Void evt)
    {
        onCloseEvt = evt;
        rewards = drops;
       
        if (anima != null)
        {
            anima.startIntro(false);
        }
        // Real gifts show only the texture and hide the item row.
        if (RewardType.TypeRealGift == rwdType)
        {
            for (int i = 0; i < scripts.Count; i++)
            {
                scripts[i].gameObject.SetActive(false);
            }
            return;
        }
        int itemCount = rewards.Count;

        // A pool larger than this reward list is thrown away and rebuilt. Destroy takes effect
        // after the frame, so the child count stays stable during the loop.
        if (scripts.Count > rewards.Count)
        {
            for (int i = 0; i < tranRwardContainer.transform.childCount; i++)
            {
                Destroy(tranRwardContainer.transform.GetChild(i).gameObject); 
            }
            scripts.Clear();
        }

        LevelRewardItemUI itemScript;
        for (int i = 0; i < itemCount; i++)
        {
            DropItem one = rewards[i];

            //  after get item length 
            ItemManger.Item drop_item = ItemManager.instance.GetItem(one.Item_ID);

            if (scripts.Count > i)
            {
                itemScript = scripts[i];
            }
            else
            {
                GameObject item = Object.Instantiate(objRewardModel) as GameObject;
                item.transform.parent = tranRwardContainer;
                item.transform.localScale = Vector2.one;
                itemScript = item.GetComponent<LevelRewardItemUI>();
                scripts.Add(itemScript);
            }

            string name = drop_item.spriteName;
            // Item id 2 always uses the shop_2 sprite instead of its own.
            if (drop_item.itemId == 2)
            {
                name = "shop_2";

            }

            // Centres the row on zero: 3 items sit at x -160, 0 and 160, and 2 items at -80 and
            // 80.
            itemScript.Show(name, one.Item_num, new Vector3(itemWidth * (i - (itemCount - 1) / 2.0f), 0, 0));
        }


        for (int i = itemCount; i < scripts.Count; i++)
        {
            scripts[i].gameObject.SetActive(false);
        }
    }


    void Update()
    {
       
    }

    public void OnClose()
    {
        
    }

    public void OnCollect()
    {
        // Real gifts grant nothing here. Every other type adds each item and lists it in the tip,
        // unless showWord is false.
        if (RewardType.TypeRealGift != rwdType)
        {
            string msg = "";

            int c = rewards.Count;

            for (int i = 0; i < c; i++)
            {
                Item item = ItemManager.instance.GetItem(rewards[i].Item_ID);
                ItemManager.instance.AddItem(item.itemId, rewards[i].Item_num);
                msg += "获得" + item.name + " x " + rewards[i].Item_num + "\n";
            }

            if (!string.IsNullOrEmpty(msg) && showWord)
            {
                UIManager.instance.showAlertTip(msg);
            }
        }

        // Cup rewards close straight away and fire the callback without the outro. Real gifts
        // close and call openOldRank on the SDK without firing the callback.
        if (rwdType == RewardType.TypeCupReward)
        {
            UIManager.instance.HidePanel(Name, false);
            if (null != onCloseEvt)
            {
                onCloseEvt();
            }
        }
        else if (RewardType.TypeRealGift == rwdType)
        {
            UIManager.instance.HidePanel(Name, false);
            AldeniaManager.instance.aldeniaSDK.openOldRank("", "reward");
        }
        else
        {
            if (anima != null)
            {
                anima.startOutro();
            }
        }
    }

    /// <summary>
    /// Only the end of the outro closes the panel and runs the close callback.
    /// </summary>
    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        if (finish)
        {
            if (!intro)
            {
                UIManager.instance.HidePanel(Name, false);
                if (null != onCloseEvt)
                {
                    onCloseEvt();
                }
            }
        }
    }
}
