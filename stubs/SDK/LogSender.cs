// Stand-in for the pay-intent analytics of the account SDK (not the real SDK): LogSender
// records why and where the player was offered a purchase, and only writes a line. PayReason and
// PayPos are its reason and position codes, TempLogId a code for logSender.SendTmpLog. The SDK
// also names the codes JoySDKEnum.PayReason and api.JoyPayConst; those names hold the same values.
using UnityEngine;

public static class LogSender
{
	public static void SaveIntentPayInfo(PayReason reason, int itemId, int value, int type, PayPos pos, string extra = "")
	{
		Debug.Log("LogSender: pay intent " + reason + " item " + itemId + " " + value + " " + type + " at " + pos + (string.IsNullOrEmpty(extra) ? "" : " (" + extra + ")"));
	}
}

// 1 is the store purchase (PropShopUI logs its purchases as (PayReason)1).
public enum PayReason
{
	StoreBuyItem = 1,
	BUY_ITEM,
	NOTICE_BUY,
	进行购买,
	Exchange,
	PR_UpGrade,
	Upgrade,
	SYSTEMPAY,
	SINGLE_PAY,
	PayReason_SummonWeapon,
	Buy,
	Purchase,
	ADD,
	Pet_Evolve,
	ONE_KEY_UPGRADE,
	UPGRADE_ITEM,
	PayReason_WeaponPromotion,
	BUY_VIP,
	随机礼包,
	ENCHANT,
	一键升级,
	PayReason_UpgradeWeapon,
	UpLev,
	PayReason_Evolution_Pet,
	PayReason_Unlock_Pet,
	GoldBuyItem,
	PR_BuyItem,
	Gift,
	Continue,
	WEAPON_ENCHANT,
	EvolvePet,
	RECHARGE,
	BOSS_PAY,
	KAPP_PAY
}

// Numbers the game uses: 10 (PropShopUI's shop), 43 + petId - 31 for pets bought outside a
// battle (pets 31..), 100 + roleId - 101 for role offers (roles 100..109, so 99..108), and the
// numbers in the names Pos_02, Pos_04, Pos_56 and _71. The other positions start at 200.
public enum PayPos
{
	Pos_02_UnlockRole = 2,
	Pos_04_EquipSkinCoinExpensive = 4,
	战斗外宠物购买项目43 = 43,
	Pos_56_UnlockPet = 56,
	_71_fjy = 71,

	PET_EVOLVE = 200,
	PAY_ACTIVE_ZHISHUJIE,
	ResurrectPosActive,
	Pos_Game_Level,
	Pos_Role_Detail,
	PayPos_Note_CallForm,
	HolidayActivity,
	StoreUI,
	BUY_INCREASE_EXP_STAR,
	Level,
	人物系统,
	宠物系统,
	死亡复活,
	LOCK_LEVEL,
	SuperAwakePage,
	CollectWeaponUI,
	双礼包,
	Pos_Crystal_Shop,
	武器升级处按钮进行一键升级,
	人物已经解锁时直接花钱升级,
	PayPos_Note_BuyWeapon,
	GameOver,
	PayPos_EquipShop_PetInfo_OnBut_EvPet,
	PayPos_EquipShop_PetInfo_OnBut_UnlockPet,
	CarrierPigeonUpdatePage,
	Pos_Role_6Di,
	Pos_Role_6Di3,
	PayPos_EquipShop_WarriorGift_OnBut_BuyWeapon,
	PayPos_EquipShop_WarriorGift_OnBut_OneKeyUp,
	PetTf,
	onVIPUpperLimit,
	enum_buy_phicics,
	PAY_ACTIVE_SEVEN_DAY_LOGIN,
	Other_Advent_VIP_Select,
	PetExchangeUI,
	PublicCheap_Danchou,
	PublicCheap_TenLianChou,
	P_POS_DUJ_LXDL
}

// Codes for logSender.SendTmpLog beside the numbers the game passes itself (4 and 5 in the
// new-year activity, the negative page codes).
public static class TempLogId
{
	public const int CLASSIC_LEVEL_Ended = 6;
}

namespace JoySDKEnum
{
	public static class PayReason
	{
		public const global::PayReason KAPP_PAY = global::PayReason.KAPP_PAY;
	}
}

namespace api
{
	public static class JoyPayConst
	{
		public const PayPos P_POS_DUJ_LXDL = PayPos.P_POS_DUJ_LXDL;
	}
}
