using System;
using System.Collections.Generic;

/// <summary>
/// The prices the game asks for (a row of the config payConfig): in fragments of buyInFragmentId,
/// in coins, in diamonds, or in money; priceInLess is the amount of currency to buy when the player
/// holds too little.
/// </summary>
[Serializable]
public class PayConfigItem
{
	public int id;
	public float priceInMoney;
	public int priceInCoin;
	public int priceInDiamond;
	public int buyInFragmentId;
	public int priceInFragment;
	public int priceInLess;
}

/// <summary>
/// Reads the config payConfig and answers the price of an id (null for an id it does not hold).
/// </summary>
public class PayConfigManager
{
	private static Dictionary<int, PayConfigItem> configs;

	public static void Initialize()
	{
		List<PayConfigItem> list = new List<PayConfigItem>();
		FileUtil.loadConfig("payConfig", ref list);
		configs = new Dictionary<int, PayConfigItem>();
		foreach (PayConfigItem item in list)
			configs[item.id] = item;
	}

	public static PayConfigItem getPayConfig(int id)
	{
		if (configs == null)
			Initialize();
		PayConfigItem item;
		configs.TryGetValue(id, out item);
		return item;
	}
}
