/*
 * Diamond purchase dialog for a prop. Show opens the panel, fills it through the instance captured
 * in Awake, and pauses the game. Buy spends diamonds and grants the item, or starts a diamond
 * top-up with request code 490. OnPayResult repeats the spend-and-grant when that top-up succeeds.
 * Closing unpauses.
 */
using UnityEngine;

public class NoticeBuyPropUI : MonoBehaviour
{
    public const string Name = "NoticeBuyPropUI";
    /// <summary>
    /// Set in Awake, so Show depends on ShowPanel having created or enabled the panel before
    /// setData runs.
    /// </summary>
    protected static NoticeBuyPropUI instance;
    public UISprite spLogo;
    public UILabel labName;
    public UILabel labDesc;

    public UILabel labNums;
    public UILabel labPrice;

    #region member field
    private Item mItem;
    private int price;
    private int num;
    #endregion

    void Awake()
    {
        instance = this;
        // The handler stays subscribed for the panel's lifetime; OnDestroy removes it so the
        // manager keeps no reference to a destroyed panel.
        PaymentManager.instance.onPayResult += OnPayResult;
    }

    void OnDestroy()
    {
        PaymentManager.instance.onPayResult -= OnPayResult;
    }

    public static void Show( int propId,int nums )
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.setData(propId, nums);
    }

    protected void setData(int propId, int nums)
    {
        LTUIInterface.instance.setGameRunPause(true);
        PropShopItem pInfo = PropManager.getInstance().getPropItem(propId);
        mItem = ItemManager.instance.GetItem(pInfo.itemId);

        spLogo.spriteName = mItem.spriteName;
        labName.text = mItem.name;
        labDesc.text = mItem.description;

        labNums.text = nums + "";
        PayConfigItem pinfo = PayManager.getConfig(pInfo.payConfigId);
        num = nums;
        // Total cost is unit diamond price times count, e.g. a unit price of 20 and 3 items costs
        // 60.
        price = pinfo.priceInDiamond * nums;
        labPrice.text = price.ToString();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        LTUIInterface.instance.setGameRunPause(false);
    }

    public void Buy()
    {
        LogSender.SaveIntentPayInfo(PayReason.GoldBuyItem, mItem.itemId, num, 14, PayPos.CarrierPigeonUpdatePage, "");

        // If the diamond deduction fails, the else branch starts a top-up and grants nothing yet.
        if (ItemManager.instance.UseItem(ItemID.diamond, price))
        {
            SDKManager.instance.sdkInstance.buy(mItem.name, num, "2", price);
            UIManager.instance.showAlertTip("购买成功");
            ItemManager.instance.AddItem(mItem.itemId, num);
            OnClose();
        }
        else
        {
            PaymentManager.instance.StartBuyItem(490, ItemID.diamond, 70);
        }
    }

    //-----------------------
    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        if (resultCode == 1)
        {
            // Only request code 490, the one Buy starts, retries the purchase, using the price and
            // count still stored from setData.
            if (requestCode == 490)
            {
                if (ItemManager.instance.UseItem(ItemID.diamond, price))
                {
                    SDKManager.instance.sdkInstance.buy(mItem.name, num, "2", price);
                    UIManager.instance.showAlertTip("购买成功");
                    ItemManager.instance.AddItem(mItem.itemId, num);
                    OnClose();
                }
            }
        }
    }

}
