// Stand-ins for the SDK's promotion and gift-pack services (not the real SDK): PromotionManager
// (cross-promotion: shown only when the game switches it on, and the page it would open is
// logged), PackagePushManage (the gift-pack pages it would push are logged) and SDKUIController
// (the price of a gift pack by its tag, from the billing catalogue, which here is the game's charge
// config: the tag's first charge in Resources/Config/chargeItem.xml, its money in chargeConfig.xml;
// 0 for a tag it does not hold).
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class PromotionManager
{
	static PromotionManager _instance;

	public static PromotionManager instance
	{
		get
		{
			if (_instance == null) _instance = new PromotionManager();
			return _instance;
		}
	}

	public bool Is_ShowPromotion = false;

	public bool CheckIsPromotion()
	{
		return Is_ShowPromotion;
	}

	// pos: the game's PromotionPos; data: its PromotionDataVO.
	public void OpenUrl(object pos, object data)
	{
		Debug.Log("PromotionManager: would open " + data + " from " + pos);
	}
}

public static class PackagePushManage
{
	// pos: the game's TypePos.
	public static void Show(System.Enum pos)
	{
		Debug.Log("PackagePushManage: would push the gift pack for " + pos);
	}

	public static void ShowRandomPackage()
	{
		Debug.Log("PackagePushManage: would push a random gift pack");
	}
}

public static class SDKUIController
{
	public static float FindGiftMoney(string tag)
	{
		XElement gift = Catalogue("chargeItem").FirstOrDefault(e => (string)e.Element("tag") == tag);
		string[] first = gift == null ? new string[0] : ((string)gift.Element("content")).Split(',')[0].Split('_');
		XElement charge = first.Length < 3 ? null : Catalogue("chargeConfig").FirstOrDefault(e => (string)e.Element("id") == first[2]);
		return charge == null ? 0f : float.Parse((string)charge.Element("money"), CultureInfo.InvariantCulture);
	}

	static XElement[] Catalogue(string name)
	{
		return XDocument.Load(Path.Combine(Placeholders.ResourcesDir, "Config", name + ".xml")).Root.Elements().ToArray();
	}
}
