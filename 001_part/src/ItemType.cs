using UnityEngine;

/// <summary>
/// 定义物品类型
/// </summary>
public enum ItemType {
	ITEM_DOUBLECOIN = 0,//双倍金币
	ITEM_DOUBLEATTACK,//双倍伤害
	ITEM_PROTECT,//保护罩
	ITEM_MUSTKILL,//直接击杀
	ITEM_FIRECRACKER,//爆炸
	ITEM_SHAPECHANGED,//巨人卡
	ITEM_MAGNET,//磁铁
	ITEM_ADDBLOOD,//回血
	Type_Coin = ITEM_DOUBLECOIN,
	Type_Shield = ITEM_PROTECT,
	ATTACK = ITEM_DOUBLEATTACK,
	SHIELD = ITEM_PROTECT,
	MAGIC = ITEM_MUSTKILL,
	BLOOD = ITEM_ADDBLOOD,
	Type_Scond = 8,
	Type_Headstart = 9,
	Type_Frequency = 10,
	Type_Fly = 11,
};
