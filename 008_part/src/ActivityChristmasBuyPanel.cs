/*
 * Runs the singleton tool shop for the tree activity. Show opens the panel through UIManager and
 * fills the price labels from the inspector-set vecPriceNum. Each buy handler spends a currency
 * item and grants a tool taken from ActivityChristmasMainPanel.vecTools. When the balance is too
 * low, a handler logs a pay intent and starts a currency purchase; on success it calls itself
 * again, so the balance is checked anew. Show reads instance right after ShowPanel, so this panel
 * must have run Awake by then.
 */
using UnityEngine;

public class ActivityChristmasBuyPanel : MonoBehaviour
{
    public const string Name = "ActivityChristmasBuyPanel";
    private static ActivityChristmasBuyPanel _instance;
    public static ActivityChristmasBuyPanel instance
    {
        get { return ActivityChristmasBuyPanel._instance; }
    }
    void Awake()
    {
        ActivityChristmasBuyPanel._instance = this;
    }

    private ModelLevel_Game_UI_Connector Inst;
    private ActivityChristmasManager DataMngr;

    /// <summary>
    /// Refreshes the cached references each time the panel is enabled.
    /// </summary>
    void OnEnable()
    {
    	this.Inst = ModelLevel_ReadDatas.self.Data_interface.getInterface();
        this.DataMngr = ActivityChristmasManager.instance;
    }

    public static void Show()
    {
		UIManager.instance.ShowPanel(Name,100);
        ActivityChristmasBuyPanel.instance.ShowPage();
    }

    /// <summary>
    /// Prices by shop slot: 0 for the bucket (paid in DIAMOND), 1 for the magnifier, 2 for the
    /// spade and 3 for the package (all three paid in POINTS). vecLabPrice needs at least as many
    /// entries, because ShowPage indexes both arrays with the same i.
    /// </summary>
    public int[] vecPriceNum;
    public UILabel[] vecLabPrice;
    public void ShowPage()
    {
        for (int i = 0; i < vecPriceNum.Length; i++)
        {
            this.vecLabPrice[i].text = "" + vecPriceNum[i];
        }
    }
    /// <summary>
    /// Refreshes the tool counts on the main panel before hiding, so purchases made here show up
    /// there.
    /// </summary>
    public void OnClose()
    {
        ActivityChristmasMainPanel.instance.UpdateToolState(); 
        UIManager.instance.HidePanel(Name, false);
    }
    public void OnClickBuyBucket()
    {
        // The >= check means an exact balance is enough. UseItem can still return false; then no
        // tool is granted and the failure tip is shown.
        if (ItemManager.instance.GetItem((ItemID)ItemID.DIAMOND).Count >= this.vecPriceNum[0])
        {
			bool ret = ItemManager.instance.UseItem((ItemID)ItemID.DIAMOND, this.vecPriceNum[0]);
			if(ret) { 
				LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,ActivityChristmasMainPanel.instance.vecTools[0].ItemID, -1, -1, PayPos.PAY_ACTIVE_ZHISHUJIE, "");
				ItemManager.instance.AddItem(ActivityChristmasMainPanel.instance.vecTools[0].ItemID, 1);
			}
			UIManager.instance.showAlertTip(ret ? "成功购买1个水壶" : "购买水壶失败");
        }
        else
        {
			LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,(int)ItemID.DIAMOND, -1, -1, PayPos.PAY_ACTIVE_ZHISHUJIE, "");
			// Picks a purchase tier from the price. A price of 8000 requests 10000; a price of
			// 12000 requests 30000.
			int nPrice = this.vecPriceNum[0] < 10000 ? 10000 : 30000;
			// On success the handler re-enters itself and re-checks the new balance. When isOk is
			// false, nothing further happens.
			PaymentManager.instance.StartBuyItem(-1, (int)ItemID.DIAMOND, nPrice, delegate(bool isOk, int param2, int param3) 
			{
				if(isOk)
				{
					OnClickBuyBucket();
				}
			});
        }
    }
    public void OnClickBuyMagnifier()
    {
        if (ItemManager.instance.GetItem((ItemID)ItemID.POINTS).Count >= this.vecPriceNum[1])
        {
			bool ret = ItemManager.instance.UseItem((ItemID)ItemID.POINTS, this.vecPriceNum[1]);
			if(ret) {
				LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,ActivityChristmasMainPanel.instance.vecTools[1].ItemID, -1, -1, PayPos.PAY_ACTIVE_ZHISHUJIE, "");
				ItemManager.instance.AddItem(ActivityChristmasMainPanel.instance.vecTools[1].ItemID, 1);
			}
            UIManager.instance.showAlertTip(ret ? "成功购买1个放大镜" : "购买放大镜失败");
        }
        else
        {
			LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,(int)ItemID.POINTS, -1, -1, PayPos.PAY_ACTIVE_ZHISHUJIE, "");
			// Two tiers: a price below 70 requests 70, and any other price requests 180.
			int nPrice = this.vecPriceNum[1] < 70 ? 70 : 180;
			PaymentManager.instance.StartBuyItem(100, (int)ItemID.POINTS, nPrice, delegate(bool isOk, int param2, int param3) 
			{
				if(isOk)
				{
					OnClickBuyMagnifier();
				}
			});
        }
    }
    public void OnClickBuySpade()
    {
        if (ItemManager.instance.GetItem((ItemID)ItemID.POINTS).Count >= this.vecPriceNum[2])
        {
			bool ret = ItemManager.instance.UseItem((ItemID)ItemID.POINTS, this.vecPriceNum[2]);
			if(ret) {
				LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,ActivityChristmasMainPanel.instance.vecTools[2].ItemID, -1, -1, PayPos.PAY_ACTIVE_ZHISHUJIE, "");
				ItemManager.instance.AddItem(ActivityChristmasMainPanel.instance.vecTools[2].ItemID, 1);
			}
            UIManager.instance.showAlertTip(ret ? "成功购买1个铁锹" : "购买铁锹失败");
        }
        else
        {
        	LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,(int)ItemID.POINTS, -1, -1, PayPos.PAY_ACTIVE_ZHISHUJIE, "");
			int nPrice = this.vecPriceNum[2] < 70 ? 70 : 180;
			PaymentManager.instance.StartBuyItem(100, (int)ItemID.POINTS, nPrice, delegate(bool isOk, int param2, int param3) 
			{
				if(isOk)
				{
					OnClickBuySpade();
				}
			});
        }
    }
    /// <summary>
    /// Sends the page log, then buys. The purchase callback calls OnClickBuyPackage directly, so
    /// the log is sent once per click, not on each retry.
    /// </summary>
    public void DealOnClickBuyPackage()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "植树节界面", "辛勤礼包", "");
        OnClickBuyPackage(); 
    }
    public void OnClickBuyPackage()
    {
        if (ItemManager.instance.GetItem((ItemID)ItemID.POINTS).Count >= this.vecPriceNum[3])
        {
            bool ret = ItemManager.instance.UseItem((ItemID)ItemID.POINTS, this.vecPriceNum[3]);
            if (ret)
            {
                // The package grants 20 of each of the three tools from vecTools.
                ItemManager.instance.AddItem(ActivityChristmasMainPanel.instance.vecTools[0].ItemID, 20);
                ItemManager.instance.AddItem(ActivityChristmasMainPanel.instance.vecTools[1].ItemID, 20);
                ItemManager.instance.AddItem(ActivityChristmasMainPanel.instance.vecTools[2].ItemID, 20);
            }
			UIManager.instance.showAlertTip(ret ? "成功购买：\n水壶x20\n放大镜x20\n铁锹x20" : "购买礼包失败");
		}
		else
		{
			LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,(int)ItemID.POINTS, -1, -1, PayPos.PAY_ACTIVE_ZHISHUJIE, "");
			// Three tiers: below 70 requests 70, 70 to 179 requests 180, and 180 or more requests
			// 600. For example, a price of 150 requests 180.
			int nPrice = this.vecPriceNum[3] < 70 ? 70 : this.vecPriceNum[3] < 180 ? 180 : 600;
			PaymentManager.instance.StartBuyItem(100, (int)ItemID.POINTS, nPrice, delegate(bool isOk, int param2, int param3) 
			{
				if(isOk)
				{
					OnClickBuyPackage();
				}
			});
		}
    }
    /// <summary>
    /// Closes the main activity panel, opens the level map at the last level index, then hides this
    /// panel.
    /// </summary>
    public void OnClickGotoMap()
    {
        AldeniaManager.instance.logSender.SendPageLog(true, "植树节界面", "关卡选择界面", "");
        ActivityChristmasMainPanel.instance.OnClose();
        ModelLevel_Gamelevel.self.OpenLittleFingerById(ModelLevel_ReadDatas.Alldata.lastLevelIndex());
        this.OnClose();
    }
}
