/*
 * Drives the panel that refills the phy item. It shows the current amount against MaxPHY, spends
 * CostItem to add up to 10 points, or spends CostItem_6 to top up to 100 and set a persistent
 * endless flag. When the player lacks the cost item, the purchase goes through the Data_interface,
 * which is handed paycallBack or endlessCallback to retry the spend. The label stays in step
 * through the ItemCountChangeEvent listener that Awake adds and OnDestroy removes. OnEnable offers
 * the VIP purchase only at VIP level 0.
 */
using UnityEngine;

public class ModelLevel_AddPhysicles : MonoBehaviour {


    /// <summary>
    /// Panel key passed to UIManager.HidePanel in OnClose.
    /// </summary>
    public static string Name = "AddPhysiclePanel";
    public UILabel curPhys;

    public UILabel vipLabel;

    public UIButton buyEndless;

    public GameObject cost;

    /// <summary>
    /// Price of one +10 refill, paid in CostItem.
    /// </summary>
    public int COSTValue;

    public ItemID CostItem;

    /// <summary>
    /// Price of the endless top-up, paid in CostItem_6.
    /// </summary>
    public int COSTValue_6;

    public ItemID CostItem_6;

    //  vip购买体力须知
    public TweenPosition purchasePhysical;
    /// <summary>
    /// Cap used by the label and by each refill; static, so every instance shares it.
    /// </summary>
    public static int MaxPHY = 100;
    public UILabel vipPayLabel;

    void Awake()
    {
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemChange);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemChange);
    }

    /// <summary>
    /// Only phy changes refresh the label; other item ids fall through the switch.
    /// </summary>
    public void OnItemChange(object sender, GameEvent evt)
    {
        ItemID id = (evt as ItemCountChangeEvent).itemId;
        int result;

        switch (id)
        {
            case ItemID.phy:
            result = ItemManager.instance.GetItem(id).Count;
            setPercent(result);
            break;
        }
    }

    // Use this for initialization
    void Start () {
		
	}
    void OnEnable()
    {
        int result = ItemManager.instance.GetItem(ItemID.phy).Count;
        setPercent(result);

        // At VIP level 0 the purchase tween is shown and replayed from its start. The button text
        // takes its price from the show message for the vip item's level.
        if (VipManager.instance.getVipLevel() == 0)
        {
             purchasePhysical.gameObject.SetActive(true);
            purchasePhysical.ResetToBeginning();
            purchasePhysical.PlayForward();

            Item vip1 = ItemManager.instance.GetItem(ItemID.vip);
            VIPPanelShowMessage msg = VipManager.instance.getVIPShowMessage(vip1.Level);
            ModelLevel_ReadDatas.self.Data_interface.getInterface().TryShowPaymentNote(vipPayLabel, 0f);
            vipLabel.text = msg.price + "元 购买";
        }
        else
        {
            purchasePhysical.gameObject.SetActive(false);
        }
        // Hidden whenever assigned, after the payment note call above.
        if (vipPayLabel != null)
        {
            vipPayLabel.gameObject.SetActive(false);
        }

    }
    void OnDisable()
    {
        // Puts the tween object back at (0, -200, 0) each time the panel closes.
        purchasePhysical.transform.localPosition = new Vector3(0, -200, 0);
    }

    public void setPercent(int percent)
    {
        // Example: 35 points shows "35/100"; counts above the cap print as they are.
        curPhys.text = percent + "/" + MaxPHY;
    }

    public void OnClickBuyVIP()
    {
        VipManager.instance.BuyVIP(PayReason.Purchase, -1, PayPos.enum_buy_phicics, delegate(bool ret, int p1, int p2)
        {
                    // Hides the offer when the purchase callback runs, whatever ret reports.
                    purchasePhysical.gameObject.SetActive(false);        
        }, "");
    }

    public void OnClose() {
        UIManager.instance.HidePanel(Name, false);
    }

    /// <summary>
    /// At or above the cap only a tip is shown. With enough cost item it spends COSTValue and adds
    /// 10 capped at MaxPHY, e.g. 95 points gets 5 to reach 100. Otherwise it shows a shortfall tip
    /// for coin or diamond and hands paycallBack to OnToolsAdd.
    /// </summary>
    public void FillPhy()
    {
		int val = ItemManager.instance.GetItem (ItemID.phy).Count;
		if (val < MaxPHY)
		{
			if (ItemManager.instance.GetItem (CostItem).Count >= COSTValue) 
			{
				LogSender.SaveIntentPayInfo(PayReason.Purchase,(int)ItemID.phy , 10, -1, PayPos._71_fjy, "");
				ItemManager.instance.UseItem (CostItem, COSTValue);
                int addvalue = 10;

				if (val + 10 > MaxPHY) 
				{
					addvalue = MaxPHY - val;
				}

                val = val + addvalue;

				ItemManager.instance.AddItem (ItemID.phy, addvalue);
				setPercent (val);
			}
			else 
			{
                if (CostItem == ItemID.coin)
                {
                    UIManager.instance.showAlertTip("金币不足!");
                }
                else if (CostItem == ItemID.diamond)
                {
                    
                    UIManager.instance.showAlertTip("钻石不足!");
                }

                ModelLevel_ReadDatas.self.Data_interface.getInterface().OnToolsAdd(CostItem,COSTValue,paycallBack, PayPos._71_fjy);
			}
		}
		else
		{
            UIManager.instance.showAlertTip("体力已达上限！");
		}
    }


	public void BuyEndless()
	{
		int val = ItemManager.instance.GetItem (ItemID.phy).Count;
        if (!isEndless())
        {
			if (ItemManager.instance.GetItem (CostItem_6).Count >= COSTValue_6) 
			{
                endlessCallback();
			} 
			else 
			{

				ModelLevel_ReadDatas.self.Data_interface.getInterface().BuyPhysic (new CallBack_Void(endlessCallback),PayPos._71_fjy);
			}
		}
		else 
		{
            UIManager.instance.showAlertTip("体力已达上限！");
		}


	}

	/// <summary>
	/// Runs after a top-up, so it re-reads both balances rather than reusing FillPhy's values, then
	/// applies the same 10-point cap.
	/// </summary>
	public void paycallBack()
	{
        if (ItemManager.instance.GetItem(CostItem).Count >= COSTValue) 
        {
            LogSender.SaveIntentPayInfo(PayReason.Purchase, (int)ItemID.phy, 10, -1, PayPos._71_fjy, "");
            ItemManager.instance.UseItem(CostItem, COSTValue);
            int val = ItemManager.instance.GetItem(ItemID.phy).Count;
            int addvalue = 10;

            if (val + 10 > MaxPHY)
            {
                addvalue = MaxPHY - val;
            }
            val = val + addvalue;
            ItemManager.instance.AddItem(ItemID.phy, addvalue);
            setPercent(val);
        }
        else 
        {
            Debug.Log("the CostItem Count is unenough! ItemID:" + CostItem);
        }
	}

	/// <summary>
	/// Rechecks the balance, spends CostItem_6 and adds 100 minus the current count (30 gets 70),
	/// then stores the endless flag and closes the panel.
	/// </summary>
	public void endlessCallback()
	{
		if (ItemManager.instance.GetItem (CostItem_6).Count >= COSTValue_6) 
		{
			LogSender.SaveIntentPayInfo (PayReason.Purchase, (int)ItemID.phy, -1, -1, PayPos._71_fjy, "");
			ItemManager.instance.UseItem (CostItem_6, COSTValue_6);
			int val = ItemManager.instance.GetItem (ItemID.phy).Count;
			ItemManager.instance.AddItem (ItemID.phy, 100 - val);
			saveEndless ();
			OnClose ();
		} 
        else 
        {
            Debug.Log("the CostItem Count is unenough! ItemID:" + CostItem_6);
        }
	}

	/// <summary>
	/// The flag is stored through MD5Code, and a missing key falls back to the encoded "-1". A
	/// failed parse leaves flag at 0, so only a positive parsed value counts as endless.
	/// </summary>
	public static bool isEndless()
	{
		int flag = -1;

		string temStr = PlayerPrefs.GetString ("is_endless", MD5Code.Encode ("-1"));

		string tempstr2 =  MD5Code.Decode(temStr);

		int.TryParse(tempstr2, out flag);

		return flag>0;
	}

	public static void saveEndless()
	{
		PlayerPrefs.SetString ("is_endless", MD5Code.Encode("1"));     
	}

}
