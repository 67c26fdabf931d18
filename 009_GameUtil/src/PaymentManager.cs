using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes the game's purchase requests. A request names what is wanted (an amount of an item, a
/// level of an item, a one-key upgrade, a gift by its tag); the charge config (chargeItem: what
/// each charge is for; chargeConfig: its price) says which charge pays for it. A charge priced in
/// money is confirmed through the registered OnPaymentCallBack and paid through paymentSdk; one
/// priced in coins or diamonds is confirmed through the registered OnCostCurrencyListener and paid
/// from the player's own items. On success the charge's type says what is granted: ITEM adds the
/// pack, ONEKEY_UPGRADE raises the item to the level named, MULTIPLE adds every item named; UPGRADE
/// and NONE grant nothing here, their callers apply the level or the gift on success. The per-call
/// callback is told (ok, chargeId, amount or level) and onPayResult is raised.
/// </summary>
public class PaymentManager
{
	private static PaymentManager _instance;
	public static PaymentManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new PaymentManager();
			return _instance;
		}
	}

	/// <summary>The carrier billing SDK that takes the money payments.</summary>
	public PaymentSdk paymentSdk = new PaymentSdk();

	/// <summary>Raised after each request with its result code (PaymentResultCode).</summary>
	public event OnPayResult onPayResult;

	private ChargeData chargeData = new ChargeData();
	private OnPaymentCallBack paymentCallBack;
	private OnCostCurrencyListener costCurrencyListener;

	private PaymentManager()
	{
		List<ChargeItemTmp> items = new List<ChargeItemTmp>();
		FileUtil.loadConfig("chargeItem", ref items);
		chargeData.chargeItems = new List<ChargeItem>();
		foreach (ChargeItemTmp tmp in items)
			chargeData.chargeItems.Add(tmp.Parse());
		chargeData.configs = new List<chargeConfig>();
		FileUtil.loadConfig("chargeConfig", ref chargeData.configs);
	}

	public void RegisterCallBack(OnPaymentCallBack callBack)
	{
		paymentCallBack = callBack;
	}

	public void RegisterCostCurrencyCallback(OnCostCurrencyListener listener)
	{
		costCurrencyListener = listener;
	}

	/// <summary>Buys count of the item: the smallest pack that holds count (else the largest).</summary>
	public void StartBuyItem(int requestCode, int itemId, int count, CallBack_Void_BII callback = null)
	{
		Pay(requestCode, FindByItem(ChargeType.ITEM, itemId), ChargeType.ITEM, count, callback);
	}

	public void StartBuyItem(int requestCode, ItemID itemId, int count, CallBack_Void_BII callback = null)
	{
		StartBuyItem(requestCode, (int)itemId, count, callback);
	}

	/// <summary>Pays for the item's level (1 unlocks it); the caller raises the level on success.</summary>
	public void StartUpgrade(int requestCode, int level, int itemId, CallBack_Void_BII callback = null)
	{
		Pay(requestCode, FindByItem(ChargeType.UPGRADE, itemId), ChargeType.UPGRADE, level, callback);
	}

	/// <summary>Pays for the one-key upgrade of the item.</summary>
	public void StartOneUpgrade(int requestCode, int itemId, CallBack_Void_BII callback = null)
	{
		Pay(requestCode, FindByItem(ChargeType.ONEKEY_UPGRADE, itemId), ChargeType.ONEKEY_UPGRADE, 0, callback);
	}

	/// <summary>Buys the gift configured under the tag.</summary>
	public void StartPayByTag(int requestCode, string tag, int count, CallBack_Void_BII callback = null)
	{
		ChargeItem item = FindChargeItemByTag(tag);
		Pay(requestCode, item, item == null ? ChargeType.NONE : (ChargeType)item.type, count, callback);
	}

	/// <summary>Pays for the charge of that type for the item (count: the amount or the level).</summary>
	public void StartPay(int requestCode, ItemID itemId, int count, ChargeType type)
	{
		Pay(requestCode, FindByItem(type, (int)itemId), type, count, null);
	}

	/// <summary>Buys the large charge configured under the tag (one billing SDK takes every channel).</summary>
	public void StartLargePayment(string tag, CallBack_Void_BII callback, string channel)
	{
		StartPayByTag(-1, tag, 1, callback);
	}

	/// <summary>The number of money charges paid so far.</summary>
	public int getChargeCount()
	{
		return LoadInt("PayChargeCount");
	}

	/// <summary>How many times the charge was paid.</summary>
	public int GetPaySuccessTimes(int chargeId)
	{
		return LoadInt("PaySuccessTimes_" + chargeId);
	}

	/// <summary>Whether a charge is configured under the tag.</summary>
	public bool HasLargeCharge(string tag)
	{
		return FindChargeItemByTag(tag) != null;
	}

	public ChargeItem FindChargeItemByTag(string tag)
	{
		foreach (ChargeItem item in chargeData.chargeItems)
		{
			if (item.tag == tag)
				return item;
		}
		return null;
	}

	/// <summary>The price of the charge.</summary>
	public chargeConfig getChargeItem(int chargeId)
	{
		foreach (chargeConfig config in chargeData.configs)
		{
			if (config.id == chargeId)
				return config;
		}
		return null;
	}

	private ChargeItem FindByItem(ChargeType type, int itemId)
	{
		foreach (ChargeItem item in chargeData.chargeItems)
		{
			if (item.type == (int)type && item.itemId == itemId)
				return item;
		}
		return null;
	}

	// The entry of the charge that the request pays for: for ITEM the smallest pack holding count
	// (else the largest), for UPGRADE the entry of that level (none: no charge), otherwise the first.
	private ChargeItemContent PickContent(ChargeItem item, ChargeType type, int count)
	{
		ChargeItemContent picked = item.content[0];
		if (type == ChargeType.ITEM)
		{
			ChargeItemContent largest = null;
			picked = null;
			foreach (ChargeItemContent c in item.content)
			{
				if (c.nums >= count && (picked == null || c.nums < picked.nums))
					picked = c;
				if (largest == null || c.nums > largest.nums)
					largest = c;
			}
			if (picked == null)
				picked = largest;
		}
		else if (type == ChargeType.UPGRADE)
		{
			picked = null;
			foreach (ChargeItemContent c in item.content)
			{
				if (c.nums == count)
					picked = c;
			}
		}
		return picked;
	}

	private void Pay(int requestCode, ChargeItem item, ChargeType type, int count, CallBack_Void_BII callback)
	{
		chargeConfig config = null;
		ChargeItemContent content = null;
		if (item != null && item.content.Count > 0)
		{
			content = PickContent(item, type, count);
			if (content != null)
				config = getChargeItem(content.chargeId);
		}
		if (config == null)
		{
			Debug.LogWarning("no charge for request " + requestCode + ": " + type + " " + (item == null ? "" : item.tag));
			Finish(requestCode, -1, count, PaymentResultCode.PAYMENT_FAILED, false, callback);
			return;
		}

		int chargeId = config.id;
		int amount = type == ChargeType.UPGRADE ? count : content.nums;
		if (config.money > 0)
		{
			ConfirmListener listener = new ConfirmListener();
			listener.onConfirm = () =>
			{
				paymentSdk.Buy(item.tag, chargeId, (bool paid) =>
				{
					if (paid)
					{
						bool granted = Grant(item, content);
						SaveInt("PayChargeCount", getChargeCount() + 1);
						SaveInt("PaySuccessTimes_" + chargeId, GetPaySuccessTimes(chargeId) + 1);
						Finish(requestCode, chargeId, amount, PaymentResultCode.PAYMENT_SUCCESS, granted, callback);
					}
					else
					{
						Finish(requestCode, chargeId, amount, PaymentResultCode.PAYMENT_FAILED, false, callback);
					}
				});
			};
			listener.onCancel = () => Finish(requestCode, chargeId, amount, PaymentResultCode.PAYMENT_CANCEL, false, callback);
			string msg = "是否花费" + config.money + "元购买" + config.name + "？";
			if (paymentCallBack != null)
				paymentCallBack.ShowConfirm(requestCode, chargeId, listener, msg);
			else
				listener.OnConfirm();
		}
		else
		{
			CallBack_Void_B onCost = (bool ok) =>
			{
				if (!ok)
				{
					Finish(requestCode, chargeId, amount, PaymentResultCode.PAYMENT_CANCEL, false, callback);
				}
				else if (ItemManager.instance.UseItem(config.costItemId, config.costCount))
				{
					bool granted = Grant(item, content);
					Finish(requestCode, chargeId, amount, PaymentResultCode.PAYMENT_SUCCESS, granted, callback);
				}
				else
				{
					Finish(requestCode, chargeId, amount, PaymentResultCode.PAYMENT_FAILED, false, callback);
				}
			};
			string msg = "是否花费" + config.costCount + ItemManager.instance.GetItem(config.costItemId).name + "购买" + config.name + "？";
			if (costCurrencyListener != null)
				costCurrencyListener.OnCost(requestCode, (ItemID)config.costItemId, config.costCount, msg, onCost);
			else
				onCost(true);
		}
	}

	// Grants what the paid charge names; answers whether anything was added to the player's items.
	private bool Grant(ChargeItem item, ChargeItemContent content)
	{
		switch ((ChargeType)item.type)
		{
			case ChargeType.ITEM:
				ItemManager.instance.AddItem(content.itemId, content.nums);
				return true;
			case ChargeType.ONEKEY_UPGRADE:
				if (content.nums <= 0)
					return false;
				ItemManager.instance.UpgradeItemTo(content.itemId, content.nums);
				return true;
			case ChargeType.MULTIPLE:
				foreach (ChargeItemContent c in item.content)
				{
					if (c.itemId > 0)
						ItemManager.instance.AddItem(c.itemId, c.nums);
				}
				return true;
		}
		return false;
	}

	private void Finish(int requestCode, int chargeId, int amount, int resultCode, bool granted, CallBack_Void_BII callback)
	{
		if (callback != null)
			callback(resultCode == PaymentResultCode.PAYMENT_SUCCESS, chargeId, amount);
		if (onPayResult != null)
			onPayResult(requestCode, resultCode, chargeId, granted);
	}

	private static int LoadInt(string key)
	{
		return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(key), MD5Code.Encode("0"))));
	}

	private static void SaveInt(string key, int value)
	{
		PlayerPrefs.SetString(MD5Code.Encode(key), MD5Code.Encode(value.ToString()));
	}

	private class ConfirmListener : OnConfirmPaymentListener
	{
		public Action onConfirm;
		public Action onCancel;

		public void OnConfirm()
		{
			onConfirm();
		}

		public void OnCancel()
		{
			onCancel();
		}
	}
}

/// <summary>The kind of goods named in a pay-intent log line.</summary>
public enum PAYMENT_TYPE
{
	WEAPON = 21,
	ENCHANT_ITEM = 22,
	WEAPON_ONE_KEY = 23,
	ROLE_ONE_KEY = 24,
}

/// <summary>How a purchase is paid, as named in a pay-intent log line.</summary>
public enum PaymentChannel
{
	DIAMOND_PAY = 25,
}

/// <summary>Why a role is upgraded, as named in a pay-intent log line.</summary>
public enum RoleUpgradeReason
{
	ONE_KEY = 26,
}

/// <summary>The result code of a charge, as onPayResult gives it.</summary>
public class PaymentResult
{
	public const int CHARGE_SUCCESS = PaymentResultCode.PAYMENT_SUCCESS;
}
