/*
 * The super cheap pack of the shop ("chlb"): sold once, through the "supercheap" charge; it gives
 * 500 coins and 1 diamond (the goods an order re-delivery of it gives too). Shown above every open
 * panel; it closes once bought.
 */
using UnityEngine;

public class UISuperCheap : UIPackageBase
{
    public const string c_name = "UISuperCheap";
    private static UISuperCheap instance;

    /// <summary>Whether the pack is still for sale (saved).</summary>
    public static bool isCanBuyPackage
    {
        get { return PlayerUtils.GetInt("SuperCheap.isCanBuyPackage", 1) == 1; }
        set { PlayerUtils.Save("SuperCheap.isCanBuyPackage", value ? 1 : 0); }
    }

    public void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(c_name, UIManager.instance.GetTopPanelZ() + 1500);
        instance.init(c_name, false, -1, "supercheap", delegate(bool isOK) {
            if (isOK)
            {
                isCanBuyPackage = false;
                ItemManager.instance.AddItem(ItemID.COIN, 500);
                ItemManager.instance.AddItem(ItemID.DIAMOND, 1);
                UIManager.instance.showAlertTip("获得金币x500\n钻石x1");
            }
        });
    }

    protected override void Refresh()
    {
        base.Refresh();
        if (isGet())
        {
            OnClose();
        }
    }

    protected override bool isGet()
    {
        return !isCanBuyPackage;
    }
}
