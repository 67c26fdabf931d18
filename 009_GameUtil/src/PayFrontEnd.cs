using SimpleJson;
using System;
using CallBack;

using UnityEngine;
using ItemManger;

public delegate void OnPayHandleResult (int resultCode, int charId, int price);
public delegate void OnLoadResult ();
public delegate void OnPayEvent (bool isReq);
public interface OnPaymentCallBack
{
	/// <summary>
	/// 显示充值确认框
	/// </summary>
	/// <param name="requestCode">Request code.</param>
	/// <param name="chargeId">Charge identifier.</param>
	/// <param name="listener">Listener.</param>
	/// <param name="msg">Message.</param>
	void ShowConfirm (int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null);
}

/// <summary>
/// Payment callback.
/// </summary>
public interface OnConfirmPaymentListener
{

	/// <summary>
	/// 确认充值
	/// </summary>
	void OnConfirm ();

	/// <summary>
	/// 取消充值
	/// </summary>
	void OnCancel ();
}
public interface PayMonthInf
{

	//首次充值是月卡
	bool IsMonthCharge (int chargeId);

	//购买月卡
	bool CanShowMonthGift (float money);

	void ShowMonthGiftUI (int reqCode, chargeConfig config, Action<bool> onForceBuy);

	void CallBuyOriChargeConfirm(chargeConfig oriCInfo, Action<bool> callback);
}

public enum PayConfirmType{
	No = -1,
	All = 1,
	Virtual = 2
}

/// <summary>
/// Payment call back.
/// </summary>
public interface OnCostCurrencyListener
{	
	void OnCost (int reqCode, ItemID itemId, int requestCount, string message, CallBack_Void_B onResult);
}
