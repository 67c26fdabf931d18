/*
 * Runs a mystery-box opening sequence in two UI layouts and credits the rolled rewards.
 * StartOpenBox resets the box and plays its drop tween. MysteryDropDownOver then waits
 * drop_delayTime and sets the acceleration. While Enable is true, Update spins the box up past
 * rotateMax_Speedz, slows it to zero and plays the open clip. Once that clip stops, Update calls
 * TimeToOpenBox. TimeToOpenBox rolls two reward slots with GetOpenBoxData, shows one or two gift
 * effects and adds rune rewards. It then advances the hero's mission slots through RefreshOpenBox
 * and starts the BoxQuit tween. Coin rewards are credited afterwards by Update through
 * SaveRewards.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Serializable, so Unity shows and saves this group of fields in the inspector as one nested
/// entry.
/// </summary>
[System.Serializable]
public class WeaponInfo
{
	public GameObject rlContent;
	public UISprite spLogo;
	public UILabel labName;
	public UISprite weaponLevel;
}

/// <summary>
/// Serializable field group for one skill button, edited in the inspector as one entry.
/// </summary>
[System.Serializable]
public class SkillButtonItem
{
	public UIButton btnSkill;
	public UISprite spLogo;
	public UILabel labName;
}



public class UIBox : UIBoxConfig
{	
	/// <summary>
	/// Set in Start, so it stays null until this component has started.
	/// </summary>
	public static UIBox instance = null;
	/// <summary>
	/// Becomes true once rotateSpeedz passes rotateMax_Speedz; from then on Update decelerates
	/// instead of accelerating.
	/// </summary>
	private bool turnBack = false;
	public bool Enable = false;
	private Transform trans_;
	public GameObject[] Gift;
	public GameObject giftParticle;
	public GameObject Box;
	public float rotateAz = 0.0f;
	public float rotateSpeedz = 1.0f;
	public float rotateMax_Speedz = 2f;
	public GameObject Cardsystem;
	public Texture[] giftIcon;
	/// <summary>
	/// Two reward slots, indexed [slot, 0] for the reward type and [slot, 1] for the amount; filled
	/// by GetOpenBoxData.
	/// </summary>
	private int[,] rewards = new int[2,2];
	private bool missionComplate = false;
	/// <summary>
	/// Gift effect object per reward slot; slot 1 is null when only one reward was shown.
	/// </summary>
	private GameObject[] Open_BoxObj = new GameObject[2];
	public float drop_delayTime = 1;	//宝箱掉落后停留的时间，用于和宝箱掉落透明化处理对应
	private bool BoxOPened = false;
	void Start()
	{
		// Stops the box animation so the open clip does not play before the spin finishes.
		instance = this;
		trans_ = gameObject.transform;
		giftParticle.SetActive(true);
		trans_.gameObject.animation.Stop();
	}
	void Update () 
	{
		if(Enable)
		{	
			// With max 2 and start speed 1, a rotateAz of 500 and a 0.016 s frame adds 8, so the
			// reversal happens on the first accelerating frame.
			if(rotateMax_Speedz < rotateSpeedz)
			{
				turnBack = true;
			}
			if(turnBack == true)
			{
				rotateSpeedz -= rotateAz * Time.deltaTime;
				// True on a frame after the speed-zero branch below has reset both values and
				// OpenBox's clip has finished. TimeToOpenBox sets the speed back to 1, so this
				// branch runs once per opening.
				if(rotateAz == 0 && rotateSpeedz == 0 && trans_.gameObject.animation.IsPlaying("itm_MysteryBoxOPEN") == false)
				{
					TimeToOpenBox(); //播放打开特效 
					for(int i = 0 ; i < Open_BoxObj.Length ; i++)
					{
						if(Open_BoxObj[i]!= null)
						{
							// Looks up the matching background next to the effect, for example i =
							// 0 gives "libao1_bg". It grows from the 1 that TimeToOpenBox set to
							// 1.2 over 0.2 s.
							GameObject tubiao =  Open_BoxObj [i].gameObject.transform.parent.FindChild ("libao"+(i+1)+"_bg").gameObject;
							TweenScale.Begin(tubiao,0.2f,Vector3.one *1.2f);
							Open_BoxObj[i].animation.playAutomatically = true;
							Open_BoxObj[i].animation.Play();
						}
					}
									
					// Only type 0 (coin) slots are credited here; non-zero types were already
					// added inside TimeToOpenBox. SaveRewards ignores amounts of 0 or less.
					if(rewards[0,0] == 0) SaveRewards (rewards[0,0],rewards[0,1]);
					if(rewards[1,0] == 0) SaveRewards (rewards[1,0],rewards[1,1]);

					Box.transform.parent.parent.gameObject.SetActive(false);
					
				}
				// Reached when deceleration overshoots to zero or below. The rotation is snapped,
				// both speeds are zeroed so this branch runs once, and the open clip starts.
				if(rotateSpeedz<=0 && rotateAz >0)
				{
					Box.transform.localRotation = Quaternion.Euler(340,0,0);
					rotateSpeedz = 0;
					rotateAz = 0;
					OpenBox();			//宝箱掉落
				}
			}
			else
			{
				rotateSpeedz += rotateAz * Time.deltaTime;
			}
			// Rotation is applied per frame, not scaled by deltaTime, so spin rate depends on
			// frame rate.
			gameObject.transform.Rotate(Vector3.up * rotateSpeedz);
		}
		
	}
	
	/// <summary>
	/// Adds number units of the currency mapped from type (0 coin, 1–5 runes); other types do
	/// nothing.
	/// </summary>
	void SaveRewards(int type, int number)
	{
		if(number<=0) return;
		switch (type)
		{
		case 0 :
			LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Coin,number);
			break;
		case 1 :
			LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Cyan_Blue_Rune,number);
			break;
		case 2 :
			LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Red_Rune,number);
			break;
		case 3 :
			LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Green_Rune,number);
			break;
		case 4 :
			LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Blue_Rune,number);
			break;
		case 5 :
			LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Yellow_Rune,number);
			break;
		}
	}

	void TimeToOpenBox()   //打开宝箱
	{
		// Resets the speed to 1 so the open condition in Update (speed == 0) does not fire again.
		// The box then keeps turning slowly.
		BoxOPened = true;
		rotateSpeedz = 1;
		GameObject BoxQuitObj = null;
		// Rolls both slots again; this replaces whatever rewards held before.
		rewards = GetOpenBoxData ();    //得到奖励
		// Both slots have an amount, so the two-item layout Gift[1] is used. Each slot's icon is
		// giftIcon indexed by its reward type.
		if(rewards[0,1] > 0 && rewards[1,1] > 0)	//前后都有奖励
		{
			Gift[1].SetActive(true);
			Gift[1].transform.FindChild("libao1_bg").localScale = Vector3.one;
			Open_BoxObj[0] = Gift[1].transform.FindChild("Libao1").gameObject;     //找到特效模型
			(Open_BoxObj[0].transform.FindChild("Plane")).renderer.material.mainTexture = giftIcon[rewards[0,0]];
			(Open_BoxObj[0].transform.FindChild("value")).GetComponent<UILabel>().text = ""+rewards[0,1]; //图片和数量显示
			Open_BoxObj[0].SetActive(true);	//激活特效

			Gift[1].transform.FindChild("libao2_bg").localScale = Vector3.one;
			Open_BoxObj[1] = Gift[1].transform.FindChild("Libao2").gameObject;     //找到特效模型
			(Open_BoxObj[1].transform.FindChild("Plane")).renderer.material.mainTexture = giftIcon[rewards[1,0]];
			(Open_BoxObj[1].transform.FindChild("value")).GetComponent<UILabel>().text = ""+rewards[1,1]; //图片和数量显示
			Open_BoxObj[1].SetActive(true);	//激活特效

			BoxQuitObj = Gift[1];
		}
		else if(rewards[0,1] > 0 || rewards[1,1] > 0) //前或后有奖励
		{
			Gift[0].SetActive(true);
			Gift[0].transform.FindChild("libao1_bg").localScale = Vector3.one;
			Open_BoxObj[0] = Gift[0].transform.FindChild("Libao1").gameObject;     //找到特效模型
			if(rewards[0,1] > 0)
			{
				(Open_BoxObj[0].transform.FindChild("Plane")).renderer.material.mainTexture = giftIcon[rewards[0,0]];
				(Open_BoxObj[0].transform.FindChild("value")).GetComponent<UILabel>().text = ""+rewards[0,1]; //图片和数量显示
			}
			else
			{
				(Open_BoxObj[0].transform.FindChild("Plane")).renderer.material.mainTexture = giftIcon[rewards[1,0]];
				(Open_BoxObj[0].transform.FindChild("value")).GetComponent<UILabel>().text = ""+rewards[1,1]; //图片和数量显示
			}
			
			Open_BoxObj[0].SetActive(true);	//激活特效	
			Open_BoxObj[1] = null;
			BoxQuitObj = Gift[0];
		}

		// Credits slot 0 when it is a non-coin reward; coin rewards are left to Update.
		if(rewards[0,0] != 0 && rewards[0,1] > 0 )
		{
		switch (rewards [0, 0])
			{
			case 1:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Red_Rune,rewards [0, 1]);
				}
				break;
			case 2:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Yellow_Rune,rewards [0, 1]);
				}
				break;
			case 3:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Green_Rune,rewards [0, 1]);
				}
				break;
			case 4:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Blue_Rune,rewards [0, 1]);
				}
				break;
			case 5:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Cyan_Blue_Rune,rewards [0, 1]);
				}
				break;
			}
		}

		// Same crediting for slot 1.
		if(rewards[1,0] != 0 && rewards[1,1] > 0 )
		{
			switch (rewards [1, 0])
			{
			case 1:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Red_Rune,rewards [1, 1]);
					break;
				}
			case 2:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Yellow_Rune,rewards [1, 1]);
					break;
				}
			case 3:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Green_Rune,rewards [1, 1]);
					break;
				}
			case 4:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Blue_Rune,rewards [1, 1]);
					break;
				}
			case 5:
				{
				LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Cyan_Blue_Rune,rewards [1, 1]);
					break;
				}
			}
		}

		// Runs after the rewards are added, so rune amounts just granted count toward the mission
		// checks.
		RefreshOpenBox();
		StartCoroutine (BoxQuit (BoxQuitObj));		//调用沉箱消失协程

	}

	public bool getMissionComplete()
	{
		return missionComplate;
	}

	public void setMissionComplete(bool iscomplete)
	{
		missionComplate = iscomplete;
	}

	//得到宝箱奖励（计算开出来的东西）
	private int[,] GetOpenBoxData()
	{
		int[,] awardsGoods = new int[2,2];
		// The tier search below picks the first entry in BoxNumberopen that is at least this
		// count. If none qualifies, tier 0 is used and the count is left unchanged.
		int boxNumber = LTUIInterface.instance.getBaoxiangNum ();
		int index = 0;
		int goodsId = 0;
		int goodsId2 = 0;
		
		for(int j = 0; j < BoxOpenRateMsg.instance.BoxNumberopen.Length; j++)
		{
			if(boxNumber <= BoxOpenRateMsg.instance.BoxNumberopen[j])
			{
				index = j;
				LTUIInterface.instance.setBaoxiangNum(-boxNumber);
				break;
			}
		}
		
		int totalRate = 0;
		// Int Random.Range excludes the upper bound, so each roll is 1 to 100.
		int random = Random.Range (1, 101);
		int random2 = Random.Range (1, 101);

		// Cumulative pick over the 16 weights of slot 0 for this tier; the first j with roll <
		// running total wins. For example, weights 10, 20 and a roll of 15 give j = 1, which is 50
		// coins. A roll equal to a running total goes on to the next item. If no total exceeds the
		// roll, goodsId stays 0 and the slot gets nothing.
		for(int j = 0; j <= 15; j++)
		{
			totalRate += BoxOpenRateMsg.instance.BoxOpenRate[0, index, j];
			
			if(random < totalRate)
			{
				goodsId = j;
				break;
			}
		}
		
		totalRate = 0;
		
		// Same cumulative pick for slot 1, using its own roll and weight row.
		for(int j = 0; j <= 15; j++)
		{
			totalRate += BoxOpenRateMsg.instance.BoxOpenRate[1, index, j];
			
			if(random2 < totalRate)
			{
				goodsId2 = j;
				break;
			}
		}
		int[] temp = new int[2];
		int[] temp2 = new int[2];

		temp = getBoxReward (goodsId);
		temp2 = getBoxReward (goodsId2);

		awardsGoods[0,0] = temp[0];
		awardsGoods[0,1] = temp[1];
		awardsGoods[1,0] = temp2[0];
		awardsGoods[1,1] = temp2[1];
		
		return awardsGoods;
	}

	/// <summary>
	/// Maps an item id to {type, amount}. Ids 1–5 give type 0 coins (50, 100, 200, 500, 1000). Ids
	/// 6–15 come in pairs giving types 1–5 with amount 1 or 2; for example, 9 gives 9+1-8 = 2 of
	/// type 2. Any other id gives {0, 0}.
	/// </summary>
	private int[] getBoxReward(int goodsId)
	{	
		int[] awardsGoods = new int[2];
		switch(goodsId)
		{
		case 1:
			awardsGoods[1] = 50;			
			awardsGoods[0] = 0;//金币
			break;
		case 2:
			awardsGoods[1] = 100;			
			awardsGoods[0] = 0;
			break;
		case 3:
			awardsGoods[1] = 200;			
			awardsGoods[0] = 0;
			break;
		case 4:
			awardsGoods[1] = 500;			
			awardsGoods[0] = 0;
			break;
		case 5:
			awardsGoods[1] = 1000;			
			awardsGoods[0] = 0;
			break;
		case 6:
			awardsGoods[1] = goodsId+1-6;
			awardsGoods[0] = 1;
			break;
		case 7:
			awardsGoods[1] = goodsId+1-6;
			awardsGoods[0] = 1;
			break;
		case 8:
			awardsGoods[1] = goodsId+1-8;
			awardsGoods[0] = 2;
			break;
		case 9:
			awardsGoods[1] = goodsId+1-8;
			awardsGoods[0] = 2;
			break;
		case 10:
			awardsGoods[1] = goodsId+1-10;
			awardsGoods[0] = 3;
			break;
		case 11:
			awardsGoods[1] = goodsId+1-10;
			awardsGoods[0] = 3;
			break;
		case 12:
			awardsGoods[1] = goodsId+1-12;
			awardsGoods[0] = 4;
			break;
		case 13:
			awardsGoods[1] = goodsId+1-12;
			awardsGoods[0] = 4;
			break;
		case 14:
			awardsGoods[1] = goodsId+1-14;
			awardsGoods[0] = 5;
			break;
		case 15:
			awardsGoods[1] = goodsId+1-14;
			awardsGoods[0] = 5;
			break;
		}
		return awardsGoods;
	}

	private void RefreshOpenBox()
	{
		int hero_ID = DataController.instance.CurSelectRoleIdInUI;	//得到主角ID
		// Hero ids are offset by 100 from the equipment-table hero index.
		int Heroticket_id = hero_ID - 100;		//对应装备文件的英雄类型id
		int index = 0;
		
		//得到第一个未解锁的任务栏id（0-5)
		UIStateSet _state = LTUIInterface.instance.getMissionState (Heroticket_id, index);
		// Skips the leading completed slots. After slot 5 is complete, index becomes 6 and the
		// method returns.
		while(_state == UIStateSet.Complete && index <=5)
		{
			index ++;
			_state = LTUIInterface.instance.getMissionState (Heroticket_id, index);
		}

		if(index > 5)		//第6个任务已经解锁
		{
			return;
		}
		
		// Slots are checked in order. Completing slot i opens slot i+1, which this same loop then
		// checks, so several slots can complete in one call.
		for(int i = index ; i <=5; i ++)		//遍历任务栏
		{	
			_state = LTUIInterface.instance.getMissionState (Heroticket_id, i);
			
			if(_state == UIStateSet.Complete)
			{
				continue;
			}
			
			UIEquipConstruct equip_temp = UIReadData.instance.getCurrentEquipData (Heroticket_id, i); //获得当前卡片信息
			// Each condition counts as met if it was stored as met before or the mission system
			// reports it now. Conditions are 1-based ids into mission_cons.
			bool _condition1 = LTUIInterface.instance.getMissionConditionComplete (Heroticket_id,i,0) || UIMissionSystem.instance.checkMissionState (Heroticket_id,equip_temp.Conditions[0]-1);
			bool _condition2 = LTUIInterface.instance.getMissionConditionComplete (Heroticket_id,i,1) || UIMissionSystem.instance.checkMissionState (Heroticket_id,equip_temp.Conditions[1]-1);
			
			bool iscost1 = UIReadData.instance.mission_cons[equip_temp.Conditions[0]-1].mission_expendable;		//该任务是否消费
			bool iscost2 = UIReadData.instance.mission_cons[equip_temp.Conditions[1]-1].mission_expendable;
			
			// Non-expendable conditions are stored as met so they stay satisfied later; expendable
			// ones are only charged once both are met.
			if(iscost1 == false && _condition1 == true)
			{
				LTUIInterface.instance.SetMissionConditionComplete (Heroticket_id,i,0,true);
			}
			if(iscost2 == false && _condition2 == true)
			{
				LTUIInterface.instance.SetMissionConditionComplete (Heroticket_id,i,1,true);
			}
			
			if(_condition1 == true && _condition2 == true)			//更新任务开启状态
			{
				missionType iscost_type = missionType.Mission_Null;
				string iscost_templet;
				int iscost_count = 0;
				
				// If both conditions are expendable, the first cost is deducted inside the second
				// branch before its values are overwritten. If neither is, the deduction below
				// runs with Mission_Null and 0.
				if(iscost1 == true)
				{
					iscost_templet = UIReadData.instance.mission_cons[equip_temp.Conditions[0]-1].mission_Type;
					iscost_type = UIMissionSystem.instance.getCurrentMissionType (iscost_templet);
					iscost_count = UIReadData.instance.mission_cons[equip_temp.Conditions[0]-1].mission_value;
				}
				if(iscost2 == true)
				{
					if(iscost1 == true)
					{
						LTUIInterface.instance.reduceCurrentMissionTypeValue (Heroticket_id,iscost_type,iscost_count);
					}
					iscost_templet = UIReadData.instance.mission_cons[equip_temp.Conditions[1]-1].mission_Type;
					iscost_type = UIMissionSystem.instance.getCurrentMissionType (iscost_templet);
					iscost_count = UIReadData.instance.mission_cons[equip_temp.Conditions[1]-1].mission_value;
				}
				
				LTUIInterface.instance.reduceCurrentMissionTypeValue (Heroticket_id,iscost_type,iscost_count);		//扣除消费
				LTUIInterface.instance.setMissionState (Heroticket_id,i,UIStateSet.Complete);						//设置完成
				
				// Raises the flag that getMissionComplete exposes.
				setMissionComplete (true);			//设置是否要开宝箱
				if(i < 5)
				{
				LTUIInterface.instance.setMissionState (Heroticket_id,i+1,UIStateSet.Open);							//开启下一个解锁栏
				}
				continue;
			}
		}
		
	}

	public GameObject[] getOpen_BoxObj()
	{
		return Open_BoxObj;
	}

	IEnumerator BoxQuit(GameObject box)
	{
		// Plays the open clip backwards, then shrinks the box's parent and moves it down over 0.5
		// s.
		PlayBoxAnimation (false);
		TweenPosition.Begin(Box.transform.parent.gameObject,0.5f,new Vector3(0,-350,0));
		TweenScale.Begin(Box.transform.parent.gameObject,0.5f,new Vector3(0.01f,0.01f,0.01f));
		// Waits just past the 0.5 s tweens before moving the box itself to y = 450. StartOpenBox
		// restores the parent's scale and position for the next run.
		yield return new WaitForSeconds (0.55f);
		Box.transform.localPosition = new Vector3(0,450,0);
	}

	//开箱子的初始化（激活箱子，转速初始化，掉落位置设置等）
	public void StartOpenBox()
	{
		Box.transform.parent.localScale = Vector3.one;
		Box.transform.parent.localPosition = Vector3.zero;
		giftParticle.SetActive(true);
		rotateAz = 0;
		rotateSpeedz = 1;
		turnBack = false;
		Box.SetActive(true);
		Box.animation.Stop ();
		//关闭上次的特效
		for(int i = 0 ; i < Open_BoxObj.Length ; i++)
		{
			if(Open_BoxObj[i]!= null)
			{
					Open_BoxObj[i].animation.playAutomatically = false;
					Open_BoxObj[i].animation.Stop();
			}
		}
		for(int i = 0 ; i < Gift.Length; i++)
		{
			Gift[i].SetActive(false);
		}
		
		Box.transform.parent.parent.gameObject.SetActive(true);
		
		Box.GetComponent<TweenPosition> ().ResetToBeginning ();
		Box.GetComponent<TweenPosition> ().PlayForward ();	
	}

	public void MysteryDropDownOver() //宝箱下来转动检测
	{
		// Started by string name, so StopCoroutine("MysteryBoxWaitFor") can cancel the pending
		// spin-up.
		StartCoroutine ("MysteryBoxWaitFor");
	}

	IEnumerator MysteryBoxWaitFor()		//延迟开箱功能
	{
		yield return new WaitForSeconds (drop_delayTime);
		// A non-zero acceleration is what starts the spin-up in Update.
		rotateAz = 500;
	}

	public void OpenBox()	//打开宝箱
	{
		// Clears the flag that TimeToOpenBox sets, then plays the open clip forward.
		BoxOPened = false;
		PlayBoxAnimation (true);	
	}

	public void PlayBoxAnimation(bool reverse)
	{
		// true plays the clip forward from time 0 at speed 1; false starts at the clip's end at
		// speed -1, so it plays backwards to the closed pose.
		float playSpeed = reverse ? 1 : -1;

		Box.animation ["itm_MysteryBoxOPEN"].speed = -1f;
		float time = reverse ? 0f : Box.animation ["itm_MysteryBoxOPEN"].length;
		Box.animation ["itm_MysteryBoxOPEN"].time = time;
		Box.animation ["itm_MysteryBoxOPEN"].speed = playSpeed;

		Box.animation.Play ("itm_MysteryBoxOPEN");
	}

}
