using UnityEngine;
using CallBack;


using System;
using SimpleJson;

using ItemManger;


#if UNITY_ANDROID
using UnitySDK;
#endif

internal class LastPaymentRecord
{
	public int requestCode;
	public int chargeId;
	public bool flag;
	public int itemId;
	public string tag;
	public ChargeType type = ChargeType.NONE;
}

/// <summary>
/// 付款监听接口
/// </summary>
public interface OnStartPayListener
{
	/// <summary>
	/// 付款前的监听接口
	/// </summary>
	/// <returns><c>true</c>, if pay was onstarted, <c>false</c> otherwise.</returns>
	/// <param name="chargeId">Charge identifier.</param>

	bool OnStart (int chargeId, Action<bool, bool>  callback);

	/// <summary>
	/// 显示首冲礼包
	/// </summary>
	/// <returns><c>true</c>, if gift was onshowed, <c>false</c> otherwise.</returns>
	/// <param name="title">Title.</param>
	/// <param name="message">Message.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="chargeId">Charge identifier.</param>
	bool OnShowGift (int chargeId, string title, string message, Action<bool> callback);

}
public class PaymentResultCode
{
	/// <summary>
	/// 支付成功
	/// </summary>
	public const  int PAYMENT_SUCCESS = 1;
	/// <summary>
	/// 支付失败
	/// </summary>
	public const  int PAYMENT_FAILED = 2;
	/// <summary>
	/// 支付没有任何结果
	/// </summary>
	public const  int PAYMENT_NORESULT = -1;
	/// <summary>
	/// 支付被取消
	/// </summary>
	public const  int PAYMENT_CANCEL = -9;
}

public interface IOSInf
{
	void OnIOSPayFail(string message);

	void OnIOSPaySuccess(int chargeId,int param1,string productIdentifier);
}

/// <summary>
/// 用户付款后成功或失败的回调（可能未调用，最好用onresult
/// </summary>
/// <param name="requestCode">Request code.</param>
/// <param name="resultCode">Result code.</param>
/// <param name="chargeId">Charge identifier.</param>
/// <param name="alreadyAddToUserData">If set to <c>true</c> already add to user data.</param>
public delegate void OnPayResult (int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData);


public enum ChargeType{
	NONE = 0,
	ITEM = 1,
	UPGRADE = 2,
	ONEKEY_UPGRADE = 3,
	MULTIPLE = 4,
	ALL = 5,
}
