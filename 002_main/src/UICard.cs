/*
 * Offers the player an equipment card after a mission completes and grants that card's effects
 * when it is put on. While disabled, Update polls UIGameDieOver's mission flag and enables itself.
 * Once enabled, it shows the card panel once, filled with a name and icon for the current hero and
 * openCardId. Card_EquipOn hides the panel, grants the rewards once through RewardManager and
 * charges any expendable rune costs. reset allows the card to be shown again.
 */
using UnityEngine;

public class UICard : MonoBehaviour {
	
	public static UICard self = null;
	public bool Enable = false;
	public float comeOut_delayTime = 3f;
	private float totaltime = 0;
	private bool cardAlreadyHave = false;
	public GameObject Cardsystem;
	/// <summary>
	/// Must hold a valid card index for the current hero before the panel is shown, since it
	/// indexes the UIconfig name and icon tables.
	/// </summary>
	public static int openCardId = -1;

	// Use this for initialization
	void Start () {
		self = this;
	}

	public static void setOpenId(int cardID)
	{
		openCardId = cardID;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Enable)
		{
			bool yaolan = UIGameDieOver.instance.getMissionComplete();
			if(yaolan == true)
			{		
				if (!cardAlreadyHave)
				{
					// The activeSelf check fills and tweens the panel only on the first frame it
					// is shown, not every frame.
					if (Cardsystem.activeSelf == false)
					{ 
						//开启装备查看UI
						Cardsystem.SetActive (true);
						GameObject cardobj = Cardsystem.transform.FindChild("card").gameObject;
						GameObject equipIcon = cardobj.transform.FindChild ("icon").gameObject;		//图标
						
						int hero_ID = DataController.instance.CurSelectRoleIdInUI;	//得到主角ID
						// The same 100 offset as in UIBox maps the role id to the equipment-table
						// hero index.
						int Heroticket_id = hero_ID - 100;	//对应装备文件的英雄类型id
						Cardsystem.transform.FindChild("card/name").GetComponent<UILabel>().text = UIconfig.Equip_name[Heroticket_id,openCardId]; //图标名称
						equipIcon.GetComponent<UISprite>().spriteName = UIconfig.gameAwardIcon1_name[Heroticket_id,openCardId]; //图标名称
						
						TweenScale dhyptween = cardobj.GetComponent<TweenScale> ();
						dhyptween.ResetToBeginning ();
						dhyptween.PlayForward ();
						
					}
				}
			}
			else
			{
				// The flag was cleared, so the component goes back to polling in the else branch
				// below.
				Enable = false;
			}
		}
		else
		{	
			if(UIGameDieOver.instance.getMissionComplete())
			{
				Enable = true;	//激活开启宝箱的功能

			}
		}

	}
	//点击穿上按钮的响应
	public void Card_EquipOn()
	{
		// Guards against a second press granting rewards again; reset clears it.
		if(cardAlreadyHave == false)		//还没有该卡片
		{
			Cardsystem.SetActive(false);
			cardAlreadyHave = true;
			int nowHeroId = DataController.instance.CurSelectRoleIdInUI;
			// Passes the role id as is, without the 100 offset used for the name and icon lookup.
			GetAllReward (nowHeroId,openCardId);	
			UIGameAccount.instance.missionShow ();
			Debug.Log("OK!!!");
		}
	}

	/// <summary>
	/// Deducts costValue of the rune type that equip_des maps to, but only when the condition is
	/// expendable. Other mission types deduct nothing.
	/// </summary>
	private void GetRewardsCost(string equip_des,bool isexpanable,int costValue)
	{

		missionType mission_type2 = UIMissionSystem.instance.getCurrentMissionType (equip_des);  //得到目标信息
		switch (mission_type2)
		{
			case missionType.Mission_Rune_Red: 
			{
				if(isexpanable)
				{
					LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.Red_Rune, -costValue);
				}
			}
			break;
			case missionType.Mission_Rune_Yellow:
			{
				if(isexpanable)
				{
					LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.Yellow_Rune, -costValue);
				}
			}
			break;
			case missionType.Mission_Rune_Blue: 
			{		
				if(isexpanable)
				{
					LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.Blue_Rune, -costValue);
				}
			}
			break;
			case missionType.Mission_Rune_Green: 
			{			
				if(isexpanable)
				{
					LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.Green_Rune, -costValue);
				}
			}
			break;
			case missionType.Mission_Rune_Cyan_blue: 
			{	
				if(isexpanable)
				{
					LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Cyan_Blue_Rune, -costValue);
				}
			}
			break;
		}
	}
	
	private void GetAllReward(int heroID,int Indexid)
	{	
		//如果已经获得过奖励不重复获得
		bool hasGetReward= RewardManager.getInstance().HasGetReward(heroID, Indexid);
		// The reward is recorded as received before anything is granted, so a repeat call for the
		// same hero and card returns here.
		if(hasGetReward)return;
		RewardManager.getInstance().setHasGetReward(heroID, Indexid); 
		
		UIEquipConstruct equip_temp = UIReadData.instance.getCurrentEquipData (heroID, Indexid); //获得当前卡片信息

		UIMissonConstruct mission_cost1 = UIReadData.instance.mission_cons[equip_temp.Conditions[0]-1];
		UIMissonConstruct mission_cost2 = UIReadData.instance.mission_cons[equip_temp.Conditions[1]-1];
		
		string equip_des1 = mission_cost1.mission_Type;
		string equip_des2 = mission_cost2.mission_Type;
		bool iscost1 = mission_cost1.mission_expendable;		//该任务是否消费
		bool iscost2 = mission_cost2.mission_expendable;

		// The cost charged is the mission's total count for that condition id, not its
		// mission_value.
		int costValue1 = LTUIInterface.instance.getMissionTotalNum(equip_temp.Conditions[0]-1);
		int costValue2 = LTUIInterface.instance.getMissionTotalNum(equip_temp.Conditions[1]-1);

		GetRewardsCost(equip_des1,iscost1,costValue1);		//使用符文的扣费功能
		GetRewardsCost(equip_des2,iscost2,costValue2);

		// Each Rewards row is {type, amount}: 1 adds attack, 2 adds max HP, 3 adds to all five
		// SkillCost entries and 4 to all five ToolsTime entries. Any other type is skipped.
		for(int i =0 ; i < equip_temp.Rewards.GetLength(0); i++)  //循环获得奖励
		{
			int reward_state = equip_temp.Rewards[i,0];
			int reward_number = equip_temp.Rewards[i,1];
			switch (reward_state)  //这些数据会存储的
			{
				case 1:  
				{	
					//攻击加成
					UIconfig.EquipAttackAdd[heroID] += reward_number;
					LTUIInterface.instance.setRoleAttack(heroID, UIconfig.EquipAttackAdd);
				}
				break;
				case 2:
				{	
					//生命加成
					LTUIInterface.instance.AddEquipOnMaxHp(heroID, reward_number);
				}
				break;
				case 3: 
				{	
					//技能cd减少加成
					for(int j = 0; j < 5; j ++)
					{
						UIconfig.SkillCost[heroID,j] += reward_number;
					}
					LTUIInterface.instance.setRoleSkillCost(heroID, UIconfig.SkillCost);
				}
				break;
				case 4:
				{	
					//被动技能cd减少加成
					for(int j = 0; j < 5; j ++)
					{	
						UIconfig.ToolsTime[heroID,j] += reward_number;
					}
					LTUIInterface.instance.setRoleToolsTime(heroID, UIconfig.ToolsTime);
				}
				break;
			}
		}
		
	}

	public void reset()
	{
		// Re-enables the card flow and clears cardAlreadyHave, so Update can show the panel again.
		Enable = true;
		cardAlreadyHave = false ;
		totaltime = 0;
	}


}
