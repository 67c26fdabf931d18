global using PetSystem;
using System.Collections.Generic;
using UnityEngine;

namespace PetSystem
{
	/// <summary>
	/// The pets of the config PetConfig (their skills in PetSkillConfig). A pet is owned when the
	/// player holds its item (ItemManager count of the pet id), and its level is the item's level.
	/// Upgrades and evolutions go through here and send a PetUpgradeEvent; activating a pet sends a
	/// PetEquipeStatusChangeEvent. The active pet and the pet gift flag are saved with PlayerUtils.
	/// </summary>
	public class PetManager
	{
		private const string PET_CONFIG = "PetConfig";
		private const string PET_SKILL_CONFIG = "PetSkillConfig";
		private const string ACTIVE_PET_KEY = "Pet_Active_Pet_Id";
		private const string PET_GIFT_KEY = "Pet_Gift_Has_Bought";

		private static PetManager _instance;

		public static PetManager SharedPetManager()
		{
			if (_instance == null)
				_instance = new PetManager();
			return _instance;
		}

		/// <summary>The pets by id (31 first).</summary>
		public Dictionary<int, Pet> mPetMap = new Dictionary<int, Pet>();

		private Dictionary<int, PetSkill> mSkillMap = new Dictionary<int, PetSkill>();

		/// <summary>What the pet system asks of the rest of the game.</summary>
		public PetInf mInf;

		/// <summary>The pet that goes along, -1 for none.</summary>
		public int m_ActivePetId
		{
			get { return PlayerUtils.GetInt(ACTIVE_PET_KEY, -1); }
			set { PlayerUtils.Save(ACTIVE_PET_KEY, value); }
		}

		public bool IsOppoChannel
		{
			get
			{
				string channel_id = AldeniaManager.instance.aldeniaSDK.getChannelID();
				return channel_id == "0002275" || channel_id == "0001142";
			}
		}

		public void Initialize()
		{
			List<Pet> pets = new List<Pet>();
			FileUtil.loadConfig<List<Pet>>(PET_CONFIG, ref pets);
			mPetMap.Clear();
			foreach (Pet pet in pets)
				mPetMap[pet.m_PetId] = pet;

			List<PetSkill> skills = new List<PetSkill>();
			FileUtil.loadConfig<List<PetSkill>>(PET_SKILL_CONFIG, ref skills);
			mSkillMap.Clear();
			foreach (PetSkill skill in skills)
				mSkillMap[skill.m_Id] = skill;

			GameEventDispatcher.removeListener(GameEventType.ItemCountChangeEvent, OnItemCountChange);
			GameEventDispatcher.addListener(GameEventType.ItemCountChangeEvent, OnItemCountChange);
		}

		public void RegisterInf(PetInf inf)
		{
			mInf = inf;
		}

		// A pet the player gets for the first time starts at level 1.
		private void OnItemCountChange(object sender, GameEvent evt)
		{
			int itemId = (int)((ItemCountChangeEvent)evt).itemId;
			if (!mPetMap.ContainsKey(itemId))
				return;
			Item item = ItemManager.instance.GetItem(itemId);
			if (item.Count > 0 && item.Level < 1)
				ItemManager.instance.UpgradeItemTo(itemId, 1);
		}

		public int GetPetTotalCount()
		{
			return mPetMap.Count;
		}

		/// <summary>The pet of that id, null for an id that is no pet.</summary>
		public Pet getPet(ItemID petId)
		{
			Pet pet;
			mPetMap.TryGetValue((int)petId, out pet);
			return pet;
		}

		public PetSkill getPetSkill(ItemID petId)
		{
			Pet pet = getPet(petId);
			if (pet == null)
				return null;
			PetSkill skill;
			mSkillMap.TryGetValue(pet.m_SkillId, out skill);
			return skill;
		}

		/// <summary>
		/// The skill's values at the pet's level (an index below 31 counts from pet 31); topLevel
		/// gives those of the skill's last level.
		/// </summary>
		public PetSkillLevelConfig getSkillLevelConfig(int petId, int level, bool topLevel = false)
		{
			if (petId < 31)
				petId += 31;
			PetSkill skill = getPetSkill((ItemID)petId);
			int index = topLevel ? skill.levels.Count - 1 : Mathf.Clamp(level - 1, 0, skill.levels.Count - 1);
			return skill.levels[index];
		}

		public bool hasOwnedPet(ItemID petId)
		{
			return ItemManager.instance.GetItem(petId).Count > 0;
		}

		public bool IsPetUnlock(ItemID petId)
		{
			return hasOwnedPet(petId);
		}

		public bool hasOwnedAllPet()
		{
			foreach (int petId in mPetMap.Keys)
			{
				if (!hasOwnedPet((ItemID)petId))
					return false;
			}
			return true;
		}

		public void setPetGiftHasBought()
		{
			PlayerUtils.Save(PET_GIFT_KEY, 1);
		}

		public bool hasBoughtPetGift()
		{
			return PlayerUtils.GetInt(PET_GIFT_KEY, 0) == 1;
		}

		/// <summary>
		/// The evolution ahead of a pet at this level: the top level of its stage (level) and the
		/// stage the pet reaches past it (evolveLevel); null when no evolution is left.
		/// </summary>
		public EvolveInfo getEvolutionData(ItemID petId, int level)
		{
			Pet pet = getPet(petId);
			if (pet == null || level >= pet.MaxLevel)
				return null;
			foreach (EvolveInfo info in pet.evolveInfos)
			{
				if (info.level >= level)
					return info;
			}
			return null;
		}

		/// <summary>The evolution EvolvePet makes for a pet at this level, null when none is left.</summary>
		public EvolveInfo getPreEvolutionData(ItemID petId, int level)
		{
			return getEvolutionData(petId, level);
		}

		/// <summary>Takes the pet to the first level of its next stage.</summary>
		public void EvolvePet(ItemID petId)
		{
			Pet pet = getPet(petId);
			EvolveInfo info = getEvolutionData(petId, pet.m_Level);
			if (info == null)
				return;
			QuickUpgradePet(petId, info.level + 1);
		}

		/// <summary>Raises the pet by levels, up to its MaxLevel.</summary>
		public void UpgradePet(ItemID petId, int levels)
		{
			Pet pet = getPet(petId);
			QuickUpgradePet(petId, pet.m_Level + levels);
		}

		/// <summary>Raises the pet to toLevel (no further than its MaxLevel).</summary>
		public void QuickUpgradePet(ItemID petId, int toLevel)
		{
			Pet pet = getPet(petId);
			if (toLevel > pet.MaxLevel)
				toLevel = pet.MaxLevel;
			if (toLevel <= pet.m_Level)
				return;
			int oldEvolveLevel = pet.EvolveLevel;
			ItemManager.instance.UpgradeItemTo(pet.m_PetId, toLevel);
			GameEventDispatcher.dispatcherEvent(this, new PetUpgradeEvent(pet.m_PetId, pet.EvolveLevel != oldEvolveLevel));
		}

		/// <summary>Makes the pet the one that goes along and tells the listeners.</summary>
		public void ActivatePet(int petId)
		{
			m_ActivePetId = petId;
			GameEventDispatcher.dispatcherEvent(this, new PetEquipeStatusChangeEvent(petId));
		}
	}
}

/// <summary>
/// A pet as the config PetConfig gives it; its level is the level of its item.
/// </summary>
public class Pet
{
	public int m_PetId;
	public string m_Name;
	public int m_SkillId;
	/// <summary>version of its model bundle</summary>
	public int m_Version;
	/// <summary>name of its model bundle (without .unity3d)</summary>
	public string m_ModelPrefabName;
	public int MaxLevel;
	/// <summary>price of the pet (payConfig id)</summary>
	public int unlockPayConfigId;
	/// <summary>attack the pet adds per level</summary>
	public int attack;
	/// <summary>its evolutions, by rising level</summary>
	public List<EvolveInfo> evolveInfos = new List<EvolveInfo>();

	public int m_Level
	{
		get { return ItemManager.instance.GetItem(m_PetId).Level; }
	}

	/// <summary>The stage the pet is at, 0 first: the number of evolutions below its level.</summary>
	public int EvolveLevel
	{
		get
		{
			int evolveLevel = 0;
			foreach (EvolveInfo info in evolveInfos)
			{
				if (info.level < m_Level)
					evolveLevel++;
			}
			return evolveLevel;
		}
	}

	/// <summary>Owned and not yet at its top level.</summary>
	public bool canOneKeyUpgrade
	{
		get { return ItemManager.instance.GetItem(m_PetId).Count > 0 && m_Level < MaxLevel; }
	}

	public int GetAttack()
	{
		return attack * m_Level;
	}
}

/// <summary>
/// One evolution of a pet: past level (the top of a stage) the pet reaches stage evolveLevel;
/// quickEvolvePayConfigId is the price of getting there at once.
/// </summary>
public class EvolveInfo
{
	public int evolveLevel;
	public int level;
	public int quickEvolvePayConfigId;
}

/// <summary>
/// A pet skill (config PetSkillConfig): its id, the item that stands for it, and its values per
/// level.
/// </summary>
public class PetSkill
{
	public int m_Id;
	public int itemId;
	public List<PetSkillLevelConfig> levels = new List<PetSkillLevelConfig>();
}

/// <summary>
/// A pet skill's values at one level, in seconds.
/// </summary>
public class PetSkillLevelConfig
{
	public float cdTime;
	public float duration;
}
