/*
 * Describes one road piece to build. MapManager.createRoad reads its name for the pool lookup and
 * uses its flags and ids to dress the piece: boss, treasure, weapon, enemy group and level type.
 * Every property reads or writes its field directly, with no checks.
 */
using UnityEngine;

public class NewRoadInfo {
	
	string name;
	Vector3 location;
	Quaternion rot;
    bool showSkill;
    bool showTreasure;
	bool showChest;
	string trapTag;
	int enemyLevel;
	int createRoadCount;
	int bossId;
	/// <summary>
	/// Coins show by default, while the other flags start false.
	/// </summary>
	bool showCoin = true;
	bool isScrollLevel;
	/// <summary>
	/// MapManager reads this as one-based: 1 selects the first enemy group and obstacle index 0.
	/// </summary>
	int enemyGroupId;
	int roadId;
	/// <summary>
	/// An int rather than a bool, passed unchanged to RoadUtil.ShowWeaponIcon.
	/// </summary>
	int isWeapon;
	bool isSkillLevel;
	bool isLostItem;
	/// <summary>
	/// Copied onto RoadUtil.isLoadResource when the piece is placed.
	/// </summary>
	bool isLoadResource;
	bool isProtectedBoss;
	bool isRewardLevel;
	public NewRoadInfo(){
		// trapTag starts null, so a piece with no trap set has a null TrapTag.
		trapTag = null;
	}
	
	public Vector3 Location {
		get {
			return location;
		}
		set {
			location = value;
		}
	}
	
	public Quaternion Rot {
		get {
			return rot;
		}
		set {
			rot = value;
		}
	}
	
	public bool ShowCoin {
		get {
			return showCoin;
		}
		set {
			showCoin = value;
		}
	}

	
	public bool ShowSkill{
		get {
			return showSkill;
		}
		set {
			showSkill = value;
		}
	}
		
	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

	public bool ShowTreasure {
		get {
			return showTreasure;
		}
		set {
			showTreasure = value;
		}
	}
	
	public bool ShowChest {
		get {
			return showChest;
		}
		set {
			showChest = value;
		}
	}
	
	public string TrapTag {
		get {
			return trapTag;
		}
		set {
			trapTag = value;
		}
	}
	
	public int EnemyLevel {
		get {
			return enemyLevel;
		}
		set {
			enemyLevel = value;
		}
	}
	
	public int CreateRoadCount {
		get {
			return createRoadCount;
		}
		set {
			createRoadCount = value;
		}
	}
	
	public int BossId {
		get {
			return bossId;
		}
		set {
			bossId = value;
		}
	}
	
	public bool IsScrollLevel {
		get {
			return isScrollLevel;
		}
		set {
			isScrollLevel = value;
		}
	}
	
	public int EnemyGroupId {
		get {
			return enemyGroupId;
		}
		set {
			enemyGroupId = value;
		}
	}
	
	public int RoadId {
		get {
			return roadId;
		}
		set {
			roadId = value;
		}
	}

	
	public int IsWeapon {
		get {
			return isWeapon;
		}
		set {
			isWeapon = value;
		}
	}
	
	public bool IsSkillLevel {
		get {
			return isSkillLevel;
		}
		set {
			isSkillLevel = value;
		}
	}

	public bool IsLostItem {
		get {
			return isLostItem;
		}
		set {
			isLostItem = value;
		}
	}

	public bool IsLoadResource
	{
		get
		{
			return isLoadResource;
		}
		set
		{
			isLoadResource = value;
		}
	}

	public bool IsProtectedBoss {
		get {
			return isProtectedBoss;
		}
		set {
			isProtectedBoss = value;
		}
	}

	public bool IsRewardLevel {
		get {
			return isRewardLevel;
		}
		set {
			isRewardLevel = value;
		}
	}
}
