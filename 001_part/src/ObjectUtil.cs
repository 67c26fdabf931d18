/*
 * Spawns pooled pickups and markers for one road segment and hands them back to the pool when the
 * segment is disabled. ShowSkill reads a NewRoadInfo and chooses a reward balloon, a lost item or
 * a skill icon. It places that object at the child named "skill" or at one of the obstruct's
 * collect points, then passes the enemy group id to the defend manager. Every object taken with
 * ObjectPool.getObject is kept in one field per kind, and OnDisable returns each of those fields
 * to the pool and clears it.
 */
using System;
using UnityEngine;

public class ObjectUtil : MonoBehaviour
{
	public int coinCount = 15;

	public int shiftWidth = 15;

	/// <summary>
	/// Set active every time this component is enabled.
	/// </summary>
	public GameObject other;

	public GameObject bridge;

	/// <summary>
	/// Its children are all shown or all hidden together by ShowSafe.
	/// </summary>
	public GameObject safe;

	/// <summary>
	/// When set, no reward balloon or skill icon is placed, and a lost item goes to a random
	/// collect point instead of the "skill" child.
	/// </summary>
	public ExtractObstruct obstruct;

	/// <summary>
	/// Receives the enemy group id at the end of every ShowSkill call.
	/// </summary>
	public DefendEnemyManager defend;

	public bool showAllCoins;

	public bool shiftCoin;

	public StoryTrigger story;

	/// <summary>
	/// Each of these fields keeps only the most recent object of its kind, and OnDisable returns
	/// and clears them.
	/// </summary>
	private GameObject lostItem;

	private GameObject skillIcon;

	private GameObject weaponIcon;

	private GameObject itemIcon;

	private GameObject petIcon;

	private GameObject rewardIcon;

	private void Awake()
	{
	}

	/// <summary>
	/// The branches are exclusive and tested in the order reward, lost item, skill, so a level
	/// flagged as both reward and skill only gets the balloon. Without a "skill" child, the reward
	/// and skill branches place nothing.
	/// </summary>
	public void ShowSkill(NewRoadInfo nri, int index)
	{
		if (nri.IsRewardLevel)
		{
			if (this.obstruct == null)
			{
				Transform transform = base.transform.Find("skill");
				if (transform != null)
				{
					this.CreateReward(transform.position);
				}
			}
		}
		else if (nri.IsLostItem)
		{
			if (this.obstruct == null)
			{
				Transform transform2 = base.transform.Find("skill");
				if (transform2 != null && this.obstruct == null)
				{
					this.CreateLostItem(transform2.position, transform2.rotation);
				}
			}
			else if (!nri.IsScrollLevel)
			{
				Vector3[] array = this.obstruct.collectPoint;
				if (array != null && array.Length > 0)
				{
					// Integer Random.Range excludes its upper bound, so the index runs from 0 to
					// Length - 1.
					int num = UnityEngine.Random.Range(0, array.Length);
					this.CreateLostItem(this.obstruct.transform.position + array[num], this.obstruct.transform.rotation);
				}
			}
		}
		else if (nri.IsSkillLevel && this.obstruct == null)
		{
			Transform transform3 = base.transform.Find("skill");
			if (transform3 != null)
			{
				this.CreateSkillIcon(transform3, -1, null);
			}
		}
		// Runs after every branch, even when nothing was placed.
		if (this.defend != null)
		{
			this.defend.groupIndex = nri.EnemyGroupId;
		}
	}

	/// <summary>
	/// Picks a type from the level's lostType list. While MaxStoneCount is above 0, any entry may
	/// be chosen. Otherwise the entries are tried in the order GameConfig.GetRandomArray gives, and
	/// the first that is not 22 wins. For example, lostType {17, 22} with MaxStoneCount 0 yields
	/// 17.
	/// </summary>
	private void CreateLostItem(Vector3 position, Quaternion rotation)
	{
		int num = 0;
		if (Player.self.attribute.MaxStoneCount > 0)
		{
			int num2 = UnityEngine.Random.Range(0, RoadManager.self.levelManager.GetLevelAttribute().lostType.Length);
			num = RoadManager.self.levelManager.GetLevelAttribute().lostType[num2];
		}
		else
		{
			int[] randomArray = GameConfig.GetRandomArray(RoadManager.self.levelManager.GetLevelAttribute().lostType.Length);
			for (int i = 0; i < randomArray.Length; i++)
			{
				num = RoadManager.self.levelManager.GetLevelAttribute().lostType[randomArray[i]];
				if (num != 22)
				{
					break;
				}
			}
			// Every entry was 22 and stones are not allowed, so nothing is spawned.
			if (num == 22)
			{
				return;
			}
		}
		// Types 17 to 21 each map to one pool name. Type 22 also spends one from MaxStoneCount, so
		// it can only be picked while that count is positive.
		switch (num)
		{
		case 17:
			this.lostItem = ObjectPool.self.getObject("cyanfushi");
			break;
		case 18:
			this.lostItem = ObjectPool.self.getObject("greendfushi");
			break;
		case 19:
			this.lostItem = ObjectPool.self.getObject("bluefushi");
			break;
		case 20:
			this.lostItem = ObjectPool.self.getObject("redfushi");
			break;
		case 21:
			this.lostItem = ObjectPool.self.getObject("yellowdfushi");
			break;
		case 22:
			Player.self.attribute.MaxStoneCount--;
			this.lostItem = ObjectPool.self.getObject("drop_icon_qq");
			break;
		}
		// Position and rotation are applied before activation so the item first appears already in
		// place.
		this.lostItem.transform.position = position;
		this.lostItem.transform.rotation = rotation;
		this.lostItem.SetActive(true);
	}

	/// <summary>
	/// The pool name comes from the stored value for data type 101 minus 100, plus a variant of 1
	/// or 2. For example, a stored 102 gives "skill3_1" or "skill3_2".
	/// </summary>
	public GameObject CreateSkillIcon(Transform skill, int animationId, EnemySquare enemySquare)
	{
		int num = GameDataManager.getVali((G_DataType)101, false) - 100;
		int num2 = UnityEngine.Random.Range(1, 3);
		this.skillIcon = ObjectPool.self.getObject("skill" + (num + 1) + "_" + num2);
		Debug.LogError("skillName: skill" + (num + 1) + "_" + num2);
		Debug.LogError("skillIcon: " + this.skillIcon);
		this.skillIcon.transform.position = skill.position;
		this.skillIcon.transform.rotation = skill.rotation;
		this.skillIcon.SetActive(true);
		SkillItemTrigger skillItemTrigger = this.skillIcon.GetComponentInChildren<SkillItemTrigger>();
		// A trigger is added to the first child collider only when the prefab has none, and only
		// then is skillType set to num * 2 + variant - 1. A stored 102 with variant 2 gives 5,
		// while an existing trigger keeps its own skillType.
		if (skillItemTrigger == null)
		{
			Collider componentInChildren = this.skillIcon.GetComponentInChildren<Collider>();
			skillItemTrigger = componentInChildren.gameObject.AddComponent<SkillItemTrigger>();
			skillItemTrigger.skillType = num * 2 + num2 - 1;
		}
		// These are overwritten on every reuse from the pool. ShowSkill passes -1 and null here.
		skillItemTrigger.animationId = animationId;
		skillItemTrigger.skillId = num2;
		skillItemTrigger.enemySquare = enemySquare;
		return this.skillIcon;
	}

	/// <summary>
	/// Only the position is copied; the rotation stays as pooled.
	/// </summary>
	public GameObject CreateItemIcon(Transform skill)
	{
		this.itemIcon = ObjectPool.self.getObject("onekill");
		this.itemIcon.transform.position = skill.position;
		this.itemIcon.SetActive(true);
		return this.itemIcon;
	}

	public void CreatePetIcon(Vector3 position, int animationId)
	{
		this.petIcon = ObjectPool.self.getObject("pet_skill");
		this.petIcon.transform.position = position;
		this.petIcon.SetActive(true);
		// The "pet_skill" prefab must carry a PetItemTrigger among its children, because the
		// result is used without a null check.
		PetItemTrigger petItemTrigger = this.petIcon.GetComponentInChildren<PetItemTrigger>();
		petItemTrigger.animationId = animationId;
	}

	/// <summary>
	/// Uses the pool's single shared pet object rather than getObject, and no field tracks it. It
	/// is moved, detached from any parent and started only when inactive, so a pet already out is
	/// left where it is.
	/// </summary>
	public void CreatePet(Vector3 position, int animationId)
	{
		if (!ObjectPool.self.pet.activeSelf)
		{
			ObjectPool.self.pet.transform.position = position;
			ObjectPool.self.pet.transform.parent = null;
			ObjectPool.self.pet.SetActive(true);
			Player.self.petControl.InitRunTutorial();
		}
	}

	public void CreateReward(Vector3 position)
	{
		this.rewardIcon = ObjectPool.self.getObject("map_balloon");
		this.rewardIcon.transform.position = position;
		this.rewardIcon.SetActive(true);
	}

	public void ShowBoss(int id)
	{
	}

	public void ShowTreasure(bool show)
	{
	}

	/// <summary>
	/// Bit 0 of id selects a weapon and takes precedence; otherwise bit 1 selects the pet icon. So
	/// id 3 gives a weapon and id 2 gives a pet.
	/// </summary>
	public void ShowWeaponIcon(int id, Vector3 position, int animationId, EnemySquare enemySquare)
	{
		if ((id & 1) == 1)
		{
			int vali = GameDataManager.getVali((G_DataType)117, false);
			int num = GameDataManager.getVali((G_DataType)101, false) - 100;
			// A weapon is placed only when the stored value for type 117 is 0 or 1. For example, a
			// type-101 value of 101 and a type-117 value of 1 give "WP2_2", and values of 2 or
			// more place nothing.
			if (vali < 2)
			{
				string text = "WP" + (num + 1) + "_" + (vali + 1);
				Debug.LogError("weapon name: " + text);
				this.weaponIcon = ObjectPool.self.getObject(text);
				Debug.LogError("weaponIcon: " + this.weaponIcon);
				this.weaponIcon.transform.position = position;
				this.weaponIcon.SetActive(true);
				// The trigger is looked up on the root object and added there if it is missing.
				WeaponTrigger weaponTrigger = this.weaponIcon.GetComponent<WeaponTrigger>();
				if (weaponTrigger == null)
				{
					weaponTrigger = this.weaponIcon.AddComponent<WeaponTrigger>();
				}
				weaponTrigger.animationId = animationId;
				weaponTrigger.enemySquare = enemySquare;
			}
		}
		else if ((id & 2) >> 1 == 1)
		{
			this.CreatePetIcon(position, animationId);
		}
	}

	public void ShowSafe()
	{
		if (this.safe != null)
		{
			int childCount = this.safe.transform.childCount;
			// Children are shown while Player.SafeTime is above zero and hidden otherwise.
			bool flag = Player.self.SafeTime > 0f;
			for (int i = 0; i < childCount; i++)
			{
				this.safe.transform.GetChild(i).gameObject.SetActive(flag);
			}
		}
	}

	public void ShowTrap()
	{
	}

	private void OnEnable()
	{
		if (this.other != null)
		{
			this.other.SetActive(true);
		}
	}

	/// <summary>
	/// Returning the objects here ties each spawned object's lifetime to this segment staying
	/// enabled.
	/// </summary>
	private void OnDisable()
	{
		if (this.lostItem != null)
		{
			ObjectPool.self.addObject(this.lostItem);
			this.lostItem = null;
		}
		if (this.skillIcon != null)
		{
			ObjectPool.self.addObject(this.skillIcon);
			this.skillIcon = null;
		}
		if (this.weaponIcon != null)
		{
			ObjectPool.self.addObject(this.weaponIcon);
			this.weaponIcon = null;
		}
		if (this.itemIcon != null)
		{
			ObjectPool.self.addObject(this.itemIcon);
			this.itemIcon = null;
		}
		if (this.petIcon != null)
		{
			ObjectPool.self.addObject(this.petIcon);
			this.petIcon = null;
		}
		if (this.rewardIcon != null)
		{
			ObjectPool.self.addObject(this.rewardIcon);
			this.rewardIcon = null;
		}
	}
}
