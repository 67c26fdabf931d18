/*
 * Runs the result panel after a PVE fight. Show opens the panel, stores the win flag and reward
 * string, and clears the box-open flag and piece count; ShowPage then starts a loop replaying the
 * box's stand clip. Clicking the box plays the open clip, after which RewardSet spreads the reward
 * items, fills the puzzle panel from owned piece counts and sets tweenSPCount. Closing the box
 * runs SPTweenScale to pop in that many pieces one by one, and OnClose passes the result to
 * UIPVEGiftPush before hiding the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPVEFightAccount : MonoBehaviour
{
    public const string Name = "UIPVEFightAccount";
    public static UIPVEFightAccount instance;

    /// <summary>
    /// 关卡奖励
    /// </summary>
    public string reward;
    private int mainHeroId;
    public CallHelpDate myDate;
    /// <summary>
    /// 失败通过对战帮助者获得额外奖励
    /// </summary>
    public static string[] PVERewards;

    /// <summary>
    /// 胜利面板
    /// </summary>
    public WinPanel winPanel;
  
    /// <summary>
    /// 宝箱结果
    /// </summary>
    public Animation Box;
    public string AniName_Stand;
    public string AniName_Open;
    /// <summary>
    /// 奖励降落目标地
    /// </summary>
    public List<Vector3> endPos;
    public GameObject EggRewardItemModel;

    /// <summary>
    /// The number of puzzle pieces SPTweenScale animates; Show resets it to 0, so closing the box
    /// before opening it animates none.
    /// </summary>
    private int tweenSPCount;

	public bool m_isWin; 
    

    void Awake()
    {
        instance = this;
    }
      
    void Destroy()
    { 
    } 

    void OnEnable()
    {
        
    }

    /// <summary>
    /// 展示结算
    /// </summary>
    /// <param name="ret"></param>
    /// <param name="rewad"></param>
    public static void Show(bool ret, string rewad)
    {
        UIManager.instance.ShowPanel(UIPVEFightAccount.Name);
        instance.mainHeroId = GameDataManager.getCurrentRoleId();

        //经验结果
        instance.tweenSPCount = 0;
        instance.reward = rewad;

        // Clearing the flag lets the stand loop run and lets one new box click through on each
        // Show.
        instance.isClickOpenBox = false;

		instance.m_isWin = ret; 

        instance.ShowPage();
    }

    public void ShowPage()
    {
        winPanel.panel_Total.SetActive(true);
        winPanel.panel_GetBox.SetActive(false);
        winPanel.panel_ShowBox.SetActive(false);
        winPanel.panel_Again.panel_total.gameObject.SetActive(false);

        winPanel.panel_GetBox.SetActive(true);

        // 自动弹出宝箱
        StartCoroutine(BoxComeOut());
    }

    private bool isClickOpenBox = false;
    /// <summary>
    /// Replays the stand clip every 2 seconds; the loop ends at its first check after
    /// OnClickWinGetBox sets isClickOpenBox.
    /// </summary>
    private IEnumerator BoxComeOut()
    {
        while (!isClickOpenBox)
        {
            Box.Play(AniName_Stand);
            yield return new WaitForSeconds(2);
        }
    }

    private IEnumerator BoxClickOpen()
    {
        // Skips everything while the open clip is already playing.
        if (!Box.IsPlaying(AniName_Open)) 
        {
            PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveOpenGiftBox);
            Box.Play(AniName_Open);
            // Waits the open clip's length plus 0.2 s, so a 1.5 s clip shows the rewards after 1.7
            // s.
            yield return new WaitForSeconds(Box[AniName_Open].length+0.2f);
            winPanel.panel_ShowBox.SetActive(true);
            RewardSet();
        }
    }

    private void RewardSet()
    {
        bool isCaise = false;

        // Hides every existing slot first, so slots left over from a longer earlier reward stay
        // hidden.
        for (int i = 0; i < winPanel.panel_ShowBox_Contains.childCount; i++)
        {
            winPanel.panel_ShowBox_Contains.GetChild(i).gameObject.SetActive(false);
        }


        Item tempItem = null;
        // Entries are comma-separated, and each holds two underscore-separated integers passed to
        // CloneItem, so "5_2,7_1" makes two slots; an entry without both parts makes int.Parse or
        // the index throw.
        string[] rewards = reward.Split(',');

        for (int i = 0; i < rewards.Length; i++)
        {
            string temp = rewards[i];
            string[] attri = temp.Split('_');
			
			GameObject tem = null;
			
            // Reuses an existing child slot by index and otherwise instantiates the model;
            // reparenting below makes the new slot a child that later calls reuse.
            if (i < winPanel.panel_ShowBox_Contains.childCount)
            {
                tem = winPanel.panel_ShowBox_Contains.GetChild(i).gameObject;
            }
            else
            {
			    tem = Instantiate(EggRewardItemModel) as GameObject;
            }

            tem.name = "item-" + i;
            Item item = ItemManager.instance.CloneItem(int.Parse(attri[0]), int.Parse(attri[1]));
            EggRewardItem script = tem.GetComponent<EggRewardItem>();

            tem.transform.parent = winPanel.panel_ShowBox_Contains;
            tem.transform.localScale = Vector3.one;

            // For puzzle-piece sprites, the unchanged name and ID are copied to tempItem, with the
            // last such reward winning. Names without "_4" get a random suffix of 1, 2 or 3, since
            // the int Range excludes its upper bound, and a "_4" name sets isCaise.
            if (item.spriteName.Contains("pvesuipian_"))
            {
                tempItem = new Item();
                tempItem.spriteName = item.spriteName;
                tempItem.itemId = item.itemId;
                if (!item.spriteName.Contains("_4"))
                {
                    item.spriteName += UnityEngine.Random.Range(1, 4);
                }
                else
                {
                    isCaise = true;
                }
            }
            script.BindData(item, DataController.GetAtlasByName(item.spriteName));

            tem.gameObject.SetActive(true);
           
            // endPos needs an entry for each reward index.
            script.ShowAnima(Vector3.zero, endPos[i], startSpeed, startAccelerate, 0.05f);
        }

        if (tempItem != null)
        {
            int roleId = 0;
            // The second underscore segment picks the role ID, so "pvesuipian_nw_4" gives 101; an
            // unknown or missing segment leaves 0.
            string[] roleName = tempItem.spriteName.Split('_');
             

            if (roleName.Length > 1)
            {
                switch (roleName[1])
                {
                    case "nw":
                        roleId = 101;
                        break;
                    case "tnd":
                        roleId = 102;
                        break;
                    case "ytls":
                        roleId = 104;
                        break;
                    default:
                        break;
                }
            }
             
            //再次领取
            winPanel.panel_Again.nameGroup[0].gameObject.SetActive(true);
            winPanel.panel_Again.nameGroup[0].text = "集满拼图即可免费召唤";
            winPanel.panel_Again.nameGroup[1].gameObject.SetActive(true); 
            winPanel.panel_Again.nameGroup[1].text = ItemManager.instance.GetItem(roleId).name;

            // Keeps the text before the first '4', so "pvesuipian_nw_4" becomes "pvesuipian_nw_"
            // and the background gets "pvesuipian_nw_0"; a name without '4' stays unchanged.
            tempItem.spriteName = tempItem.spriteName.Split('4')[0];
            winPanel.panel_Again.background.spriteName = tempItem.spriteName + "0";
            int itemId = 0;
            //特殊
            if (isCaise)
            {
                itemId = tempItem.itemId - 1;
                winPanel.panel_Again.parts[winPanel.panel_Again.parts.Length - 1].gameObject.SetActive(true);
                winPanel.panel_Again.parts[winPanel.panel_Again.parts.Length - 1].spriteName = tempItem.spriteName + 4;
            }
            else
            {
                itemId = tempItem.itemId;
                winPanel.panel_Again.parts[winPanel.panel_Again.parts.Length - 1].gameObject.SetActive(false);
            }
            

            // Part i shows when the owned count is above i, so a count of 2 shows parts 0 and 1.
            for (int i = 0; i < 3; i++)
            {
                winPanel.panel_Again.parts[i].gameObject.SetActive((ItemManager.instance.GetItem(itemId).Count > i));
                winPanel.panel_Again.parts[i].spriteName = tempItem.spriteName + (i + 1);
            }

            tweenSPCount = ItemManager.instance.GetItem(itemId).Count;

            // With isCaise, both piece counts are zeroed by adding their negatives, the role item
            // is granted once if the role ID is at least 100 and none is owned, and all four parts
            // animate.
            if (isCaise)
            {
                ItemManager.instance.AddItem(tempItem.itemId - 1, -ItemManager.instance.GetItem(tempItem.itemId - 1).Count);
                ItemManager.instance.AddItem(tempItem.itemId, -ItemManager.instance.GetItem(tempItem.itemId).Count);

                if (roleId >= 100 && ItemManager.instance.GetItem(roleId).Count <= 0)
                {
                    ItemManager.instance.AddItem(roleId, 1);
                }
                tweenSPCount = 4;
            }
        }
        else
        {

            //再次领取
            winPanel.panel_Again.nameGroup[0].gameObject.SetActive(true);
            winPanel.panel_Again.nameGroup[0].text = "很可惜，本次未能获得碎片";
            winPanel.panel_Again.nameGroup[1].gameObject.SetActive(false);
            winPanel.panel_Again.background.spriteName = "pvesuipian_nw_0";
            
            // With no piece in the reward, the parts follow the owned count of item 1053 and use
            // fixed nw sprites.
            for (int i = 0; i < 3; i++)
            {
                winPanel.panel_Again.parts[i].gameObject.SetActive(ItemManager.instance.GetItem(1053).Count > i);
                winPanel.panel_Again.parts[i].spriteName = "pvesuipian_nw_" + (i + 1);
            }

            tweenSPCount = ItemManager.instance.GetItem(1053).Count;
        }
    }

    public void OnClose()
    {
        // The win flag and reward string go to UIPVEGiftPush before this panel hides.
        UIPVEGiftPush.Show(m_isWin, reward);
        UIManager.instance.HidePanel(UIPVEFightAccount.Name, true);
    }

    public void OnClickAgain()
    {
        OnClose();
    }

    public void OnClickWinGetBox()
    {
        // The guard starts the open sequence at most once per Show.
        if (!isClickOpenBox)
        {
            isClickOpenBox = true;
            StartCoroutine(BoxClickOpen());
        }
    }

    public void OnClickWinCloseBox()
    {
        winPanel.panel_GetBox.SetActive(false);
        winPanel.panel_ShowBox.SetActive(false);
        StartCoroutine(SPTweenScale());
    }

    /// <summary>
    /// Passed to each reward slot's ShowAnima as its start speed and acceleration.
    /// </summary>
    public float startSpeed = 100;
    public float startAccelerate = 200;

    private IEnumerator SPTweenScale()
    {
        // Hides the first four parts so the loop below reveals them from scratch; parts needs at
        // least four entries.
        for (int i = 0; i < 4; i++)
        {
            winPanel.panel_Again.parts[i].gameObject.SetActive(false);
        }

        winPanel.panel_Again.panel_total.gameObject.SetActive(true);

        // Each part's scale tween plays, and the next part waits for that tween's duration, so
        // with 3 pieces and 0.3 s tweens the parts appear at 0, 0.3 and 0.6 s.
        for (int i = 0; i < tweenSPCount; i++)
        {
            winPanel.panel_Again.parts[i].gameObject.SetActive(true);
            TweenScale script = winPanel.panel_Again.parts[i].GetComponent<TweenScale>();
            script.ResetToBeginning();
            script.PlayForward();
            yield return new WaitForSeconds(script.duration);
        }
    }

}


/// <summary>
/// Inspector grouping of the victory panel's objects; panel_ShowBox_Contains is the parent of the
/// reward slots that RewardSet fills.
/// </summary>
[Serializable]
public class WinPanel
{
    /// <summary>
    /// 全部管理
    /// </summary>
    public GameObject panel_Total;
    /// <summary>
    /// 领取宝箱管理
    /// </summary>
    public GameObject panel_GetBox;

    /// <summary>
    /// 宝箱管理
    /// </summary>
    public GameObject panel_ShowBox;
    public Transform panel_ShowBox_Contains;
    /// <summary>
    /// 再次领取
    /// </summary>
    public PingTuUI panel_Again;
}
/// <summary>
/// Inspector grouping of the puzzle panel; RewardSet writes nameGroup entries 0 and 1, and parts is
/// indexed 0 to 3, with its last entry used as the fourth piece.
/// </summary>
[Serializable]
public class PingTuUI
{
    /// <summary>
    /// 一次领取
    /// </summary>
    public Transform panel_total;
    public UISprite background;
    public UILabel[] nameGroup;
    public UISprite[] parts;
}
