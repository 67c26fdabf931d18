/*
 * The base of the gift pack screens (mech, pet, role, in-run packs): init names the panel, the
 * pay request and the charge tag of the pack and the callback told the pay result, then refreshes.
 * The buy button pays by the tag; on a paid result the callback runs and the page refreshes (a
 * screen closes itself in Refresh once isGet says the pack is owned). Closing hides the panel,
 * destroying it when init asked for that.
 */
using UnityEngine;

public class UIPackageBase : MonoBehaviour
{
    public UILabel m_labelPrice;

    protected string m_name;
    protected bool m_isDestroyOnClose;
    protected int m_requestCode;
    protected string m_tag;
    protected CallBack_Void_B m_callback;

    public void init(string name, bool isDestroyOnClose, int requestCode, string tag, CallBack_Void_B callback)
    {
        m_name = name;
        m_isDestroyOnClose = isDestroyOnClose;
        m_requestCode = requestCode;
        m_tag = tag;
        m_callback = callback;
        Refresh();
    }

    /// <summary>Shows the price of the pack's charge.</summary>
    protected virtual void Refresh()
    {
        ChargeItem item = PaymentManager.instance.FindChargeItemByTag(m_tag);
        chargeConfig config = null;
        if (item != null && item.content != null && item.content.Count > 0)
            config = PaymentManager.instance.getChargeItem(item.content[0].chargeId);
        m_labelPrice.text = config == null ? "" : config.money + "元";
    }

    /// <summary>Whether the player already owns what the pack gives.</summary>
    protected virtual bool isGet()
    {
        return false;
    }

    public void OnClickBuy()
    {
        PaymentManager.instance.StartPayByTag(m_requestCode, m_tag, 1, OnPayResult);
    }

    void OnPayResult(bool result, int chargeId, int amount)
    {
        if (m_callback != null)
            m_callback(result);
        if (result)
            Refresh();
    }

    public virtual void OnClose()
    {
        UIManager.instance.HidePanel(m_name, m_isDestroyOnClose);
    }
}
