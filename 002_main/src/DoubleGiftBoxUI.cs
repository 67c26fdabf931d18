/*
 * Drives a two-step gift panel: a free reward page, then a paid gift page. Show opens the panel
 * through UIManager and then configures the static instance that Awake stored, so the panel must
 * already have woken before that second call runs. ShowPage records the page and flags, redraws
 * with RefreshPage and counts the showing. OnClickBuy either grants the free items and re-shows
 * the panel as the last step, or starts a payment whose outcome OnBuyGiftResult handles.
 */
using UnityEngine;
using System;

public class DoubleGiftBoxUI : MonoBehaviour
{
    public GameObject btnClose;
    public GameObject rlFreeReward;
    public GameObject rlGiftReward;

    public UILabel labPrice;
    public UILabel labBtn;
    public UILabel labTital;

    const string Name = "DoubleGiftBoxUI";
    static DoubleGiftBoxUI instance;

    bool mIsLast = false;
    bool isCurrentFree = true;

    GiftPushPageId mPageId = GiftPushPageId.无;
    bool mIsNextGift = false;

    void Awake()
    {
        instance = this;
    }

    public static void Show(GiftPushPageId pageId, bool isNextGift,bool isCurrentFree,bool isLast = false)
    {
        UIManager.instance.ShowPanel(Name, 2000);
        instance.ShowPage(pageId, isNextGift, isCurrentFree,isLast);
    }

    void ShowPage(GiftPushPageId pageId, bool isNextGift, bool isCurrentFree,bool isLast)
    {
        mIsLast = isLast;

        mPageId = pageId;
        mIsNextGift = isNextGift;
        this.isCurrentFree = isCurrentFree;
        RefreshPage();

        if (!isLast)
        {
            // Persistent per-page show counter: for 结算界面 (5) the key is DoubleGiftBoxManager_5,
            // read with default 0 and saved plus one; the follow-up last-step show skips this, so
            // one offer counts once.
            PlayerUtils.Save("DoubleGiftBoxManager_" + (int)pageId, PlayerUtils.GetInt("DoubleGiftBoxManager_" + (int)pageId, 0) + 1);
        }         
    }

    void RefreshPage()
    {
        if (btnClose != null)
        {
            btnClose.SetActive(!isCurrentFree);
        }
        if (rlFreeReward != null)
        {
            rlFreeReward.SetActive(isCurrentFree);
        }
        if (rlGiftReward != null)
        {
            rlGiftReward.SetActive(!isCurrentFree);
        }     
        labPrice.gameObject.SetActive(!isCurrentFree);


        if (isCurrentFree)
        {
            labBtn.text = "立即获得";
            labTital.text = "免费礼包";
        }
        else
        {
            labBtn.text = "立即获得";
            labTital.text = "勇士礼包";

            float price = SDKUIController.FindGiftMoney(DoubleGiftBoxManager.Instance.giftTag);
            labPrice.text = "花费" + price + "元立即购买勇士礼包";
        }

    }

    public void OnClickBuy()
    {      
        if (isCurrentFree)
        {
            ItemManager.instance.AddItem(ItemID.钻石, 100);
            ItemManager.instance.AddItem(ItemID.抽奖码, 1);

            string notice = "获取" + ItemManager.instance.GetItem(ItemID.钻石).name + " x100\n" +
                "获取" + ItemManager.instance.GetItem(ItemID.抽奖码).name + " x1";
            UIManager.instance.showAlertTip(notice);

            // After the free grant the panel re-shows itself as the last step with isCurrentFree
            // set to !mIsNextGift; on that last step a free grant closes instead, so the chain
            // stops after two pages.
            if (mIsLast)
            {
                OnClose();
            }
            else
                Show(mPageId, false, ! mIsNextGift, true);
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.随机礼包, -200, -1, (int)mPageId, PayPos.双礼包);
            PaymentManager.instance.StartPayByTag(-1, DoubleGiftBoxManager.Instance.giftTag, 1, OnBuyGiftResult);
        }
    }
    /// <summary>
    /// A false result does nothing, so the panel stays open for another try. On success the comma
    /// list from config entry 4 is parsed as id_count pairs, e.g. "3_10,7_1" grants item 3 x10 and
    /// item 7 x1, and each grant adds a line to the notice.
    /// </summary>
    void OnBuyGiftResult(bool result, int p1, int p2)
    {
        if (result)
        {          
            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            string goods = UIBigGiftsManager.SharedUIBigGiftsManager().bigGiftsOtherConfigDict[4].Items;
            string notice = "获得勇士礼包\n";
            foreach (string good in goods.Split(','))
            {
                string[] keyPair = good.Split('_');
                BigGiftsItem item = new BigGiftsItem();
                item.ItemId = int.Parse(keyPair[0]);
                item.Num = int.Parse(keyPair[1]);
                notice += ItemManager.instance.GetItem(item.ItemId).name + " x " + item.Num + "\n";
                ItemManager.instance.AddItem(item.ItemId, item.Num);
            }

            UIManager.instance.showAlertTip(notice);
            OnClose();
        }

    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
