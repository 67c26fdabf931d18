/*
 * Sells grow-line stars through two offers: index 0 pays in-game gold, and index 1 pays money or,
 * on iOS, the configured price. Show opens the panel, then RefreshPage fills price labels from
 * BuyItemList's pay configs and RefreshTrainLevelTip shows a projected train level. Clicking a
 * board sets index, and OnClickBuyStar picks the gold, iOS, cheap-tag or one-upgrade payment path.
 * Each success adds star items, shows an experience tip and refreshes both views.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using LitJson;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a pay config id with the number of star items granted when that offer is bought.
/// </summary>
[System.Serializable]
public class RmbStarPayItem
{
	public int payConfigId;
	public int GiveRmbStarNum;
}


public class UIGrowLineBuyRmbStarPanel : MonoBehaviour
{
	public static UIGrowLineBuyRmbStarPanel instance;
	public static string Name = "UIGrowLineBuyRmbStarPanel";

	public List<RmbStarPayItem> BuyItemList;

	int index;	// 0/1

	int state;

	public GameObject LeftBoard;
	public GameObject RightBoard;

	public GameObject RightCheapRmbObj;
	public GameObject RightHighRmbObj;

	public UILabel LeftCoinCostLabel;
	public UILabel RightRmbCostLabel;

	public UILabel buttonLabel;

	public UILabel LabelUpGradeTip;
	void Awake()
	{
		instance = this;

		this.index = 1;

		LeftBoard.SetActive(false);
		RightBoard.SetActive(true);
	}

	/// <summary>
	/// When this panel is destroyed, the main grow-line panel, if present, rechecks its grow values
	/// so the bought stars show up there.
	/// </summary>
	void OnDestroy()
	{
		if (null != GrowLineMainPanel.instance)
			GrowLineMainPanel.instance.ShowCheckGrowValueStatus ();
	}

   public static void Show()
   {
		UIManager.instance.ShowPanel(Name, 3500);
        // instance is read right after ShowPanel, so this needs the panel's Awake to have run by
        // then.
        instance.RefreshPage();
        instance. RefreshTrainLevelTip();
    }

	void RefreshPage()
	{
        buttonLabel.text = DataController.instance.NeedChangeSummonToUnLock()? "购 买" : "获 得";

        // Despite its name, true activates the cheap object; that needs no earlier cheap purchase,
        // no CT card, and the server flag ShowCheapRmbStar on.
        bool RightHighRmb = PlayerUtils.GetInt("HasBuyCheapRmbStar", 0) == 0 && 
            !PaymentManager.instance.paymentSdk.isCTCard() && 
            ServerData.GetBoolParam("ShowCheapRmbStar", false);
        RightCheapRmbObj.SetActive(RightHighRmb);
        RightHighRmbObj.SetActive(!RightHighRmb);
        
        // BuyItemList needs at least two entries: [0] is the gold offer and [1] is the money
        // offer.
        PayConfigItem leftpay = PayConfigManager.getPayConfig(BuyItemList[0].payConfigId);
		PayConfigItem rightpay = PayConfigManager.getPayConfig(BuyItemList[1].payConfigId);

		LeftCoinCostLabel.text = leftpay.priceInCoin.ToString();

		// On iOS the first positive price wins, in the order coin, diamond, money; for example,
		// coin 0 and diamond 60 gives "60钻石".
		if (DataController.IsIos) {
			if (rightpay.priceInCoin > 0)
			{
				RightRmbCostLabel.text = rightpay.priceInCoin.ToString() + "金币";
			}
			else if (rightpay.priceInDiamond > 0)
			{
				RightRmbCostLabel.text = rightpay.priceInDiamond.ToString() + "钻石";
			}
			else if (rightpay.priceInMoney > 0)
			{
				RightRmbCostLabel.text = rightpay.priceInMoney.ToString() + "元";
			}
			else
			{
				Debug.LogError("there is wrong !");
			}
		} else {
			RightRmbCostLabel.text = rightpay.priceInMoney.ToString() + "元";
		}
	}

	void RefreshTrainLevelTip()
	{
		int GameStars = ModelLevel_ReadDatas.self.Data_interface.GetGameStars();
		int HasBought = GrowLineDataManager.instance.GetRmbStarNum();
		int oldTrainLevel = GrowLineDataManager.instance.GetTrainLevel();

		// The tip shows the level reached with 40 added to the bought star count, and the panel
		// closes if the stored level is already at or past TRAIN_ITEM_SIZE.
		int nowTrainLevel = GrowLineDataManager.instance.GetTrainLevelByStarNum(GameStars, HasBought + 40);
		LabelUpGradeTip.text = nowTrainLevel.ToString();

		if (oldTrainLevel >= GrowLineDataManager.instance.TRAIN_ITEM_SIZE)
		{
			OnClickClose ();
		}
	}

	void OnClose()
	{
		OnClickClose();
	}

	public void OnClickClose()
	{
		UIManager.instance.HidePanel(Name, true);
	}

	public void OnClickLeftItem()
	{
		LeftBoard.SetActive (true);
		RightBoard.SetActive (false);
		index = 0;
	}

	public void OnClickRightItem()
	{
		LeftBoard.SetActive (false);
		RightBoard.SetActive (true);
		index = 1;
	}

	public void OnClickBuyStar()
	{
        DoBuyExpStar();
	}

    void DoBuyExpStar()
    {
        if (index == 0)
        {
			LogSender.SaveIntentPayInfo (PayReason.BUY_ITEM,(int)ItemID.GOLD, -1, -1, PayPos.BUY_INCREASE_EXP_STAR, "");

			PayConfigItem payItem = PayConfigManager.getPayConfig(BuyItemList[0].payConfigId);
			int nDiamonhdNum = ItemManager.instance.GetItem(ItemID.GOLD).Count;
			if (nDiamonhdNum >= payItem.priceInCoin)
			{
				ItemManager.instance.UseItem(ItemID.GOLD, payItem.priceInCoin);
				ItemManager.instance.AddItem(GrowLineDataManager.instance.RmbStarItemId, BuyItemList[0].GiveRmbStarNum);
				// The experience shown is GiveRmbStarNum times nBoughtExpPerStar; for example, 10
				// stars at 100 each gives 1000.
				UIManager.instance.showAlertTip("恭喜获得" + BuyItemList[0].GiveRmbStarNum * GrowLineDataManager.instance.nBoughtExpPerStar + "经验！");

				PlayerUtils.Save("HasBuyCoinStar", 1);

				RefreshPage();

				if (GrowLineDataManager.instance.GetTrainLevel() >= GrowLineDataManager.instance.TRAIN_ITEM_SIZE)
				{
					OnClickClose ();
				}
				else
				{
					RefreshTrainLevelTip();
				}

			}
			else
			{
				// When the balance is short, gold is bought first. On success, OnBuyCoinResult
				// calls OnClickBuyStar again with index unchanged, so the star purchase is
				// retried.
				PaymentManager.instance.StartBuyItem(-1, (int)ItemID.GOLD, payItem.priceInLess, OnBuyCoinResult);
			}
            return;
        }

		LogSender.SaveIntentPayInfo (PayReason.BUY_ITEM, GrowLineDataManager.instance.RmbStarItemId, -1, -1, PayPos.BUY_INCREASE_EXP_STAR, "");

        if (DataController.IsIos )
		{
			// The callback acts only on a true result and passes -1 for both extra parameters.
			PayTools.BuyItem (0,  BuyItemList[1].payConfigId, 0, PayPos.BUY_INCREASE_EXP_STAR, (result) =>
				{
					if (result) {
						OnPayRmbStarResult (result, -1,-1);
					}
				});

            return;
        }
		// The path follows the cheap object that RefreshPage activated, so the price shown matches
		// the payment started.
		if (RightCheapRmbObj.activeSelf )
			PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1,OnPayCheapResult);
		else
			PaymentManager.instance.StartOneUpgrade(-1, GrowLineDataManager.instance.RmbStarItemId, OnPayRmbStarResult);
    }

	void OnPayRmbStarResult(bool result,int param2,int param3)
	{
		if (result)
		{
			ItemManager.instance.AddItem(GrowLineDataManager.instance.RmbStarItemId, BuyItemList[1].GiveRmbStarNum);
            Debug.LogError("BuyItemList[1].GiveRmbStarNum   : " + BuyItemList[1].GiveRmbStarNum);
            Debug.LogError("GrowLineDataManager.instance.RmbStarItemId  : " + GrowLineDataManager.instance.RmbStarItemId);
            UIManager.instance.showAlertTip("恭喜获得" + BuyItemList[1].GiveRmbStarNum * GrowLineDataManager.instance.nBoughtExpPerStar + "经验！");
			RefreshPage();
			RefreshTrainLevelTip ();
		}
	}

	void OnPayCheapResult(bool result,int param2,int param3)
	{
		if (result)
		{
			// The cheap offer grants a fixed 5 stars rather than a BuyItemList count. Saving
			// HasBuyCheapRmbStar hides the offer on the next refresh.
			ItemManager.instance.AddItem(GrowLineDataManager.instance.RmbStarItemId, 5);

			PlayerUtils.Save("HasBuyCheapRmbStar", 1);
			UIManager.instance.showAlertTip("恭喜获得" + 5 * GrowLineDataManager.instance.nBoughtExpPerStar + "经验！");

			RefreshPage();

			RefreshTrainLevelTip();
		}
	}

	void OnBuyCoinResult(bool ret, int param2, int param3)
	{
		if (ret)
		{
			OnClickBuyStar();
		}
	}
}
