/*
 * Prompts the player to turn on mobile data and reports the outcome once through a stored
 * callback. It passes true when a connection is found after the attempt and false when the prompt
 * is closed.
 */
using UnityEngine;

public class UINetworkingTwoYears : MonoBehaviour
{
    public const string c_name = "Online_Networking_Panel";
    private static UINetworkingTwoYears instance;
    CallBack_Void_B m_callback;
    public void Awake()
    {
        instance = this;
    }
    public static void Show(CallBack_Void_B callback)
    {
        UIManager.instance.ShowPanel(c_name);
        instance.init(callback);
    }
    void init(CallBack_Void_B callback)
    {
        m_callback = callback;
    }
    /// <summary>
    /// 点击返回
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name);
        if (m_callback != null)
        {
            m_callback(false);
            m_callback = null;
        }
    }
    /// <summary>
    /// 开网络
    /// </summary>
    public void OnClickOpenNet()
    {
        PaymentManager.instance.paymentSdk.SetMobileNet(true);
        // Repeated taps restart the 3-second wait instead of queuing several checks.
        CancelInvoke("invoke_close");
        Invoke("invoke_close", 3);
    }
    void invoke_close()
    {
        // If there is still no connection by then, the prompt stays open and the callback is kept
        // for another try.
        if (AldeniaManager.instance.aldeniaSDK.IsHaveInternet)
        {
            UIManager.instance.HidePanel(c_name);
            if (m_callback != null)
            {
                m_callback(true);
                m_callback = null;
            }
        }
    }
}
