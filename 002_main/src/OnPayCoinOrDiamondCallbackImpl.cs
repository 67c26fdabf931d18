/*
 * Handles a currency-cost callback by ignoring empty messages and reporting success straight to
 * onResult for request code 400. Otherwise it opens a two-button notice with the message and hands
 * onResult to it.
 */
using UnityEngine;

public class OnPayCoinOrDiamondCallbackImpl : OnCostCurrencyListener
{
    public void OnCost(int reqCode, ItemID itemId, int requestCount, string message, CallBack_Void_B onResult)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        if (reqCode == 400)
        {
            // With code 400 but a null onResult, execution falls through and the notice is still
            // shown.
            if (onResult != null)
            {
                onResult(true);
                return;
            }
        }

        // Only on iOS is the notice given the item id; elsewhere it is reset to false and -1.
        if (DataController.IsIos )
        {
            NoticeUIForPay.Is_BuyCoinAndDiamond = true;
            NoticeUIForPay.m_BuyItemId = (int)itemId;
        }
        else
        {
            NoticeUIForPay.Is_BuyCoinAndDiamond = false;
            NoticeUIForPay.m_BuyItemId = -1;
        }
        NoticeUIParam noticeParam = new NoticeUIParam(NoticePanelType.DoubleButton_Close, message);
        NoticeUIForPay.Show(onResult, noticeParam, "", "", 5000);
    }
}
