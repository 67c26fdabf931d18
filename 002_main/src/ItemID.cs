/*
 * Item ids. Numbers the code and the configs rely on:
 *   0            nothing (NONE / 无 / UNKNOWN / ItemType_None / ITEMID_NULL / InValid)
 *   1            diamond (DIAMOND / Diamond / 钻石 / Jewel ...)      (AddItem(1, ..), UseItem(1, 70))
 *   2            coin    (COIN / Coin / 金币 / GOLD ...)             (AddItem(2, 10000 * n))
 *   31 .. 38     pets, 31 first (PET1 + i, (ItemID)(31 + i)); pet of role 100 + i is 31 + i;
 *                32 XINLING, 37 the callarix pet (Ljmen), 38 the last pet (BAIHU)
 *   100 .. 109   roles, 100 first (ROLE1 + i, (ItemID)(100 + i)); 100 warrior, 101 ranger, 102 magician;
 *                six roles (100 .. 105), 105 the first new one (NoteUnlockRoleFloatUI.MaxOldRoleCount)
 *   110          mech package; 240 physical strength (phy); 800 free resurrect (Continue_Item_ID)
 *   803          vip (level = vip level); 804 level stars; 805 school bus
 *   1000 .. 1003 props (1000 slow down, 1001 camera, 1002 hide, 1003 firecracker); 1344 rebuild prop
 *   1040 .. 1045 fragments of a run, also the exchange currencies (1040 + i)
 *   1053 pve item; 1320 .. 1322 christmas tools; 1399 mission reward
 *   1100 .. 1199 weapons, 1100 first (WeaponID.Weapon_ONE, (ItemID)(1100 + i)); role 100 + i starts with 1100 + i,
 *                then 1105 + i and 1110 + i (nextLevelWeaponId), for the five first roles; the sixth, 105
 *                (a downloaded hero), has 1115, 1116, 1117 (SevenDayLoginPanel, UIMusicManager)
 *   1200 .. 1299 weapon enchant items
 *   1301 .. 1305 training values in GrowType order (GrowLineDataManager.GrowValueIdList), level 1
 *                from the start; 1306 training stars bought (RmbStarItemId)
 *   9001 ..      members whose number no caller or config shows
 */
public enum ItemID
{
	NONE = 0,
	无 = NONE,
	UNKNOWN = NONE,
	ItemType_None = NONE,
	ITEMID_NULL = NONE,
	InValid = NONE,

	DIAMOND = 1,
	Diamond = DIAMOND,
	diamond = DIAMOND,
	钻石 = DIAMOND,
	Jewel = DIAMOND,
	Item_Diamond = DIAMOND,
	DiamondItem = DIAMOND,
	ItemID_Diamond = DIAMOND,
	ITEMID_DIAMOND = DIAMOND,
	ItemType_Diamand = DIAMOND,
	DNum = DIAMOND,
	TEST_MONEY2 = DIAMOND,
	RUBY_SCORE = DIAMOND,
	SUMMON_STONE = DIAMOND,
	XINNIAN = DIAMOND,
	INGOT = DIAMOND,

	COIN = 2,
	Coin = COIN,
	coin = COIN,
	GOLD = COIN,
	Gold = COIN,
	金币 = COIN,
	Item_Coin = COIN,
	ItemType_Coin = COIN,
	Coin_Big = COIN,
	GNum = COIN,
	TEST_MONEY3 = COIN,
	ItemID_Recover = COIN,
	ITEMID_GOD = COIN,
	POINTS = COIN,

	PET1 = 31,
	SHUAIBING = PET1,
	SHINY_BLADE = PET1,
	PetID_NanSi = PET1,
	FAIRY_1 = PET1,
	LLiang = PET1,
	Pet_Ye_Hua = PET1,
	PET_XIAOLULU = PET1,
	XINLING = 32,
	Ljmen = 37,
	BAIHU = 38,
	Pet_Baby_Long = 39,

	ROLE1 = 100,
	RoleA1 = ROLE1,
	ROLE_MIN = ROLE1,
	ROLE_INDEX = ROLE1,
	SOUL_HUMAN = ROLE1,
	Role_Warrior = ROLE1,
	ROLE_WARRIOR = ROLE1,
	ROLE2 = 101,
	ROLE_RANGER = ROLE2,
	ROLE3 = 102,
	ROLE_MAGICIAN = ROLE3,
	ROLE4 = 103,
	ROLE5 = 104,

	phy = 240,
	Item_Phisics_Num = phy,
	PhysicalItem = phy,
	PhysicalStrength = phy,
	SPRING_HAT = phy,

	VIP = 803,
	vip = VIP,
	Item803 = VIP,

	TOOL_SLOWDOWN_1000 = 1000,
	TOOL_CAMERAID_1001 = 1001,
	BUFF_HIDE_1002 = 1002,
	FIECRACK = 1003,
	FIRECRACKER_PIECE = FIECRACK,

	ItemFragment_Base = 1040,
	suipian_1 = ItemFragment_Base,
	inhumanity = ItemFragment_Base,
	suipian_2 = 1041,
	hatred = suipian_2,
	suipian_3 = 1042,
	sentient = suipian_3,
	suipian_4 = 1043,
	joyful = suipian_4,
	suipian_5 = 1044,
	felicity = suipian_5,

	WEAPON_MIN = 1100,
	WEAPON_1 = WEAPON_MIN,
	HAMMER = WEAPON_MIN,

	TOOL_REBUILD_1344 = 1344,

	ItemID_GOD = 9001,
	Item_Free_Warrior_Egg_Invoke_Weapon = 9002,
	XINYANG = 9003,
	TOOL_EGG = 9004,
	STAR_PIECE = 9005,
	抽奖码 = 9006,
	DoubleAttack = 9007,
	DoubleAttackPoisonSnake = DoubleAttack,
	KillPoisonSnake = 9008,
	FreeIce = 9009,
	Level = 9010,
	LevelPassId = Level,
	ITEM_LEVEL_UP = Level,
	ACTIVE_LEVEL = Level,
	NOTE = 9011,
	SKY_DOOR_ITEM = 9012,
	AddIcon = 9013,
	TongTanDoubleCounter = 9014,
	Vt_forIAP_PromotionADOpen = 9015,
	SOUL_EVE = 9016,
	ARENA_WIN = 9017,
	WEAPON_SNIPER = 9018,
	WEAPON_GRENADE = 9019,
	PET_FOREST = 9020,
	PET_T = 9021,
	PET_SAG = 9022,
	PET_LION = 9023,
	FLAT_DOG_16 = 9024,
	PET_SPLIT = 9025,
	PET_HEADLESS = 9026,
	CHISM = 9027,
	UMBRA = 9028,
}

/// <summary>
/// The first four roles by name; each is its role's item id.
/// </summary>
public enum ItemRoleID
{
	Xiaxie = (int)ItemID.ROLE1,
	Xiaxue = (int)ItemID.ROLE2,
	Farrah = (int)ItemID.ROLE3,
	Belle = (int)ItemID.ROLE4,
}
