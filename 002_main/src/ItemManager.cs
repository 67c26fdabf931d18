global using ItemManger;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every item the player owns: its count and level, saved in PlayerPrefs (key and value
/// through MD5Code) and read the first time the item is asked for, with its name and description
/// from the configs (NameOf). Each count change sends an ItemCountChangeEvent, each level change
/// an ItemUpgradeEvent.
/// </summary>
public class ItemManager
{
	/// <summary>The item a resurrection spends before any currency.</summary>
	public const int Continue_Item_ID = 800;

	private static ItemManager _instance;
	public static ItemManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new ItemManager();
			return _instance;
		}
	}

	private Dictionary<int, Item> items = new Dictionary<int, Item>();

	// The names and descriptions of the items that are neither weapons nor pets (config "ItemConfig").
	private Dictionary<int, ItemConfig> configs = new Dictionary<int, ItemConfig>();

	private ItemManager()
	{
		List<ItemConfig> ret = new List<ItemConfig>();
		FileUtil.loadConfig<List<ItemConfig>>("ItemConfig", ref ret, null, false);
		if (ret != null)
		{
			foreach (ItemConfig config in ret)
				configs[config.itemId] = config;
		}
	}

	// The coin and diamond icons (the sprites PVEUIPrefabInfo shows for those prices).
	private static readonly Dictionary<int, string> spriteNames = new Dictionary<int, string>()
	{
		{ (int)ItemID.DIAMOND, "demon" },
		{ (int)ItemID.COIN, "coin" },
	};

	public Item GetItem(int itemId)
	{
		Item item;
		if (!items.TryGetValue(itemId, out item))
		{
			item = new Item();
			item.itemId = itemId;
			item.name = NameOf(itemId);
			item.description = configs.ContainsKey(itemId) ? configs[itemId].description : "";
			item.spriteName = spriteNames.ContainsKey(itemId) ? spriteNames[itemId] : ((ItemID)itemId).ToString();
			item.tag = TagOf(itemId);
			item.Count = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(CountKey(itemId), MD5Code.Encode(FirstCount(itemId)))));
			item.Level = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(LevelKey(itemId), MD5Code.Encode(FirstLevel(item)))));
			items.Add(itemId, item);
		}
		return item;
	}

	public Item GetItem(ItemID itemId)
	{
		return GetItem((int)itemId);
	}

	public void AddItem(int itemId, int count)
	{
		Item item = GetItem(itemId);
		item.Count += count;
		PlayerPrefs.SetString(CountKey(itemId), MD5Code.Encode(item.Count.ToString()));
		GameEventDispatcher.dispatcherEvent(this, new ItemCountChangeEvent((ItemID)itemId));
	}

	public void AddItem(ItemID itemId, int count)
	{
		AddItem((int)itemId, count);
	}

	/// <summary>
	/// Spends count of the item; holding fewer, it spends nothing and answers false.
	/// </summary>
	public bool UseItem(int itemId, int count)
	{
		Item item = GetItem(itemId);
		if (item.Count < count)
			return false;
		item.Count -= count;
		PlayerPrefs.SetString(CountKey(itemId), MD5Code.Encode(item.Count.ToString()));
		GameEventDispatcher.dispatcherEvent(this, new ItemCountChangeEvent((ItemID)itemId));
		return true;
	}

	public bool UseItem(ItemID itemId, int count)
	{
		return UseItem((int)itemId, count);
	}

	public void UpgradeItem(int itemId, int levels)
	{
		UpgradeItemTo(itemId, GetItem(itemId).Level + levels);
	}

	public void UpgradeItem(ItemID itemId, int levels)
	{
		UpgradeItem((int)itemId, levels);
	}

	public void UpgradeItemTo(int itemId, int level)
	{
		Item item = GetItem(itemId);
		item.Level = level;
		PlayerPrefs.SetString(LevelKey(itemId), MD5Code.Encode(item.Level.ToString()));
		GameEventDispatcher.dispatcherEvent(this, new ItemUpgradeEvent((ItemID)itemId));
	}

	public void UpgradeItemTo(ItemID itemId, int level)
	{
		UpgradeItemTo((int)itemId, level);
	}

	/// <summary>
	/// A copy of the item, apart from the one held, as it is now.
	/// </summary>
	public Item CloneItem(int itemId)
	{
		Item item = GetItem(itemId);
		Item copy = new Item();
		copy.itemId = item.itemId;
		copy.Count = item.Count;
		copy.Level = item.Level;
		copy.name = item.name;
		copy.spriteName = item.spriteName;
		copy.tag = item.tag;
		copy.description = item.description;
		return copy;
	}

	/// <summary>
	/// A copy of the item, apart from the one held, that stands for count of it.
	/// </summary>
	public Item CloneItem(int itemId, int count)
	{
		Item copy = CloneItem(itemId);
		copy.Count = count;
		return copy;
	}

	// The level an item has before it was ever raised: a weapon stands at its first level (1) even
	// when not owned, as the callers read its level info (getWeaponLevelInfo reads levelInfosIds[level
	// - 1] for the role's weapon before it is owned, NoteUnlockSkillUI for a weapon to unlock);
	// a training value starts at level 1 too (its callers read level - 1 as the grow level, 0 the
	// first); any other item at 0 (VIP 0 is no VIP, a pet or role not owned is below 1).
	private static string FirstLevel(Item item)
	{
		return item.tag == "weapon" || item.tag == "train" ? "1" : "0";
	}

	// The count an item has before it was ever changed: stamina starts full, as the map shows it at
	// rest (its refill stops at ModelLevel_AddPhysicles.MaxPHY) and the first level's guide starts
	// that level at once; any other item at 0.
	private static string FirstCount(int itemId)
	{
		return itemId == (int)ItemID.phy ? ModelLevel_AddPhysicles.MaxPHY.ToString() : "0";
	}

	private static string CountKey(int itemId)
	{
		return MD5Code.Encode("ItemCount_" + itemId);
	}

	private static string LevelKey(int itemId)
	{
		return MD5Code.Encode("ItemLevel_" + itemId);
	}

	// A weapon is named in weapon_property_ (WeaponConfig), a pet in PetConfig, any other item in
	// ItemConfig; an item none of them names has an empty name.
	private string NameOf(int itemId)
	{
		WeaponProperty weapon = WeaponConfig.getWeaponVO(itemId);
		if (weapon != null)
			return weapon.weaponName;
		Pet pet = PetManager.SharedPetManager().getPet((ItemID)itemId);
		if (pet != null)
			return pet.m_Name;
		return configs.ContainsKey(itemId) ? configs[itemId].name : "";
	}

	// The kinds the callers ask for, by id range (see ItemID).
	private static string TagOf(int itemId)
	{
		if (itemId >= (int)ItemID.PET1 && itemId < (int)ItemID.Pet_Baby_Long)
			return "pet";
		if (itemId >= (int)ItemID.ROLE1 && itemId < 110)
			return "role";
		if (itemId >= (int)ItemID.WEAPON_MIN && itemId < 1200)
			return "weapon";
		if (itemId >= 1200 && itemId < 1300)
			return "enchant";
		if (itemId >= 1301 && itemId <= 1305)
			return "train";
		if (itemId == (int)ItemID.VIP)
			return "vip";
		return "";
	}
}

/// <summary>
/// The name and description of an item that is neither a weapon nor a pet (a row of ItemConfig).
/// </summary>
public class ItemConfig
{
	public int itemId;
	public string name = "";
	public string description = "";
}

/// <summary>
/// Sent when the count of an item changes.
/// </summary>
public class ItemCountChangeEvent : GameEvent
{
	public ItemID itemId;

	public ItemCountChangeEvent(ItemID itemId) : base(GameEventType.ItemCountChangeEvent)
	{
		this.itemId = itemId;
	}
}

/// <summary>
/// Sent when the level of an item changes.
/// </summary>
public class ItemUpgradeEvent : GameEvent
{
	public ItemID itemId;

	public ItemUpgradeEvent(ItemID itemId) : base(GameEventType.ItemUpgradeEvent)
	{
		this.itemId = itemId;
	}
}
