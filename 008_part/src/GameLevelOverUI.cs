/*
 * Drives the level results panel: Show picks the level's data, and checkResult and CheckStar turn
 * the end-of-run values in GameDataManager into a win flag and a star count, then write progress
 * back. Refresh fills the labels, the star reward grid and the drop list. On a win, star
 * animations play one after another through onAnimaEvent; after the last one, checkNeedShowReward
 * gathers the uncollected star-tier rewards and opens LevelOverRewardUI, whose close callback
 * leads back into checkNeedShowReward and then on to the VIP reward and the training exp panel.
 * isLocked keeps OnClose from leaving while that chain runs, and EndAnima sets isEnd so late
 * animation callbacks are ignored. Every button path ends in DealReStart or DealNextLevel, which
 * hide the panel and hand control to the level interface.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameLevelOverUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static Show and the animation callbacks reach the panel only through this
    /// reference.
    /// </summary>
    static public GameLevelOverUI instance;
    private const string Name = "GameLevelOverPanel";
	public UIAtlas		AtlasDownload;
	public UIAtlas		AtlasArmorHero;

    /// <summary>
    /// Widget references for the whole panel, filled in the inspector or by the AutoFit context
    /// menu.
    /// </summary>
    public GameOverUIInfo mUI = null;
	
	/// <summary>
	/// True from the first star animation until the star rewards are shown or found empty; while
	/// true, OnClose returns without doing anything.
	/// </summary>
	bool isLocked = false ;
	/// <summary>
	/// Set by EndAnima so that animation callbacks arriving after the panel closes do nothing;
	/// Refresh clears it for the next showing.
	/// </summary>
	bool isEnd = false;
	
	public GameObject starEffectModel;
	
	
	public UILabel vipLabel;
	
	public UILabel labPayAnnotate ;
	/// <summary>
	/// Zero-based star tier whose reward checkNeedShowReward looks at next; onAnimaEvent resets it
	/// to 0 before the first check.
	/// </summary>
	int nextRewarAnimaIndex = 0;
	/// <summary>
	/// Reused list of drops for the reward panel being shown; it stays null until
	/// checkNeedShowReward first runs, and PlayGetVIPReward branches on that.
	/// </summary>
	List<DropItem> rewardItems = null;
	
	public List<LTAnimation> starAnimas;
	/// <summary>
	/// One-based number of the star whose intro animation is playing, or -1 when no star animation
	/// is pending.
	/// </summary>
	int nextStar;
	/// <summary>
	/// Stars earned this run, from 0 on a failure up to 3; forced-click levels (id below -1) are
	/// set to 3.
	/// </summary>
	int curLevelStar;
	
	public GameObject LayerVIP;
	
	private LittleLevelData data = null;
	
	/// <summary>
	/// 用户当前关卡ID编号
	/// </summary>
	private int curLevelId = 0;
	/// <summary>
	/// Win flag from END_RESULT; it picks the button texts, the title art, the music and whether
	/// any star reward is given.
	/// </summary>
	private bool result = false;

    private bool isAlreadyComplete;
    /// <summary>
    /// When true, RefreshVIPPanel goes on to play the VIP reward, but only if the player already
    /// has a VIP level.
    /// </summary>
    private bool showPlayVIPReward;

    void Awake()
    {
        instance = this;
		// Every star animation reports to onAnimaEvent, which chains the next star and the reward
		// step.
		for(int i=0;i<starAnimas.Count;i++)
			starAnimas[i].callback += onAnimaEvent;
	}
	
	void OnEnable()
	{
		// Price of the VIP level one above the current one, shown on the buy button.
		int needVip=VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel()+1).price;
		vipLabel.text = needVip+"元 购买";
		
		if(labPayAnnotate != null)
			labPayAnnotate.gameObject.SetActive(false);
	}
	
	public static void Show()
	{		
		UIManager.instance.ShowPanel(Name);
		instance.showPlayVIPReward = false;

		// When the SDK reports UseValidateUI, the whole VIP layer stays hidden.
		if(AldeniaManager.instance.aldeniaSDK.UseValidateUI()) {
			instance.LayerVIP.SetActive(false);
		}else{
			instance.LayerVIP.SetActive(true);
		}
		instance.Refresh();

        // Runs after Refresh because curLevelStar is only set there; exclusive levels with at
        // least one star are passed to CallarixUI.
        if (GameDataManager.getVali(G_DataType.EXCLUSIVE) > 0 && instance.curLevelStar > 0)
        {
            CallarixUI.gameOverSave(instance.curLevelId);
        }
	}
	
	private void Refresh()
	{
		isEnd = false;

        if (VipManager.instance.hasNextLevel())
        {
            // A payment note is only offered while a higher VIP level exists.
            ModelLevel_ReadDatas.self.Data_interface.getInterface().TryShowPaymentNote(labPayAnnotate, 0);
        }
        else
        {
            labPayAnnotate.gameObject.SetActive(false);
        }
		
        // LEVEL_ID is stored one lower than curLevelId, so the exclusive list is indexed with
        // curLevelId - 1: a stored 4 gives level 5 and exclusive entry 4.
        curLevelId = GameDataManager.getVali(G_DataType.LEVEL_ID) + 1;
		int isExclusive = GameDataManager.getVali(G_DataType.EXCLUSIVE);
		
		if(isExclusive>0)
        data = Callarix_ReadDatas.self.exclusiveLevelData[curLevelId-1];
        else
        data = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(curLevelId);

		
		// Must come before the labels and reward widgets below, because it sets result,
		// curLevelStar and data.Star, which they read.
		checkResult();

        ModelLevel_ReadDatas.self.Data_interface.getInterface().OnLevelResult(result);

        // 显示积分加成的提示
        Invoke("ShowCoinAddAlertTip", 0.2f);

		int score = GameDataManager.getVali(G_DataType.SCORE_NUM,0);
        mUI.labScore.text = score + "";
		
		int s = GameDataManager.getVali(G_DataType.SCORE_NUM,1);
        mUI.labScoreAdd.text = "分数加成 " + s;
		
		// Positive ids get the normal button row; zero and negative ids (the special and
		// forced-click levels) get the special row.
		bool isNormalButton = data.id > 0;
        mUI.buttonNormal.SetActive(isNormalButton);
        mUI.buttonSpecial.SetActive(!isNormalButton);
        mUI.labLeftButton.text = result && curLevelStar == 3 ? "精英训练" : "重新挑战";
        mUI.labRightButton.text = result ? "下一关" : "精英训练";
		
		int rewardCount = data.levelRewardIds.Count;
		DropItem drop;
		LevelRewardForStarItemUI uiItem;
		Item item;
		// Row j lists the rewards of tiers 0 to j, so each tier's slot shows in its own row and in
		// every row after it. With three tiers, row 0 shows slot 0, row 1 shows slots 0 and 1, and
		// row 2 shows all three. Each slot shows only the first drop of tier i.
		for (int i = 0; i < mUI.mRewardUI.items[0].items.Count; i++)
		{
			for (int j = 0; j<rewardCount; j++)
			{
				uiItem = mUI.mRewardUI.items[j].items[i];
				if(j>=i && i<rewardCount)
				{
					List<int> row = data.levelRewardIds[i];
					drop = ModelLevel_ReadDatas.Alldata.DropLists[row[0]];
					item = ItemManager.instance.GetItem(drop.Item_ID);
					
					uiItem.rlContent.SetActive(true);
					// These three item ids take their sprites from AtlasDownload, and every other
					// item uses AtlasArmorHero.
					if(1320 == item.itemId || 1321 == item.itemId || 1322 == item.itemId )
						uiItem.spLogo.atlas = AtlasDownload;
					else
						uiItem.spLogo.atlas = AtlasArmorHero;
					uiItem.spLogo.spriteName = item.spriteName; 
					uiItem.labNums.text = "X"+drop.Item_num;
				}else{
					uiItem.rlContent.SetActive(false);
				}
				
			}
		}
		for (int i= 0; i<rewardCount; i++)
		{
			LevelRewardForStarUI cellReward = mUI.mRewardUI.items[i];
			// data.Star already holds this run's stars here. With 3 stars, rows 0 and 1 are marked
			// reached at once, while the last row is left for ShowReward to animate. For negative
			// level ids, every row except the last is marked.
			if( data.Star > i+1 || (data.id < 0 && i != rewardCount-1) )
			{
				cellReward.spState.gameObject.SetActive(true);
				cellReward.spState.spriteName = "reached";
				cellReward.spState.MakePixelPerfect();
			}else
			
				cellReward.spState.gameObject.SetActive(false);
		}
		
		RefreshReward();
		
		RefreshVIPPanel();

	}

    public void CheckStar()
    {
        // 显示五星好评界面
        ShowCommentView();
        int endLiveBones = GameDataManager.getVali(G_DataType.END_LIVE_BONES);

        // levelConditionsIds hold life-count thresholds; comparing the first two tells whether
        // they rise or fall.
        List<int> targets = data.levelConditionsIds;
        LevelConditions c1;
        LevelConditions c2;
        c1 = ModelLevel_ReadDatas.Alldata.conditions[targets[0]];
        c2 = ModelLevel_ReadDatas.Alldata.conditions[targets[1]];
        bool condition1IsBigger = c1.Condition_Value < c2.Condition_Value;

        nextStar = -1;
        //	设置当前关卡星级
        curLevelStar = condition1IsBigger ? 0 : 3;

        // 失败时星星取为0
        if (endLiveBones < 0)
            curLevelStar = 0;
        else{
            // Rising example with thresholds 1, 3 and 5 and 4 lives left: 4>=1 gives 1, 4>=3 gives
            // 2, and 4>=5 fails, so the result is 2 stars. Falling example with targets 5, 3 and 1
            // and 4 lives left: 4>1 gives 2, 4>3 gives 1, and 4>5 stops, so the result is 1 star.
            for (int i = 0; i < targets.Count; i++)
            {
                if (condition1IsBigger)
                {
                    c2 = ModelLevel_ReadDatas.Alldata.conditions[targets[i]];
                    if (endLiveBones >= c2.Condition_Value)
                    {
                        curLevelStar++;
                    }else{
                        break;
                    }
                }else
                {
                    c2 = ModelLevel_ReadDatas.Alldata.conditions[targets[(2 - i)]];
                    if (endLiveBones > c2.Condition_Value)
                    {
                        curLevelStar--;
                    }else{
                        break;
                    }
                }
            }

            // A win always earns at least one star.
            if (curLevelStar <= 0)
                curLevelStar = 1;
        }

        //	获得当前星级
        int bstar = data.Star;

		
		
        // Only the improvement over the saved best is added to the global star total and flown.
        // Exclusive levels never change their saved star count here.
        if (curLevelStar > bstar)
        {
            if(GameDataManager.getVali(G_DataType.EXCLUSIVE)==0){

				ModelLevel_ReadDatas.self.Data_interface.AddStars((curLevelStar - bstar));

	            if (ModelLevel_Gamelevel.self != null)
				{
					ModelLevel_ReadDatas.self.Data_interface.getInterface().SetNeedFlyStarNum(curLevelStar - bstar);
	            }

				data.Star = curLevelStar;
			}
        }else
        	if(bstar<-1) data.Star = 0;
        
        // Forced-click levels (id below -1) always report 3 stars to CUR_STARS.
        int curStar=data.id<-1?3:data.Star;        
        GameDataManager.setVal(G_DataType.CUR_STARS, curStar);
    }

    private void checkResult()
    {
        // Reset on every result; it is set again only when this win opens a level that was closed.
        ModelLevel_Gamelevel.self.showScrollAnima = false;
		
		if (GameDataManager.getVali(G_DataType.END_RESULT) > 0)
		{
            // Run first so that data.Star and curLevelStar are updated before the level is marked
            // complete.
            CheckStar();
			
			result=true;
			LittleLevelData ldata;
			if (GameDataManager.getVali(G_DataType.EXCLUSIVE) > 0)
			{
	            ldata = Callarix_ReadDatas.self.exclusiveLevelData[curLevelId - 1];
			}
			else
			{
	            ldata = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(curLevelId);
            	// Read before LevelStatue is overwritten, so it records whether the level was
            	// already complete before this win.
            	isAlreadyComplete = ldata.LevelStatue == LockState.Complete;
	            ldata.LevelStatue = LockState.Complete;
			}

            int unlockLevelId = curLevelId + 1;

			if(GameDataManager.getVali(G_DataType.EXCLUSIVE) == 0){
	            ldata = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(unlockLevelId);

	            // Only a closed next level changes state. It becomes Lock if the player's total
	            // stars are below its opening condition, otherwise Open.
	            if (ldata != null && ldata.LevelStatue == LockState.Close)
	            {
	                ModelLevel_Gamelevel.self.showScrollAnima = true;
	                if(ModelLevel_ReadDatas.self.Data_interface.GetGameStars() < ldata.levelOpenCondition)
	                    ldata.LevelStatue=LockState.Lock;
					else
				        ldata.LevelStatue=LockState.Open;
				}
			}
			
		}else
		{
            GameDataManager.setVal(G_DataType.CUR_STARS, 0);
            curLevelStar = 0;
            isAlreadyComplete = false;
			result=false;
	        AldeniaManager.instance.aldeniaSDK.ShowInitAdBuyPosition(5);
		}
		
		if(GameDataManager.getVali(G_DataType.EXCLUSIVE) == 0){
			// Play statistics are kept for normal levels only.
			data.ChallengeTimes += 1;
			if(result)
				data.SuccessTimes += 1;
			else
				data.FailedTimes += 1;
	
		}
        //强制点击模式的结果显示
        if (data.id < -1)
        {
            // Forced-click runs always show three stars but keep no stars and stay Open.
            curLevelStar = 3;
            data.Star = 0;
            data.LevelStatue = LockState.Open;
        }

        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayResultMusic(result);
    }

    public void ShowCommentView()
    {
        string commentCount = ServerData.GetStringParam("commentCount", "0");
        if (commentCount.CompareTo("0") == 0)
        {
        }
        else
        {
        }
    }

    // 添加积分加成的提示
    public void ShowCoinAddAlertTip()
    {
        int oldCoin = GameDataManager.getVali(G_DataType.CUR_COINS);
        // The bonus is the difference GetRealCoin adds on top of CUR_COINS; a difference of zero
        // or less shows no tip.
        int newCoin = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetRealCoin(oldCoin);
        if (newCoin -oldCoin > 0)
        {
            UIManager.instance.showAlertTip("额外获得加成金币X" + (newCoin - oldCoin));
        }
    }
	
	public void RefreshVIPPanel()
	{
		int vipLevel = VipManager.instance.getVipLevel();
		
		// Without VIP, the level 1 rewards are shown as a preview next to a buy button.
		if(vipLevel == 0 )
		{
			vipLevel+=1;
			mUI.mVipRewardUI.vipButton.SetActive(true);
		}else{
			mUI.mVipRewardUI.vipButton.SetActive(false);
		}
		
		mUI.mVipRewardUI.vipName.text = VipManager.instance.getVIPNameByLevel(vipLevel)+"额外奖励";
		
		// vipRewardIds is indexed by VIP level minus one, and at most three reward slots are
		// filled.
		List<int> rows = data.vipRewardIds[vipLevel-1];
		int rewardCount = rows.Count;
		
		for(int i = 0 ; i<3 ; i++)
		{
			LevelDropItemUI uiItem = mUI.mVipRewardUI.vipRewards[i];
			if(i<rewardCount)
			{
				DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[rows[i]];
				Item item = ItemManager.instance.GetItem( drop.Item_ID);
				
				uiItem.spAutoLogo.SetNameAndAtlas(item.spriteName,null);
				uiItem.labNums.text = "X"+drop.Item_num;
				uiItem.rlContent.gameObject.SetActive(true);
				
			}else{
				
				uiItem.rlContent.gameObject.SetActive(false);
			}
		}

		if(showPlayVIPReward && VipManager.instance.getVipLevel()>0)
		{
			PlayGetVIPReward();
		}
	}

	void RefreshReward()
	{
		DropItem drop;
        LevelDropItemUI uiItem;
        int itemCount = 0;

		// itemCount packs the visible drops to the front: an entry with a count of zero leaves its
		// slot free for the next one.
		for (int i = 0; i < mUI.mTargetUI.spLogos.Count; i++)
		{
            mUI.mTargetUI.spLogos[i].rlContent.SetActive(false);
            uiItem = mUI.mTargetUI.spLogos[itemCount];
			uiItem.rlContent.gameObject.SetActive(false);
            if (i < data.curDropItemIds.Count)
            {
                drop = ModelLevel_ReadDatas.Alldata.DropLists[data.curDropItemIds[i]];
                if (null == drop)
                {
                    uiItem.rlContent.gameObject.SetActive(false);
                }else
                {
                    Item item = ItemManager.instance.GetItem(drop.Item_ID);
                    uiItem.spAutoLogo.SetNameAndAtlas(item.spriteName, ActivityChristmasManager.instance.isItemIDbeTool(drop.Item_ID) ? AtlasDownload : AtlasArmorHero);
                    int index = -1;
					switch ((ItemID)item.itemId)
                    {
					case ItemID.suipian_1:
					case ItemID.suipian_2:
                        case ItemID.suipian_3:
                        case ItemID.suipian_4:
                        case ItemID.suipian_5:
                            // Fragment items map to GAMEING_ITEM indexes 0 to 4 in order; any
                            // other item looks up index -1.
                            index = ((ItemID)item.itemId) - ItemID.suipian_1;
                            break;
                        default:
                            index = -1;
                            Debug.Log("Suipian ItemID is unSuiPian!!!");
                            break;
                    }
                    int lsCount = GameDataManager.getVali(G_DataType.GAMEING_ITEM, index);
                    if (lsCount > 0)
                    {
                        uiItem.labNums.text = "x" + lsCount;
                        uiItem.rlContent.gameObject.SetActive(true);
                        itemCount += 1;
                    }
                }	
            }
		}
		
        Texture2D needUIAltas = Resources.Load(result ? "Texture/wintittle2" : "Texture/wintittle1") as Texture2D;
        mUI.texFlag.mainTexture = needUIAltas as Texture;
        mUI.spResult.spriteName = result ? "winner" : "Notreached";

        for (int i = 0; i < mUI.stars.Count; i++)
        {
           // On a loss every star shows as black. On a win, the earned stars start hidden and the
           // rest show as black.
           if( !result || (result && i >= curLevelStar) )
           {
               mUI.stars[i].gameObject.SetActive(true);
               mUI.stars[i].spriteName = "star_black";
           }else
           {
               mUI.stars[i].gameObject.SetActive(false);
               mUI.stars[i].spriteName = "star";
           }
       }
		
		if(result)
		{
			// Starts the chain at star 1. onAnimaEvent moves to the next star and, after the last,
			// moves on to rewards.
			nextStar = 1;
			starAnimas[0].reset();
			starAnimas[0].startIntro();
			
			isLocked = true;
		}
	}
	
	void EndAnima(){
		isEnd = true;
		
		int sc= starAnimas.Count;
        for (int i = 0; i < sc; i++)
        {
            starAnimas[i].stop();
		}
	}
	
	void checkNeedShowReward(bool bShowUI = true)
	{
		if (rewardItems == null)
		{
			rewardItems = new List<DropItem>();
		}else{
			rewardItems.Clear();
		}
		
		if(result)
		{
			LittleLevelData ldata;
            // Gathers every uncollected tier up to curLevelStar in one pass; tiers already
            // collected are skipped, except on exclusive levels. The index ends at curLevelStar,
            // so ShowReward gets that number.
            while (nextRewarAnimaIndex < curLevelStar)
            {
				ldata = data;
                //判定奖励是否已经获得过
                if (ldata.HasCollectRewardForStar(nextRewarAnimaIndex + 1) && GameDataManager.getVali(G_DataType.EXCLUSIVE) == 0)
                {
                    nextRewarAnimaIndex += 1;
                }
                else
                {
					List<int> rows = data.levelRewardIds[nextRewarAnimaIndex];
					for(int i = 0; i<rows.Count;i++)
					{
						DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[rows[i]];
						if(drop != null)
						{
							rewardItems.Add(drop);
						}
					}
					nextRewarAnimaIndex+=1;
				}
				
			}
			
		}
		
		// If nothing is left to give, the panel unlocks, and after 0.3s RefreshVIPPanel may play
		// the VIP reward; players without VIP get ad position 5 instead.
		if(rewardItems != null && rewardItems.Count > 0)
		{
			ShowReward(nextRewarAnimaIndex);
		}else{
			isLocked = false;

			showPlayVIPReward = true;
			Invoke("RefreshVIPPanel",0.3f);

			int vipLevel = VipManager.instance.getVipLevel();
            if (vipLevel == 0)
            {
                AldeniaManager.instance.aldeniaSDK.ShowInitAdBuyPosition(5);
			}
		}
	}

	void PlayGetVIPReward()
	{
        if (rewardItems != null)
        {
            rewardItems.Clear();
            // Uses the real VIP level, which is at least 1 here because RefreshVIPPanel checks it
            // first.
            List<int> rows = data.vipRewardIds[VipManager.instance.getVipLevel() - 1];
            for (int i = 0; i < rows.Count; i++)
            {
                DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[rows[i]];
                if (drop != null)
                {
                    rewardItems.Add(drop);
                }
            }
            ShowVIPReward();
        }else
        {
            AldeniaManager.instance.aldeniaSDK.ShowInitAdBuyPosition(5);
        }
	}
	
	void ShowReward(int star)
	{
		if(GameDataManager.getVali(G_DataType.EXCLUSIVE) == 0)
		{
			if (data.id > 0)
	        {
	            // Records the tiers as collected only for normal levels with a positive id: every
	            // tier up to star was either collected before or gathered in this pass.
	            for (int tier = 1; tier <= star; tier++)
	                data.SaveCollectedRewardForStar(tier, true);
	        }
		}
		
		// If the reward row has a flag animation, it plays; otherwise the flag is simply shown.
		if(mUI.mRewardUI.items.Count > star-1 )
		{
			LevelRewardForStarUI uiCell = mUI.mRewardUI.items[star - 1];
			if(uiCell.spStateAnima != null)
			{
				uiCell.spState.spriteName = "reached";
				uiCell.spState.MakePixelPerfect();
				uiCell.spStateAnima.startIntro();
				
			}else
			{
				uiCell.spState.gameObject.SetActive(true);
			}
			
		}
		Invoke("ShowRewardAnima",0.2f);
	}
	void ShowVIPReward()
	{
		LevelOverRewardUI.Show(rewardItems,GetVIPReward,RewardType.TypeVIP,true);
	}

	void GetVIPReward()
	{
        AldeniaManager.instance.aldeniaSDK.ShowInitAdBuyPosition(5);
        // The training values are read before resetPrevData is called, and the exp panel opens
        // only if the training level changed.
        int trainLevelCur = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainLevelCur();
        int trainLevelAdd = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainLevelAdd();
        
        float trainExpCur = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainExpRationCur();
        float trainExpAdd = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainExpRationAdd();
        
        ModelLevel_ReadDatas.self.Data_interface.getInterface().resetPrevData();
        
        if (trainLevelAdd != 0)
        {
            ExpChangePlayPanel.Show(trainLevelCur, trainLevelCur + trainLevelAdd, trainExpCur, trainExpCur + trainExpAdd, null);
        }
	}
	 
	void ShowRewardAnima()
	{
		// Unlocks closing as soon as the reward panel opens; closing that panel calls
		// ShowGrowLineChangePlayUI.
		isLocked = false;		
		LevelOverRewardUI.Show(rewardItems,ShowGrowLineChangePlayUI,RewardType.TypeComm,true);
	}

    public void OnRewardPanelClose(bool bShowUI = true)
    {
        checkNeedShowReward(bShowUI);
    }
	void ShowGrowLineChangePlayUI()
	{
        // VIP players go back through checkNeedShowReward, which finds nothing left and moves on
        // to the VIP reward, whose callback shows the training change. Other players see the
        // training change here.
        if(VipManager.instance.getVipLevel() > 0)
        {
            checkNeedShowReward(true);
        }else
        {
            int trainLevelCur = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainLevelCur();
            int trainLevelAdd = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainLevelAdd();

            float trainExpCur = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainExpRationCur();
            float trainExpAdd = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainExpRationAdd();

            ModelLevel_ReadDatas.self.Data_interface.getInterface().resetPrevData();

            if (trainLevelAdd != 0)
            {
                ExpChangePlayPanel.Show(trainLevelCur, trainLevelCur + trainLevelAdd, trainExpCur, trainExpCur + trainExpAdd, null);
            }
        }
		
	}
	
	public void OnClose()
	{
		// Closing is ignored while the star or reward sequence holds the lock.
		if(isLocked)
			return;
        //播放结算的音乐
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayResultMusic(result, true);

        // Stops the star animations and sets isEnd, so no callback can start rewards after the
        // panel has gone.
        EndAnima();

        DealNextLevel();
	}
	
	public void OnClickBuyVIP()
	{
		VipManager.instance.BuyVIP(PayReason.Buy,-1,PayPos.onVIPUpperLimit,(ret, p1, p2) =>
        {
            RefreshVIPPanel();
		}, "");
		// Set so that RefreshVIPPanel, when run from the purchase callback with a VIP level above
		// 0, plays the VIP reward.
		showPlayVIPReward = true;
	}
	
	public void OnClickBtnLeft()
	{
        // Matches the label set in Refresh: after a three-star win this button opens elite
        // training.
        if(result && curLevelStar == 3)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowTrainUI(true);
        }else
        {
            int currRole = GameDataManager.getCurrentRoleId();
            int weaponOpen = GameDataManager.getVali(G_DataType.WEAPON_OPEN_ROLE_ID);
            bool weaponIsMax = false;
            if (weaponOpen > 0)
            {
                // weaponIsMax is true when no weapon role is open or when isRoleWeaponMax returns
                // false for it.
                weaponIsMax = !ModelLevel_ReadDatas.self.Data_interface.getInterface().isRoleWeaponMax(weaponOpen);
            }else
            {
                weaponIsMax = true;
            }

            Item role = ItemManager.instance.GetItem(currRole);
            if ((!result || curLevelStar <3) && (role.Level < 5 || weaponIsMax) )
            {
                // Half the time page 7 is shown first and restarts through its callback; otherwise
                // the level restarts at once.
                int roll = UnityEngine.Random.Range(0, 100);
                if (roll < 50)
                {
                    ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowPage(7, false, DealReStart, mUI.labLeftButton.text);
                }else
                {
                    DealReStart();
                }
            }else
                DealReStart();
        }
    }
	
	public void OnClickBtnMiddle()
	{
        DealNextLevel();
	}
	
	public void OnClickBtnRight()
	{
        // After a win this button goes on to the next level, and after a loss it opens training,
        // as its label says.
        if (result)
        {
            DealNextLevel();
        }else
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowTrainUI(true);
        }
	}

    private void DealReStart()
    {
        Debug.LogError("胜利重新开始游戏");
        UIManager.instance.HidePanel("GameRunUI");
        UIManager.instance.HidePanel(Name);
        // Restarting skips the level scroll, and going to the next level turns it on.
        ModelLevel_Gamelevel.self.ToLittleScroll = false;
		ModelLevel_ReadDatas.self.Data_interface.getInterface().ReStartGame();
	}

    private void DealNextLevel()
    {
        UIManager.instance.HidePanel(Name);
        ModelLevel_Gamelevel.self.ToLittleScroll = true;
		ModelLevel_ReadDatas.self.Data_interface.getInterface().NextLevel();
    }
	
	public void onAnimaEvent(LTAnimation target, bool intro, bool finish){
		// Ignores animation events once EndAnima has run.
		if(isEnd)
			return;
		
        // Only a finished intro counts: the effect is placed on the star that just finished,
        // stars[nextStar - 1].
        if (finish && intro)
        {
            GameObject eff = UnityEngine.Object.Instantiate(starEffectModel) as GameObject;
            NGUITools.SetLayer(eff, LayerMask.NameToLayer("UI2"));
            eff.transform.parent = mUI.stars[nextStar - 1].transform;
            eff.transform.localScale = Vector3.one;
            eff.transform.localPosition = Vector3.zero;
            // With curLevelStar 2: star 1 finishes, 1<2 starts the second animation, and nextStar
            // becomes 2. When that one finishes, 2<2 fails, so the reward check runs.
            if (nextStar > 0 && nextStar < curLevelStar)
            {
                starAnimas[nextStar].reset();
                starAnimas[nextStar].startIntro();

                if (nextStar < curLevelStar && nextStar < 3)
                {
                    nextStar++;
                }
                else
				{
					nextStar = -1;
				}
            }else
            {
				nextStar=-1;
				nextRewarAnimaIndex = 0;
				checkNeedShowReward();
            }
        }
    }

    /// <summary>
    /// Editor menu command that rebuilds the mUI references from fixed child paths; renaming those
    /// children breaks it.
    /// </summary>
    [ContextMenu("自动填充控件")]
    public void AutoFit()
    {
        AutoFitTarget();
        AutoFitReward();

        mUI.spFlag = transform.Find("rlWin/spFlag").GetComponent<UISprite>();
        mUI.spResult = transform.Find("rlWin/spResult").GetComponent<UISprite>();

        mUI.stars.Clear();
        mUI.stars.Add(transform.Find("rlWin/rlStars/spStar1").GetComponent<UISprite>());
        mUI.stars.Add(transform.Find("rlWin/rlStars/spStar2").GetComponent<UISprite>());
        mUI.stars.Add(transform.Find("rlWin/rlStars/spStar3").GetComponent<UISprite>());
    }

    private void AutoFitTarget()
    {
        Transform tran = transform.Find("rlTop/rlInfo");

        mUI.labScore = tran.Find("rlScore/labScore").GetComponent<UILabel>();
        mUI.labScoreAdd = tran.Find("rlScore/labScoreAdd").GetComponent<UILabel>();

        AutoFitDropItem(tran.Find("rlDrop/rlDropItems"));
    }

    private void AutoFitDropItem(Transform tran)
    {
        mUI.mTargetUI.spLogos.Clear();
        LevelDropItemUI data;
        // Every child of rlDropItems becomes one drop slot, in hierarchy order.
        foreach (Transform child in tran)
        {
            data = new LevelDropItemUI();
            data.rlContent = child.gameObject;
            data.spAutoLogo.sprite = child.Find("spLogo").GetComponent<UISprite>();
            data.labNums = child.Find("labNums").GetComponent<UILabel>();
            mUI.mTargetUI.spLogos.Add(data);
        }
    }

    private void AutoFitReward()
    {
        mUI.mRewardUI.items.Clear();
        Transform tran = transform.Find("rlBottom");
        AutoFitStarReward(tran);
    }

    private void AutoFitStarReward(Transform tran)
    {
        LevelRewardForStarUI data;
        foreach (Transform child in tran)
        {
            // Only children named rlReward* become rows, and their hierarchy order becomes the
            // star-tier order used by the reward grid and ShowReward.
            if (!child.name.StartsWith("rlReward")) continue;

            data = new LevelRewardForStarUI();
            data.rlContent = child.gameObject;
            AutoFitStarRewardForItem(child, ref data);
            mUI.mRewardUI.items.Add(data);
        }
    }

    private void AutoFitStarRewardForItem(Transform tran, ref LevelRewardForStarUI data)
    {
        data.items.Clear();
        LevelRewardForStarItemUI item;
        foreach (Transform child in tran)
		{
			// reward* children are item slots. spFlag is the reached marker, and its LTAnimation
			// may be missing, in which case ShowReward only activates the marker.
			if(child.name.StartsWith("reward"))
			{
                item = new LevelRewardForStarItemUI();
                item.rlContent = child.gameObject;
                item.spLogo = child.Find("spLogo").GetComponent<UISprite>();
                item.labNums = child.Find("labNums").GetComponent<UILabel>();
                data.items.Add(item);
            }else if (child.name.Equals("spFlag"))
            {
                data.spState = child.GetComponent<UISprite>();
                data.spStateAnima = data.spState.GetComponent<LTAnimation>();
            }
        }
    }
}


[Serializable]
public class GameOverUIInfo
{
    public LevelTargetUI  mTargetUI;
	public LevelRewardInDescUI mRewardUI;
	public VIPRewardUI mVipRewardUI;
    public UILabel labScore;
    public UILabel labScoreAdd;

    public UISprite spFlag;
    public UISprite spResult;
    public UITexture texFlag;

    public UILabel labLeftButton;
    public UILabel labRightButton;

    /// <summary>
    /// Three star sprites in order, used both for the black or earned display and as parents of the
    /// star effect.
    /// </summary>
    public List<UISprite> stars;
    public GameObject buttonNormal;
    public GameObject buttonSpecial;
}
