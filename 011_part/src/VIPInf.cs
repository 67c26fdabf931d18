using UnityEngine;

public interface VIPInf
{

	//能否购买勇士首充
	bool CanBuyWarriorGift();

	//标记首充礼包购买过
	void MarkBuyWarriorGift();

	//有可能会弹出付费确认框的付费按扭
	void TryShowPaymentNote(UILabel lab,float price);


	//显示下面的时空琴靡光效
	void ShowLuckyComeAni();

	void PlayCheapBuyBtn();//播放超值购买按扭动效
	
	bool isYunYingShang();

}

public enum VipBuff
{
	Coin_Add,//车子的钱币增加
	Score_Add,//车子的分数增加
	Prop_Time_Add,//游戏开始道具持续时间增加
	Free_Restart_Time,//免费重开次数
	Free_Lottery_Time,//免费抽奖
}
