/*
 * Grants a reward when the player touches this child collider, choosing the reward from the
 * parent's tag or name with the first match winning. A scroll adds an item count, rune tags add
 * one rune to slots 0–4 or the QQ slot, WaterMelon pays fruit coins, and map_balloon records gift
 * progress or pays 100 coins. The parent is always hidden and a star effect played, even when no
 * branch matched.
 */
using GameUtil;
using UnityEngine;

// 神秘奖励碰撞事件
public class MysteryBoxTrigger : MonoBehaviour
{
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.name.Equals("Player"))
		{
			// The checks read the parent, not this object, so the collider must be a child of the
			// tagged reward.
			if (transform.parent.CompareTag("Scroll1"))
			{
				Player.self.attribute.AddItemCount(1);    
			}
			else if(transform.parent.CompareTag("cyanfushi"))
			{
				GameDataManager.addVal(G_DataType.FUSHI_COUNT, 0 ,1);   
			}
			else if(transform.parent.CompareTag("greendfushi"))
			{
				GameDataManager.addVal(G_DataType.FUSHI_COUNT, 1 ,1);   
			}
			else if(transform.parent.CompareTag("bluefushi"))
			{
				GameDataManager.addVal(G_DataType.FUSHI_COUNT, 2 ,1);  
			}
			else if(transform.parent.CompareTag("redfushi"))
			{
				GameDataManager.addVal(G_DataType.FUSHI_COUNT, 3 ,1);  
			}
			else if(transform.parent.CompareTag("yellowdfushi"))
			{
				GameDataManager.addVal(G_DataType.FUSHI_COUNT, 4 ,1);  
			}
			else if (transform.parent.CompareTag("drop_icon_qq"))
			{
				GameDataManager.addVal(G_DataType.FUSHI_COUNT, (int)FushiType.FUSHI_QQ,1); 
			}
			else if (transform.parent.name.Equals("WaterMelon"))
			{
				// Double coin doubles the payout: a fruitCoinCount of 15 gives 30 coins, shown
				// with the same amount.
				int amount = ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLECOIN) ?
					Player.self.fruitCoinCount * 2 :
					Player.self.fruitCoinCount;
				Player.self.attribute.AddCoin(amount);
				GameConfig.gameInterface.ShowFruitWord(amount);
			}
			else if (transform.parent.name.Equals("map_balloon"))
			{
				// 3.04版本热云后台统计新增热气球框
				bool isHotUpdate =GameDataManager.getCurrentChannel() == GameChannel.Hot;

				// Saves the bought count plus one, for example 1 becomes 2, only while fewer than
				// 2 have been bought and the channel is not Hot. In every other case it pays 100
				// coins instead.
				if (PlayerUtils.GetInt("BigGifts.HadBuyBigGifts", 0) < 2
					&& isHotUpdate == false)//在热云专区下，不保存半价礼包获得信息，确保游戏开始发送礼包页面预加载信息
				{
					PlayerUtils.Save("BigGifts.GetBigGiftInGameLevel", PlayerUtils.GetInt("BigGifts.HadBuyBigGifts", 0)+1);
				}
				else
				{
					Player.self.attribute.AddCoin(100);
					GameConfig.gameInterface.ShowFruitWord(100);
				}
			}
			
			// Hides the whole reward so it can't be collected twice.
			transform.parent.gameObject.SetActive(false);
			Player.self.StartStarEffect();
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		
	}
}
