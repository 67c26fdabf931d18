/*
 * Item-pack shop panel for the holiday event. On enable it pauses the game and fills labels and
 * reward slots from the serialized pack message. Each buy first tries to spend the event currency;
 * if that fails it starts a paid top-up and, on success, calls the same buy method again to retry.
 * Closing unpauses and hides the panel by its name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class NewYearActivityBuyPanel : MonoBehaviour
{

    /// <summary>
    /// Key passed to UIManager.HidePanel when closing.
    /// </summary>
    public static string Name = "NewYearActivityBuyPanel";
    public UILabel LabGoodsName;
    public UILabel LabGoodsDesc;
    public UILabel LabGoodsCount;
    public UILabel LabGoodsPriceSingle;
    public UILabel LabGoodsPricePackage;
    public List<RewardItem> vecPackItem;
    public NewYearPurchaseMessage PackMsg;

    void OnEnable()
    {
        // Without the level data singleton nothing is paused or filled, so the labels keep their
        // previous text.
        if (null != ModelLevel_ReadDatas.self)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().PauseGame(true);
            Refresh();
        }
    }



    void Refresh()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PauseGame(true);
        LabGoodsName.text = PackMsg.firecrackName;
        LabGoodsDesc.text = PackMsg.firecrackDesc;
        LabGoodsCount.text = PackMsg.singleNumber.ToString();
        LabGoodsPriceSingle.text = PackMsg.singlePrice.ToString();
        LabGoodsPricePackage.text = PackMsg.packagePrice.ToString();
        // Slots are matched to rewards by index: with four slots and two rewards, slots 0 and 1
        // are filled and 2 and 3 hidden, and rewards past the last slot are not shown.
        for (int i = 0; i < vecPackItem.Count; i++)
        {
            if (PackMsg.packageRewards.Count > i)
            {
                vecPackItem[i].rlContainer.SetActive(true);
                vecPackItem[i].type.spriteName = PackMsg.packageRewards[i].getItem().spriteName;
                vecPackItem[i].number.text = "X " + PackMsg.packageRewards[i].number;
            }
            else
            {
                vecPackItem[i].rlContainer.SetActive(false);
            }
        }
    }

    public void OnClose()
    {
        // PauseGame(false) is called only here, so this is the path that resumes play.
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PauseGame(false);
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnClickBuySingle()
    {
		LogSender.SaveIntentPayInfo(PayReason.SINGLE_PAY, 1003, GameDataManager.getCurrentRoleId(), -1, PayPos.HolidayActivity);
        // UseItem's result picks the branch: success grants singleNumber firecracker items,
        // otherwise a payment for singleDiamondForLock starts.
        if (ItemManager.instance.UseItem(ItemID.XINNIAN, PackMsg.singlePrice))
        {
            ItemManager.instance.AddItem(ItemID.FIECRACK, PackMsg.singleNumber);

            UIManager.instance.showAlertTip("获得" + PackMsg.firecrackName + " " + PackMsg.singleNumber + "个!");
            AldeniaManager.instance.logSender.SendTmpLog(5, 0, 0, null);
        }
        else
        {

			LogSender.SaveIntentPayInfo(PayReason.SINGLE_PAY, 1, -1, -1, PayPos.HolidayActivity);
            PaymentManager.instance.StartBuyItem(100, 1, PackMsg.singleDiamondForLock, delegate(bool isOk, int param2, int param3)
            {
                if (isOk)
                {
                    // Re-entering retries the spend after the top-up, and if the currency is still
                    // short, another payment starts.
                    OnClickBuySingle();
                }

            });
        }
    }
    public void OnClickBuyPackage()
    {
		LogSender.SaveIntentPayInfo(PayReason.SINGLE_PAY, 1003, GameDataManager.getCurrentRoleId(), -1, PayPos.HolidayActivity);
        if (ItemManager.instance.UseItem(ItemID.XINNIAN, PackMsg.packagePrice))
        {
            string strGot = string.Empty;
            // Every configured reward is granted and its line appended, so one alert lists all
            // rewards.
            foreach (NewYearReward rwd in PackMsg.packageRewards)
            {
                Item item = rwd.getItem();
                ItemManager.instance.AddItem(item.itemId, item.Count);
                strGot += "获得" + item.name + " " + item.Count + "个！\n";
            }
            // The second log argument is 1 here and 0 for the single buy.
            AldeniaManager.instance.logSender.SendTmpLog(5, 1, 0, null);
            UIManager.instance.showAlertTip(strGot);
        }
        else
        {

			LogSender.SaveIntentPayInfo(PayReason.SINGLE_PAY, 1, -1, -1, PayPos.HolidayActivity);
            PaymentManager.instance.StartBuyItem(100, 1, PackMsg.packageDiamondForLock, delegate(bool isOk, int param2, int param3)
            {
                if (isOk)
                {
                    OnClickBuyPackage();
                }

            });
        }
    }
}

/// <summary>
/// Serializable, so the texts, counts and prices are filled on the component; the DiamondForLock
/// values go to the payment call when currency is short.
/// </summary>
[System.Serializable]
public class NewYearPurchaseMessage
{
    public string firecrackName;
    public string firecrackDesc;
    public int singleNumber;
    public int singlePrice;
    public int singleDiamondForLock;
    public List<NewYearReward> packageRewards;
    public int packagePrice;
    public int packageDiamondForLock;
}

[System.Serializable]
public class NewYearReward
{
    public int id;
    public int number;
    public bool showEffect = false;
    /// <summary>
    /// Builds the Item through ItemManager.CloneItem from id and number; the package buy reads its
    /// itemId, Count and name.
    /// </summary>
    public Item getItem()
    {
        return ItemManager.instance.CloneItem(id, number);
    }
}
