/*
 * One row of the exchange list. bindData stores the ExchangeItem, shows the reward's name and the
 * icons of the cost item and the reward, then calls Refresh. Refresh draws a bar of owned cost
 * items against the required amount. View spends the cost items for one reward and asks ExchangeUI
 * to rebind every row. Refresh and View rely on bindItem and reward, so bindData must run first.
 */
using UnityEngine;

public class ExchangeItemUI : MonoBehaviour {
	private ExchangeItem bindItem;
	public UILabel labName;
	public UISprite spLogo;
	public UISprite spRewardLogo;
	public UILabel labProgress;
	public UISprite spProgress;
	public UIButton btnExchange;
	public UILabel labButton;

	private Item reward;
	
	public void bindData( ExchangeItem data){
		bindItem = data;
		Item cost = ItemManager.instance.GetItem( data.itemId );
		reward=ItemManager.instance.GetItem( data.rewardItemId );

		labName.text = reward.name;
		spLogo.spriteName=cost.spriteName;
		spRewardLogo.spriteName = reward.spriteName;

		Refresh ();
	}
	
	public void Refresh(){
		// Only weapon rewards change the button label. Other rewards keep whatever label the row
		// already shows.
		if (reward.tag.Equals ("weapon", System.StringComparison.OrdinalIgnoreCase)) {
			if (reward.Count > 0)
				labButton.text="已拥有";
			else labButton.text="兑换";
		}
		Item cost = ItemManager.instance.GetItem( bindItem.itemId );
		// The bar's x scale is owned divided by required, capped at 1. For example, 15 of 20 gives
		// 0.75 and 30 of 20 gives 1.
		spProgress.transform.localScale = new Vector3( Mathf.Min(1f, cost.Count*1f/bindItem.amount), 1f, 1f);
		labProgress.text = cost.Count+"/"+bindItem.amount;
	}

	/// <summary>
	/// View this instance.
	/// </summary>
	public void View(){
		if (reward.tag.Equals ("weapon", System.StringComparison.OrdinalIgnoreCase)) {
			if (reward.Count > 0) {
				UIManager.instance.showAlertTip ("已拥有");
				return; //装备不可兑换
			} 		
		}

		
		Item item = ItemManager.instance.GetItem( bindItem.itemId );
		// The check is at least the required amount. Exactly the amount is spent, and one reward
		// is added.
		if( item.Count >= bindItem.amount ){
			ItemManager.instance.UseItem( bindItem.itemId , bindItem.amount  );
			ItemManager.instance.AddItem(bindItem.rewardItemId, 1);
			ExchangeUI.instance.Refresh();
		}else{
			UIManager.instance.showAlertTip("数量不足");
		}
	}
	
}
