/*
 * The month card pack, offered to carrier (CU) card users: bought through the "monthcard" charge,
 * whose config grants its goods. Shown above every open panel.
 */
using UnityEngine;

public class UIPackageMonth : UIPackageBase
{
    public const string c_name = "UIPackageMonth";
    private static UIPackageMonth instance;

    /// <summary>Whether the month card is offered: only on a CU card.</summary>
    public static bool isCardCU
    {
        get { return PaymentManager.instance.paymentSdk.isCUCard(); }
    }

    public void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(c_name, UIManager.instance.GetTopPanelZ() + 1500);
        instance.init(c_name, false, -1, "monthcard", null);
    }
}
