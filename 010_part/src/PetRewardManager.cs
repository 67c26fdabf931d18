/*
 * What the eggs of OpenEggUI give, from the config OpenEggConfig (an OpenEggData): the prices of
 * each kind of egg (OpenEggInfo, payConfig ids), the pool of the normal egg and the packs of the
 * advanced egg. An advanced egg gives the packs in turn; the turn of each kind is saved with
 * PlayerUtils.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public enum EggType
{
    Normal = 0,
    Advanced = 1,
}

/// <summary>Where the egg page was opened from; it picks the egg's prices and packs.</summary>
public enum OpenEggFrom
{
    Exchange_Pet = 0,
    Evolue_Pet = 1,
    Role_Fragment = 2,
    Role_Upgrade_Fragment = 3,
    Weapon_Page = 4,
    LevelMap = 5,
    HIDDEN_STARPOINT = 6,
    callarixActivity = 7,
}

public class PetRewardManager
{
    private const string CONFIG_NAME = "OpenEggConfig";
    private const string ROLE_PACK_KEY = "Egg_Role_Pack_Index";
    private const string EVOLVE_PACK_KEY = "Egg_Evolve_Pack_Index";
    private const string PET_PACK_KEY = "Egg_Pet_Pack_Index_";

    private static PetRewardManager mInstance;

    private OpenEggData mData;
    private Item mMostRecentRewardItem;

    public static PetRewardManager SharedPetRewardManager()
    {
        if (mInstance == null)
        {
            mInstance = new PetRewardManager();
        }
        return mInstance;
    }

    /// <summary>
    /// The pack index of this advanced role egg; each read is one egg, so the next read gives the
    /// next pack.
    /// </summary>
    public static int CurrentRoleEggRewardPackIndex
    {
        get { return NextIndex(ROLE_PACK_KEY); }
    }

    /// <summary>
    /// The pack index of this advanced evolve egg; each read is one egg.
    /// </summary>
    public static int CurrentEvolveEggRewardPackIndex
    {
        get { return NextIndex(EVOLVE_PACK_KEY); }
    }

    /// <summary>
    /// The pack index of this advanced egg for the pet petId; each call is one egg.
    /// </summary>
    public static int GetNextEggRewardPackIndex(int petId)
    {
        return NextIndex(PET_PACK_KEY + petId);
    }

    private static int NextIndex(string key)
    {
        int index = PlayerUtils.GetInt(key, 0);
        PlayerUtils.Save(key, index + 1);
        return index;
    }

    public OpenEggData GetOpenEggData()
    {
        if (mData == null)
        {
            mData = new OpenEggData();
            FileUtil.loadConfig<OpenEggData>(CONFIG_NAME, ref mData);
            mData.BuildPackMaps();
        }
        return mData;
    }

    /// <summary>
    /// Draws the reward of a normal egg: one item of the pool, by chance. An item id below 0
    /// stands for the fragment the egg page asks for.
    /// </summary>
    public Item GetEggReward(OpenEggFrom from)
    {
        List<Item> pool = GetOpenEggData().m_normalRewards.getItems();
        mMostRecentRewardItem = pool[Random.Range(0, pool.Count)];
        return mMostRecentRewardItem;
    }

    /// <summary>The item GetEggReward drew last.</summary>
    public Item GetMostRecentRewardItem()
    {
        return mMostRecentRewardItem;
    }
}

/// <summary>
/// The config OpenEggConfig. The packs of a pet (or a weapon) are the packs whose ownerId is its id.
/// </summary>
public class OpenEggData
{
    public OpenEggInfo mPet = new OpenEggInfo();
    public OpenEggInfo mRole = new OpenEggInfo();
    public OpenEggInfo mWeapon = new OpenEggInfo();
    public OpenEggInfo mEvolveInfo = new OpenEggInfo();

    public EggRewardPack m_normalRewards = new EggRewardPack();

    public List<EggRewardPack> m_roleEggRewardPacks = new List<EggRewardPack>();
    public List<EggRewardPack> m_evolveEggRewardPacks = new List<EggRewardPack>();
    public List<EggRewardPack> petRewardPacks = new List<EggRewardPack>();
    public List<EggRewardPack> weaponRewardPacks = new List<EggRewardPack>();

    [XmlIgnore]
    public Dictionary<int, List<EggRewardPack>> m_PetRewardPacks = new Dictionary<int, List<EggRewardPack>>();
    [XmlIgnore]
    public Dictionary<int, List<EggRewardPack>> m_WeaponRewardPacks = new Dictionary<int, List<EggRewardPack>>();

    public void BuildPackMaps()
    {
        m_PetRewardPacks = ByOwner(petRewardPacks);
        m_WeaponRewardPacks = ByOwner(weaponRewardPacks);
    }

    private static Dictionary<int, List<EggRewardPack>> ByOwner(List<EggRewardPack> packs)
    {
        Dictionary<int, List<EggRewardPack>> map = new Dictionary<int, List<EggRewardPack>>();
        foreach (EggRewardPack pack in packs)
        {
            if (!map.ContainsKey(pack.ownerId))
            {
                map.Add(pack.ownerId, new List<EggRewardPack>());
            }
            map[pack.ownerId].Add(pack);
        }
        return map;
    }
}

/// <summary>The prices (payConfig ids) of the normal and the advanced egg of one kind.</summary>
public class OpenEggInfo
{
    public int configNormalId;
    public int configSuperId;
}

/// <summary>
/// A set of rewards: items is "itemId_count" entries separated by commas; an id below 0 stands for
/// the fragment the egg page asks for.
/// </summary>
public class EggRewardPack
{
    public int ownerId;
    public string items = "";

    public List<Item> getItems()
    {
        List<Item> list = new List<Item>();
        foreach (string entry in items.Split(','))
        {
            if (entry.Trim().Length == 0) continue;
            string[] parts = entry.Trim().Split('_');
            Item item = new Item();
            item.itemId = int.Parse(parts[0]);
            item.Count = int.Parse(parts[1]);
            list.Add(item);
        }
        return list;
    }
}
