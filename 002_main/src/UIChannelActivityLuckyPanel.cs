/*
 * The lucky wheel of the channel activity: each spin costs one of the saved spins and lands on one
 * of the wheel's prizes (UIChannelActivityManager.LuckyWheelConfigDict), shown by
 * UIChannelActivityLuckyGetItemPanel; an in-game prize is added to the items when confirmed. The
 * gift packs beside the wheel turn on a swipe, and on their own every few seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIChannelActivityLuckyPanel : MonoBehaviour
{
    public const string Name = "UIChannelActivityLuckyPanel";
    public static UIChannelActivityLuckyPanel instance;

    /// <summary>Seconds after which the gift packs turn on their own.</summary>
    private const float LiBaoTurnTime = 3f;

    public UILabel TimesLabel;
    public UILabel ChargeLabel;
    public UILabel DateLabel;
    public List<UILabel> PrizeLabels = new List<UILabel>();
    public List<GameObject> LiBaoList = new List<GameObject>();

    /// <summary>Seconds since the gift packs last turned.</summary>
    public float TimeCount = 0;

    private LuckyWheelState mState = LuckyWheelState.Wheelstart;
    private LuckyWheelConfig mPrize;
    private int mLiBaoIndex = 0;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 500);
        instance.mState = LuckyWheelState.Wheelstart;
        instance.RefreshPage();
    }

    void RefreshPage()
    {
        UIChannelActivityManager manager = UIChannelActivityManager.instance;
        TimesLabel.text = manager.times.ToString();
        ChargeLabel.text = manager.chargeText;
        DateLabel.text = manager.LuckyStartTime + " - " + manager.LuckyEndTime;
        for (int i = 0; i < PrizeLabels.Count; i++)
        {
            LuckyWheelConfig config;
            PrizeLabels[i].text = manager.LuckyWheelConfigDict != null && manager.LuckyWheelConfigDict.TryGetValue(i, out config) ? config.name : "";
        }
        ShowLiBao();
    }

    void Update()
    {
        TimeCount += Time.deltaTime;
        if (TimeCount >= LiBaoTurnTime)
        {
            DoLiBaoTurnRight();
            TimeCount = 0;
        }
    }

    public void OnClickStart()
    {
        if (mState != LuckyWheelState.Wheelstart)
            return;
        UIChannelActivityManager manager = UIChannelActivityManager.instance;
        if (manager.LuckyWheelConfigDict == null || manager.LuckyWheelConfigDict.Count == 0)
            return;
        if (manager.times <= 0)
        {
            UIManager.instance.showAlertTip("抽奖次数不足");
            return;
        }
        manager.times = manager.times - 1;
        List<LuckyWheelConfig> prizes = new List<LuckyWheelConfig>(manager.LuckyWheelConfigDict.Values);
        mPrize = prizes[Random.Range(0, prizes.Count)];
        mState = LuckyWheelState.Wheeling;
        TimesLabel.text = manager.times.ToString();
        StartCoroutine("Wheel");
    }

    IEnumerator Wheel()
    {
        yield return new WaitForSeconds(2f);
        mState = LuckyWheelState.GettingWheelResult;
        UIChannelActivityLuckyGetItemPanel.Show(mPrize);
    }

    /// <summary>The prize was confirmed: an in-game prize is added to the items.</summary>
    public void DoGetItemOK(bool isInGame)
    {
        if (isInGame)
        {
            ItemManager.instance.AddItem(mPrize.ItemId, mPrize.Nums);
        }
        else
        {
            UIManager.instance.showAlertTip("恭喜获得" + mPrize.name);
        }
        mState = LuckyWheelState.Wheelstart;
        RefreshPage();
    }

    public void DoLiBaoTurnLeft()
    {
        if (LiBaoList.Count == 0)
            return;
        mLiBaoIndex = (mLiBaoIndex + LiBaoList.Count - 1) % LiBaoList.Count;
        ShowLiBao();
    }

    public void DoLiBaoTurnRight()
    {
        if (LiBaoList.Count == 0)
            return;
        mLiBaoIndex = (mLiBaoIndex + 1) % LiBaoList.Count;
        ShowLiBao();
    }

    void ShowLiBao()
    {
        for (int i = 0; i < LiBaoList.Count; i++)
        {
            LiBaoList[i].SetActive(i == mLiBaoIndex);
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
