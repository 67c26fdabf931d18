/*
 * Turns a price id into a payment type and amount, and runs buy, upgrade and max-level flows
 * against that price. Real-money prices go through PaymentManager. Currency prices are spent with
 * ItemManager.UseItem; when that returns false, PaymentManager buys currency and its callback
 * restarts the same flow. The item id, amount, price id, position and callbacks of the flow in
 * progress live in static fields, which the result and retry handlers read back. A new flow
 * started before an earlier one's callback arrives therefore replaces the values that callback
 * will use.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 支付类
/// </summary>
public class PayTools
{
    /// <summary>
    /// 获取支付类型和价格
    /// </summary>
    /// <param name="priceId">支付ID</param>
    /// <returns></returns>
    public static PayPrice GetPrice(int priceId)
    {
        PayPrice pay = new PayPrice();
        PayConfigItem price = PayConfigManager.getPayConfig(priceId);

        // Price kinds are checked in a fixed order, fragment, coin, diamond, money, and the first
        // positive one wins; if none is positive the PayPrice keeps its default field values.
        if (price.priceInFragment > 0)
        {
            pay.payType = PayType.Fragment;
            pay.itemId = price.buyInFragmentId;
            pay.payNum = price.priceInFragment;
        }
        else if (price.priceInCoin > 0)
        {
            pay.payType = PayType.Currency;
            // Coin prices are spent as item 2 and diamond prices as item 1; these ids are what
            // UseItem spends and what PaymentManager is asked to buy when short.
            pay.itemId = 2;
            pay.payNum = price.priceInCoin;
            pay.lessBuyNum = price.priceInLess;
            // Rounds the shortfall purchase up to a fixed tier: 45000 becomes 60000, anything up
            // to 10000 becomes 10000, and anything above 150000 becomes 500000.
            if (pay.lessBuyNum <= 10000)
                pay.lessBuyNum = 10000;
            else if (pay.lessBuyNum <= 60000)
                pay.lessBuyNum = 60000;
            else if (pay.lessBuyNum <= 150000)
                pay.lessBuyNum = 150000;
            else
                pay.lessBuyNum = 500000;
        }
        else if (price.priceInDiamond > 0)
        {
            pay.payType = PayType.Currency;
            pay.itemId = 1;
            pay.payNum = price.priceInDiamond;
            // Diamond shortfall amounts are used as configured, without tiers.
            pay.lessBuyNum = price.priceInLess;
        }
        else if (price.priceInMoney > 0)
        {
            pay.payType = PayType.Money;
            // The money price is truncated to int.
            pay.payNum = (int)price.priceInMoney;
        }

        return pay;
    }

    /// <summary>
    /// Written by each entry method and read back by the result and retry callbacks.
    /// </summary>
    private static int buyItemid, buyNum, priceId;
    private static PayPos curPosPos;
    private static CallBack_Void_B buyItemCallBack, upgradeCallBack, maxLevelCallBack;
    private CallBack_Void_B costCallBack;

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="_buyItemid"></param>
    /// <param name="_priceId"></param>
    /// <param name="_num"></param>
    /// <param name="_callBack"></param>
    public static void BuyItem(int _buyItemid, int _priceId, int _num, PayPos pos, CallBack_Void_B _callBack = null)
    {
        // Logged before the price is resolved, so the intent is recorded even when payment never
        // completes.
        LogSender.SaveIntentPayInfo(PayReason.PR_BuyItem, _buyItemid, _num, -1, pos);

        buyItemCallBack = _callBack;
        buyItemid = _buyItemid;
        buyNum = _num;
        priceId = _priceId;
        curPosPos = pos;
        PayPrice pay = GetPrice(_priceId);
        if(pay.payType == PayType.Money)
        {
                // Money purchases complete through MoneyBuyItemReslt, which only fires the
                // callback and adds no item itself.
                PaymentManager.instance.StartBuyItem(-1, _buyItemid, _num, MoneyBuyItemReslt);
        }
        else if(pay.payType == PayType.Fragment)
        {
        }
        else
        {
            // On success the item is granted at once; otherwise the shortfall tier of currency is
            // bought and LackOfCurrency restarts BuyItem from the stored fields.
            if (ItemManager.instance.UseItem(pay.itemId, pay.payNum))
            {
                BuyItemReslt(true, -1, _num);
            }
            else
            {
                PaymentManager.instance.StartBuyItem(-1, pay.itemId, pay.lessBuyNum, LackOfCurrency);
            }
        }
    }

    /// <summary>
    /// 解锁道具
    /// </summary>
    /// <param name="_upgradeItemID"></param>
    /// <param name="_priceID"></param>
    /// <param name="_targetLevel"></param>
    /// <param name="_callBack"></param>
    public static void UpgradeItem(int _upgradeItemID, int _priceID, int _targetLevel, PayPos pos, CallBack_Void_B _callBack = null)
    {

       

        buyItemid = _upgradeItemID;
        priceId = _priceID;
        buyNum = _targetLevel;
        curPosPos = pos;
        upgradeCallBack = _callBack;

        LogSender.SaveIntentPayInfo(PayReason.PR_UpGrade, _upgradeItemID, _targetLevel, -1, pos);
        PayPrice pay = GetPrice(_priceID);
      
        // Item 100 going to level 2 is upgraded without any payment.
        if (buyItemid == 100 && _targetLevel == 2)
        {
            UpgradeItenResult(true, -1, -1);
            return;
        }

        if (pay.payType == PayType.Money)
        {
            PaymentManager.instance.StartUpgrade(-1, _targetLevel, _upgradeItemID, UpgradeItenResult);
        }
        else if (pay.payType == PayType.Fragment)
        {


        }
        else
        {
            if (ItemManager.instance.UseItem(pay.itemId, pay.payNum))
            {
                // An item not yet owned gets one copy before its level is raised, so the upgrade
                // has a stack to apply to.
                if (ItemManager.instance.GetItem(buyItemid).Count == 0)
                {
                    ItemManager.instance.AddItem(buyItemid, 1);
                }
                UpgradeItenResult(true, -1, -1);
            }
            else
            {
                // Here the currency bought when short is exactly payNum, not the tiered lessBuyNum
                // used by BuyItem.
                PaymentManager.instance.StartBuyItem(-1, pay.itemId, pay.payNum, UpgradeLackOfCurrency);
            }
        }
    }
    /// <summary>
    /// Takes an already resolved price, so priceId keeps whatever an earlier call stored.
    /// </summary>
    public static void UpgradeItem(int _upgradeItemID, PayPrice _pay, int _targetLevel, PayPos pos, CallBack_Void_B _callBack = null, PayReason _reason = PayReason.PR_UpGrade)
    {
        buyItemid = _upgradeItemID;

        buyNum = _targetLevel;
        curPosPos = pos;
        upgradeCallBack = _callBack;

        LogSender.SaveIntentPayInfo(_reason, _upgradeItemID, _targetLevel, -1, pos);
        if (_pay.payType == PayType.Money)
        {
            PaymentManager.instance.StartUpgrade(-1, _targetLevel, _upgradeItemID, UpgradeItenResult);
        }
        else if (_pay.payType == PayType.Fragment)
        {


        }
        else
        {
            if (ItemManager.instance.UseItem(_pay.itemId, _pay.payNum))//可以升级
            {
                if (ItemManager.instance.GetItem(buyItemid).Count == 0)
                {  //满足了解锁条件
                    ItemManager.instance.AddItem(buyItemid, 1);
                }
                UpgradeItenResult(true, -1, -1);
            }
            else
            {
                PaymentManager.instance.StartBuyItem(-1, _pay.itemId, _pay.payNum, (result, cid, num) =>
                {
                    if (result)
                    {
                        // The retry reuses the captured price and the stored item, level, position
                        // and callback, and logs PR_UpGrade whatever reason the first call passed.
                        UpgradeItem(buyItemid, _pay, buyNum, curPosPos, upgradeCallBack, PayReason.PR_UpGrade);
                    }
                });

            }
        }
    }
    #region 钻石金币购买回调
    public static void MoneyBuyItemReslt(bool result, int cid, int num)
    {
        Debug.Log("result is " + result + "  cid is " + cid + "  num is " + num);
        if (result)
            if (buyItemCallBack != null)
                buyItemCallBack(true);
    }
    #endregion
	#region 道具购买回调
    public static void BuyItemReslt(bool result, int cid, int num)
    {
        Debug.Log("result is " + result + "  cid is " + cid + "  num is " + num);
        if (result)
        {
            // Grants the stored buyItemid and buyNum; the cid and num arguments are only logged.
            ItemManager.instance.AddItem(buyItemid, buyNum);
            if (buyItemCallBack != null)
                buyItemCallBack(true);
        }
    }
    #endregion

    #region 货币不足
    public static void LackOfCurrency(bool result, int cid, int num)
    {
        if (result)
        {
            // A false result ends the flow without calling buyItemCallBack.
            BuyItem(buyItemid, priceId, buyNum, curPosPos, buyItemCallBack);
        }
    }
    public static void UpgradeLackOfCurrency(bool result, int cid, int num)
    {
        if (result)
        {
            UpgradeItem(buyItemid, priceId, buyNum, curPosPos, upgradeCallBack);
        }
    }
    #endregion
	#region 升级结果
    public static void UpgradeItenResult(bool result, int cid, int level)
    {
        Debug.Log("result is " + result + "  cid is " + cid + "  num is " + level);
        if (result)
        {
            // Raises the stored item to the stored level; the level argument is only logged.
            // Example: UpgradeItem(id, price, 3, ...) arrives here with buyNum 3.
            ItemManager.instance.UpgradeItemTo(buyItemid, buyNum);

            if (upgradeCallBack != null)
                upgradeCallBack(true);
        }
    }
    #endregion
	#region 直接升级到满级
    public static void UpgradeMaxLevel(int itemid, int maxLevel, int _priceId, CallBack_Void_B _callBack = null)
    {
        buyItemid = itemid;
        buyNum = maxLevel;
        maxLevelCallBack = _callBack;


        PayPrice pay = GetPrice(_priceId);
        // No intent is logged and priceId and curPosPos are not written; any non-money price,
        // fragment included, is spent through UseItem.
        if (pay.payType == PayType.Money)
        {
            PaymentManager.instance.StartOneUpgrade(-1, itemid, OnUpgradeMaxResult);
        }
        else
        {
            if (ItemManager.instance.UseItem(pay.itemId, pay.payNum))
            {
                OnUpgradeMaxResult(true, -1, -1);
            }
            else
            {
                // Buys the tiered shortfall, then restarts with the captured item, level and price
                // id.
                PaymentManager.instance.StartBuyItem(-1, pay.itemId, pay.lessBuyNum, (bRet, cid, num) =>
                {
                    if (bRet)
                    {
                        UpgradeMaxLevel(itemid, maxLevel, _priceId, maxLevelCallBack);
                    }
                });
            }
        }
    }
    #endregion

   
    #region 血包升级到最大级
    public static void UpgradeMaxItem(int _upgradeItemID, int _priceID, int _targetLevel, PayPos pos, CallBack_Void_B _callBack = null)
    {
        buyItemid = _upgradeItemID;
        priceId = _priceID;
        buyNum = _targetLevel;
        curPosPos = pos;
        upgradeCallBack = _callBack;
        // For ids 1100 through 1106 the logged level is one above the target; other ids log the
        // target as given.
        if (_upgradeItemID >= 1100 && _upgradeItemID < 1107)
        {
            LogSender.SaveIntentPayInfo(PayReason.PR_UpGrade, _upgradeItemID, _targetLevel + 1, -1, pos);
      
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.PR_UpGrade, _upgradeItemID, _targetLevel , -1, pos);
        }
        PayPrice pay = GetPrice(_priceID);
        if (pay.payType == PayType.Money)
        {
            // Completes through UpgradeItenResult, so upgradeCallBack fires rather than
            // maxLevelCallBack.
            PaymentManager.instance.StartOneUpgrade(-1, _upgradeItemID, UpgradeItenResult);
        }
        else if (pay.payType == PayType.Fragment)
        {


        }
        else
        {
            if (ItemManager.instance.UseItem(pay.itemId, pay.payNum))//可以升级
            {
                if (ItemManager.instance.GetItem(buyItemid).Count == 0)
                {  //满足了解锁条件
                    ItemManager.instance.AddItem(buyItemid, 1);
                }
                UpgradeItenResult(true, -1, -1);

            }
            else
            {
                PaymentManager.instance.StartBuyItem(-1, pay.itemId, pay.payNum, (result, cid, num) =>
                {
                    if (result)
                    {
                        // Retries with the captured arguments rather than the static fields.
                        UpgradeMaxItem(_upgradeItemID, _priceID, _targetLevel, pos, _callBack);
                    }
                });

            }
        }
    }
    void UpgradeMaxItemLackOfCurrency(bool result, int cid, int num)
    {
    }
    #endregion
    #region 满级升级结果
    public static void OnUpgradeMaxResult(bool result, int cid, int level)
    {
        if (result)
        {
            // Uses the buyItemid and buyNum set by UpgradeMaxLevel.
            ItemManager.instance.UpgradeItemTo(buyItemid, buyNum);
            if (maxLevelCallBack != null)
                maxLevelCallBack(result);
        }
    }
	#endregion

    #region 背包不够，道具坐下
    public static void AddItems(List<Item> items)
    {
        string warnMsg = "";
        foreach (Item item in items)
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
            // Each item adds one line such as "name+3"; an empty list shows an empty tip.
            warnMsg += item.name + "+" + item.Count + "\n";
        }

        UIManager.instance.showAlertTip(warnMsg);
    }
	#endregion
    public void CostPrice(int _priceID, CallBack_Void_B _callBack)
    {
    }


    private void CostPriceResult(bool result)
    {
    }


  

}
/// <summary>
/// 支付
/// </summary>
public class PayPrice
{
    public PayType payType;
    public int itemId;
    public int payNum;
    public int lessBuyNum;
    public string payTag;
    /// <summary>
    /// Turns an item stack into a currency price: the stack's id is spent, and its count serves as
    /// both price and shortfall amount.
    /// </summary>
    public PayPrice(Item item)
    {
        payType = PayType.Currency;
        itemId = item.itemId;
        payNum = item.Count;
        lessBuyNum = item.Count;
    }
    public PayPrice() { }
}
