/*
 * Announces that a big gift has come: after the first guide the freshman gift, after a level in
 * which the gift was found the warrior gift. Opening it shows the gift; closing it instead goes on
 * as without the gift (after a level: the level result).
 */
using UnityEngine;

public class UIBigGiftCome : MonoBehaviour
{
    public const string Name = "UIBigGiftCome";
    public static UIBigGiftCome instance;

    public GameObject objFirstGuide;
    public GameObject objAfterLevel;

    private BigGiftComeFrom mFrom;

    void Awake()
    {
        instance = this;
    }

    public static void Show(BigGiftComeFrom from)
    {
        UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 1000);
        instance.RefreshPage(from);
    }

    void RefreshPage(BigGiftComeFrom from)
    {
        mFrom = from;
        objFirstGuide.SetActive(from == BigGiftComeFrom.FirstGuide);
        objAfterLevel.SetActive(from == BigGiftComeFrom.AfterLevel);
    }

    public void OnClickOpen()
    {
        UIManager.instance.HidePanel(Name, false);
        if (mFrom == BigGiftComeFrom.FirstGuide)
        {
            UIBigGifts.Show(BigGiftsType.FreshMan, BigGiftsShowPostion.AfterFreshMan);
        }
        else
        {
            // The gift found in this level is offered once.
            PlayerUtils.Save("BigGifts.GetBigGiftInGameLevel", 0);
            UIBigGifts.Show(BigGiftsType.Warrior, BigGiftsShowPostion.AfterLevel);
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        if (mFrom == BigGiftComeFrom.AfterLevel)
        {
            GameUIManager.TryShowResult();
        }
    }
}
