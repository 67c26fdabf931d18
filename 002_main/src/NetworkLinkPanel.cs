/*
 * Network-link prompt. Confirming grants 500 gold once, enables mobile networking and starts the
 * delayed operator init. Closing without confirming initialises the operator at once.
 */
using UnityEngine;

public class NetworkLinkPanel : MonoBehaviour
{
    public const string Name = "NetworkLinkPanel";
    public static NetworkLinkPanel instance;

    void Awake()
    {
        instance = this;
    }

    public void OnClose()
    {
        PaymentManager.instance.paymentSdk.InitOperator();
        UIManager.instance.HidePanel(Name, true);
    }

    public void OnClickSureLink()
    {
        //联网成长
        if (PlayerUtils.GetInt("has_gotten_netlink_gold", 0) == 0)
        {
            PlayerUtils.Save("has_gotten_netlink_gold", 1);
            ItemManager.instance.AddItem(2, 500);
            UIManager.instance.showAlertTip("恭喜您获得了: 500金币");
        }
        else
        {
            UIManager.instance.showAlertTip("在线奖励金币已经领取");
        }
        //联网
        PaymentManager.instance.paymentSdk.SetMobileNet(true);
        NetworkHelper.instance.openNet();

        UIManager.instance.HidePanel(Name, true);
    }
}
