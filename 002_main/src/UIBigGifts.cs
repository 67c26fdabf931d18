/*
 * The big gift screen: shows the goods of the warrior gift (bought through the "warriorgift"
 * charge) or of the freshman gift (given on taking it). Shown in front of the top panel. When it
 * was shown in the resurrect flow, closing it goes back to that flow; when it was shown after a
 * level, closing it shows the level result.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBigGifts : MonoBehaviour
{
    public const string Name = "UIBigGifts";
    public static UIBigGifts instance;

    /// <summary>The config id of each gift's goods in UIBigGiftsManager.bigGiftsOtherConfigDict.</summary>
    private const int FreshManConfigId = 1;
    private const int WarriorConfigId = 4;

    public UILabel labTitle;
    public UILabel labItems;
    public GameObject objWarrior;
    public GameObject objFreshMan;

    private BigGiftsType mType;
    private BigGiftsShowPostion mPosition;

    private bool mHasResurrectParams = false;
    private NoteUIType mResurrectType;
    private int mResurrectItemId;
    private bool mResurrectCanBack;
    private CallBack_Void mResurrectCallback;
    private ShowReason mResurrectReason;

    void Awake()
    {
        instance = this;
    }

    public static void Show(BigGiftsType type, BigGiftsShowPostion position)
    {
        UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 1000);
        instance.RefreshPage(type, position);
    }

    void RefreshPage(BigGiftsType type, BigGiftsShowPostion position)
    {
        mType = type;
        mPosition = position;
        mHasResurrectParams = false;

        objWarrior.SetActive(type == BigGiftsType.Warrior);
        objFreshMan.SetActive(type == BigGiftsType.FreshMan);

        int configId = ConfigId();
        BigGiftsOtherConfig config;
        labTitle.text = UIBigGiftsManager.instance.bigGiftsOtherConfigDict.TryGetValue(configId, out config) ? config.Desc : "";
        string text = "";
        foreach (BigGiftsItem item in UIBigGiftsManager.instance.GetGiftItems(configId))
        {
            text += ItemManager.instance.GetItem(item.ItemId).name + " x " + item.Num + "\n";
        }
        labItems.text = text;
    }

    int ConfigId()
    {
        return mType == BigGiftsType.Warrior ? WarriorConfigId : FreshManConfigId;
    }

    /// <summary>Kept so that closing the gift goes on with the resurrect note it was shown in front of.</summary>
    public void SaveResurrectParams(NoteUIType type, int itemId, bool canBack, CallBack_Void callback, ShowReason reason)
    {
        mHasResurrectParams = true;
        mResurrectType = type;
        mResurrectItemId = itemId;
        mResurrectCanBack = canBack;
        mResurrectCallback = callback;
        mResurrectReason = reason;
    }

    public void OnClickBuy()
    {
        if (mType == BigGiftsType.Warrior)
        {
            if (!UIBigGiftsManager.instance.CanBuyWarriorGift())
            {
                UIManager.instance.showAlertTip("已经购买过勇士礼包");
                OnClose();
                return;
            }
            PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1, OnBuyGiftResult);
        }
        else
        {
            PlayerUtils.Save("BigGifts.FreshMan", 1);
            PlayerUtils.Save("BigGifts.HadBuyBigGifts", PlayerUtils.GetInt("BigGifts.HadBuyBigGifts", 0) + 1);
            GiveGoods("获得新手礼包\n");
        }
    }

    void OnBuyGiftResult(bool result, int p1, int p2)
    {
        if (result)
        {
            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            GiveGoods("获得勇士礼包\n");
        }
    }

    void GiveGoods(string notice)
    {
        foreach (BigGiftsItem item in UIBigGiftsManager.instance.GetGiftItems(ConfigId()))
        {
            notice += ItemManager.instance.GetItem(item.ItemId).name + " x " + item.Num + "\n";
            ItemManager.instance.AddItem(item.ItemId, item.Num);
        }
        UIManager.instance.showAlertTip(notice);
        OnClose();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        if (mHasResurrectParams)
        {
            mHasResurrectParams = false;
            NoteUpgradeUI.Show(mResurrectType, mResurrectItemId, mResurrectCanBack, mResurrectCallback, mResurrectReason, Name);
        }
        else if (mPosition == BigGiftsShowPostion.AfterLevel)
        {
            GameUIManager.TryShowResult();
        }
    }
}
