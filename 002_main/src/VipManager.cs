using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the VIP screens show of one VIP level (a row of the config vipConfig): its name, its price
/// in money, the buffs it gives (score, coins, prop time: "5%" or a plain number) and the free
/// resurrections a day.
/// </summary>
[Serializable]
public class VIPPanelShowMessage
{
	public int level;
	public string name = "";
	public int price;
	public string scoreAdd = "";
	public string coinAdd = "";
	public string propTimeAdd = "";
	public int freeRestart;
}

/// <summary>
/// The player's VIP level: the level of the item VIP, bought one level at a time through
/// PaymentManager (the level is raised only when the purchase succeeds), and the buffs and daily
/// free resurrections the level gives (the day's count saved through MD5Code).
/// </summary>
public class VipManager
{
	private static VipManager _instance;
	public static VipManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new VipManager();
			return _instance;
		}
	}

	private List<VIPPanelShowMessage> levels = new List<VIPPanelShowMessage>();
	private VIPInf mInf;

	private VipManager()
	{
		FileUtil.loadConfig("vipConfig", ref levels);
	}

	public void Initialize(VIPInf inf)
	{
		mInf = inf;
	}

	public int getVipLevel()
	{
		return ItemManager.instance.GetItem(ItemID.VIP).Level;
	}

	public int getVIPLevelNumber()
	{
		return levels.Count;
	}

	public bool hasNextLevel()
	{
		return getVipLevel() < levels.Count;
	}

	/// <summary>The row of the level, held within the levels there are (0 shows the first).</summary>
	public VIPPanelShowMessage getVIPShowMessage(int level)
	{
		level = Mathf.Clamp(level, 1, levels.Count);
		return levels[level - 1];
	}

	public string getVIPNameByLevel(int level)
	{
		return getVIPShowMessage(level).name;
	}

	/// <summary>
	/// Buys the next VIP level; the level is raised when the payment succeeds, then the callback is
	/// told the result.
	/// </summary>
	public void BuyVIP(PayReason reason, int requestCode, PayPos pos, CallBack_Void_BII callback, string extra = "")
	{
		int nextLevel = getVipLevel() + 1;
		PaymentManager.instance.StartUpgrade(requestCode, nextLevel, (int)ItemID.VIP, (bool ret, int chargeId, int level) =>
		{
			if (ret)
				VipLevelUpToLevel(nextLevel);
			if (callback != null)
				callback(ret, chargeId, level);
		});
	}

	/// <summary>Raises the VIP level to level (never lowers it).</summary>
	public void VipLevelUpToLevel(int level)
	{
		Item item = ItemManager.instance.GetItem(ItemID.VIP);
		if (item.Count <= 0)
			ItemManager.instance.AddItem(ItemID.VIP, 1);
		if (item.Level < level)
			ItemManager.instance.UpgradeItemTo(ItemID.VIP, level);
	}

	public string getBuffScoreAdd()
	{
		return getVipLevel() > 0 ? getVIPShowMessage(getVipLevel()).scoreAdd : "";
	}

	public string getBuffCoinAdd()
	{
		return getVipLevel() > 0 ? getVIPShowMessage(getVipLevel()).coinAdd : "";
	}

	public string getBuffPropTimeAdd()
	{
		return getVipLevel() > 0 ? getVIPShowMessage(getVipLevel()).propTimeAdd : "";
	}

	/// <summary>On a new day, the free resurrections used are counted from 0 again.</summary>
	public void modifyVIPFreeRestart()
	{
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		if (MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("VipFreeRestartDay"), "")) != today)
		{
			PlayerPrefs.SetString(MD5Code.Encode("VipFreeRestartDay"), MD5Code.Encode(today));
			SaveUsedFreeRestart(0);
		}
	}

	public int getLeftFreeResurrectNum()
	{
		if (getVipLevel() <= 0)
			return 0;
		return getVIPShowMessage(getVipLevel()).freeRestart - UsedFreeRestart();
	}

	public void useFreeResurrectChance()
	{
		SaveUsedFreeRestart(UsedFreeRestart() + 1);
	}

	private int UsedFreeRestart()
	{
		return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("VipFreeRestartUsed"), MD5Code.Encode("0"))));
	}

	private void SaveUsedFreeRestart(int used)
	{
		PlayerPrefs.SetString(MD5Code.Encode("VipFreeRestartUsed"), MD5Code.Encode(used.ToString()));
	}
}
