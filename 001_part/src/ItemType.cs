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
};
