/************************************************
 * 游戏接口类
 * 用于主工程给游戏工程
 * 调用方法
 * **********************************************/
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;

/// <summary>
/// Implements IGameInterface by forwarding each call to UI-side singletons such as
/// LTUIInterface.instance, UIManager, GameRunUI, StoryInterface and NewYearActivityManager, and
/// keeps no state of its own, so every value it returns is read live from those objects. Some
/// methods test for a null instance or ConstClass.isGameRun and quietly do nothing outside a run;
/// the rest assume the UI side is already loaded.
/// </summary>
public class GameInterface : IGameInterface
{
    /// <summary>
    /// 敌人血量重置
    /// </summary>
    /// <param name="gameObject">血条对应的敌人对象</param>
    /// <param name="hitpoint">最大的血量</param>
    public void ResetBlood(GameObject gameObject, int hitpoint, int level)
    {
        // The enemy object must carry an enemyBloodPlane component, or GetComponent yields null;
        // both the maximum hit points and the level go to Reset.
        gameObject.GetComponent<enemyBloodPlane>().Reset(hitpoint, level);
    }

    /// <summary>
    /// 扣除血量
    /// </summary>
    /// <param name="gameObject">血条对应的敌人对象</param>
    /// <param name="value">减少的血量</param>
    public bool UpdateBlood(GameObject gameObject, int value)
    {
        // Subtracts the damage from the bar's current value and clamps at zero, returning true
        // once the value reaches or passes zero: curValue 30 with value 50 gives -20, which is
        // clamped to 0 and returns true. A negative value raises curValue, and there is no upper
        // clamp here.
        enemyBloodPlane ui = gameObject.GetComponent<enemyBloodPlane>();
        ui.curValue -= value;
        if (ui.curValue <= 0)
        {
            ui.curValue = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 玩家货币增加
    /// </summary>
    /// <param name="type">货币类型</param>
    /// <param name="value">货币增加的值(正值为增加，负值为减少)</param>
    public void AddPlayerCurrency(RuneType type, int value)
    {
        // Maps gameplay RuneType to UICurrencyType: GOLD becomes COIN and DIAMOND becomes TICKETS,
        // while the others keep matching names. Any type not listed falls to default and changes
        // nothing.
        switch (type)
        {
            case RuneType.GOLD:
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.COIN, value);
                break;
            case RuneType.DIAMOND:
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.TICKETS, value);
                break;
            case RuneType.ENERGY:
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.ENERGY, value);
                break;
            case RuneType.BIGTORTOISE_CURRENCY:
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.BIGTORTOISE_CURRENCY, value);
                break;
            case RuneType.BONFIRE_TICKET:
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.BONFIRE_TICKET, value);
                break;
            case RuneType.HEATER_CURRENCY:
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.HEATER_CURRENCY, value);
                break;
            case RuneType.GRMail_CURRENCY:
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.GRMail_CURRENCY, value);
                break;
            case RuneType.Tormenex_CURRENCY:
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.Tormenex_CURRENCY, value);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 增加技能值
    /// </summary>
    /// <param name="experience">增加的值</param>
    public void AddSkillExperience(int experience)
    {
        // Turns on the skill-add time flag before passing the experience as the enemy-died add
        // value; SetEnemyDiedAddValue makes the same second call without setting the flag.
        LTUIInterface.instance.SetSkillAddTime(true);
        LTUIInterface.instance.setEnemyDiedAddValue(experience);
    }

    public void AfterLoadingEvent()
    {
        DevieceLogManager.instance.SendStartGameStep ();
    }

    public bool CheckStory7(StoryConfig.StoryType type)
    {
        // True only for S7; every other story type gives false.
        return type == StoryConfig.StoryType.S7;
    }
    public void ClearGameMissionList()
    {
        // Empties the static mission list held by UIReadData, so the change is seen by every
        // reader of that list.
        UIReadData.gameMissionsList.Clear();
    }
    public void FlushAll()
    {

    }
    /// <summary>
    /// 获取血量
    /// </summary>
    /// <param name="gameObject">血条对应敌人对象</param>
    /// <returns>血量数值</returns>
    public int GetBloodValue(GameObject gameObject)
    {
        // The cast truncates curValue toward zero.
        return (int)gameObject.GetComponent<enemyBloodPlane>().curValue;
    }
    public float GetComboShowTime()
    {
        // Looks up "GameRunPanel" by name on every call and reads the combo show time from its
        // UIGameTools component.
        return UIManager.instance.GetPanel("GameRunPanel").GetComponent<UIGameTools>().getComboShowTime();
    }
    public bool GetGamePauseState()
    {
        // Returns false instead of throwing when LTUIInterface has no instance.
        return LTUIInterface.instance != null && LTUIInterface.instance.getGamePauseState();
    }
    public int GetHeroId()
    {
        // Always returns 0.
        return 0;
    }
    /// <summary>
    /// 获取角色的等级
    /// </summary>
    /// <param name="roleId">角色id 0战士 1弓箭手 2法师</param>
    /// <returns>等级</returns>
    public int GetHeroLevel(int roleId)
    {
        return LTUIInterface.instance.getHeroLevel(roleId);
    }
    public int GetItemToolsUseTime(int itemId)
    {
        // itemId indexes tools_cons directly, so it must be a valid index into that collection.
        return (int)UIReadData.instance.tools_cons[itemId].toolsUseTime;
    }
    public int GetMaxHp(int roleId)
    {
        // roleId is not used; every role gets the same summed HP value from GameDataManager,
        // truncated to int.
        return (int)GameDataManager.getVali(G_DataType.GD_RLP_Sum_Hp);
    }
    /// <summary>
    /// 获取玩家货币值
    /// </summary>
    /// <param name="type">货币类型</param>
    /// <returns>不同类型的数量</returns>
    public int GetPlayerCurrency(RuneType type)
    {
        return GameConfig.gameInterface.GetPlayerCurrency(type);
    }
    public float GetReadyTime()
    {
        return LTUIInterface.instance.getReadyTime();
    }
    public int[] GetResoureWH()
    {
        return LTUIInterface.instance.getResoureWH();
    }
    public int GetRoleCurrentAttack(int index)
    {
		// index is not used. The cast applies to heroAttack before the grow-line bonus is added: a
		// heroAttack of 120.7 becomes 120, and with a bonus of 15 the result is 135.
		return (int)GameDataManager.getGameParam().heroAttack + GrowLineDataManager.instance.GetAttackAddValue();
    }
    public float GetShieldTime()
    {
        return GameConfig.gameInterface.GetShieldTime();
    }
    public int GetStoryIndex(StoryConfig.StoryType type)
    {
        // Maps story types to zero-based indices by subtracting one, so a type whose underlying
        // value is 1 gives index 0.
        return (int)type - 1;
    }
    public string GetUIActionName(int index)
    {
        // index must be within UIconfig.actionName.
        return UIconfig.actionName[index];
    }
    public bool GetWarning()
    {
        return LTUIInterface.instance.getWarning();
    }
    public void HideGameRunPanel()
    {
        // Skips hiding when UIManager has no instance yet.
        if (UIManager.instance != null)
        {
			UIManager.instance.HidePanel("GameRunPanel",false);
        }
    }
    public bool IsOpenMusic()
    {
        // Returns the IsSoundOn flag unchanged, so the result is true exactly when IsSoundOn is true.
        return LTUIInterface.instance.IsSoundOn;
    }
    public void ResetDatas()
    {

    }
    public void ResetUI_yijibiSha()
    {
        UI_yijibiSha.instance.reset();
    }
    public void ResetYiJiBisha()
    {
        UIgameEffect.instance.ResetYiJiBisha();
    }
    public void SetAddHpPosition(Vector3 position)
    {
        LTUIInterface.instance.setAddHpPosition(position);
    }
    public void SetBloodValue(GameObject gameObject, int value)
    {
        // Overwrites the bar's value directly, with none of the clamping that UpdateBlood applies.
        gameObject.GetComponent<enemyBloodPlane>().curValue = value;
    }
    public void SetChaseAfterDistance(int distance)
    {
        LTUIInterface.instance.setChaseAfterDistance(distance);
    }
    public void SetCheckAddHp(int value)
    {
        LTUIInterface.instance.setCheckAddHp(value);
    }
    public void SetComboValue(int value)
    {
        // Every combo update both stores the number and switches the combo time flag on.
        LTUIInterface.instance.setComboValue(value);
        LTUIInterface.instance.setComboTime(true);
    }
    public void SetCurMission(int index)
    {
        LTUIInterface.instance.setCurMission(index);
    }
    public void SetCurrentMissonValue(int value)
    {
        LTUIInterface.instance.setCurrentMissonValue(value);
    }
    public void SetEffectionActive(bool isActive)
    {
        // Acts only when LTUIInterface supplies an effection object. The scroll effect is created
        // only if none exists, and it is reparented under that object's parent so it sits in the
        // same UI hierarchy. Turning it off destroys it only if present, so repeating a call with
        // the same flag changes nothing.
        if (LTUIInterface.instance.operateEffectionObj() != null)
        {
            if (isActive == true && Player.self.scollEffect == null)
            {
                Player.self.CreateScollEffect(LTUIInterface.instance.operateEffectionObj());
                Player.self.scollEffect.transform.parent = LTUIInterface.instance.operateEffectionObj().transform.parent;
            }
            else if (isActive == false && Player.self.scollEffect != null)
            {
                Player.self.DestroyScollEffect();
            }
        }
    }

    public void SetEffectionPosition(Vector3 position)
    {
        // Does nothing until SetEffectionActive(true) has created the effect; the position is
        // local to the parent assigned there.
        if (Player.self.scollEffect != null)
        {
            Player.self.scollEffect.transform.localPosition = position;
        }
    }

    public void SetEnemyDiedAddValue(int value)
    {
        LTUIInterface.instance.setEnemyDiedAddValue(value);
    }

    /// <summary>
    /// 设置界面对话开始
    /// </summary>
    /// <param name="index">Index.</param>
    public void SetInstructGame(int index)
    {
        // The null test lets the game call this before the UI side has registered its instance.
        if (LTUIInterface.instance != null)
        {
            LTUIInterface.instance.setInstructGame(index);
        }
    }

    public void SetIsMissionEnd(bool flag)
    {
        LTUIInterface.instance.setIsMissionEnd(flag);
    }

    public void SetIsMissionFailed(bool flag)
    {
        LTUIInterface.instance.setIsMissionFailed(flag);
    }

    public void SetLeftBtnIndex(int index)
    {
        LTUIInterface.instance.SetLeftBtnIndex(index);
    }
    /// <summary>
    /// 保存追击敌人的最大位置
    /// </summary>
    /// <param name="distance">Distance.</param>
    public void SetMaxChaseAfterDistance(int distance)
    {
        LTUIInterface.instance.setMaxChaseAfterDistance(distance);
    }

    public void SetReadyAttack(bool flag)
    {
        LTUIInterface.instance.setReadyAttack(flag);
    }

    public void SetRoleHurt(bool flag)
    {
        LTUIInterface.instance.setRoleHurt(flag);
    }

    public void SetTipsShowIndex(int index)
    {
        // The setter tests StoryInterface.self for null, but GetTipsShowIndex below does not, so
        // reading requires the story interface to exist.
        if (StoryInterface.self != null)
        {
            StoryInterface.self.setTipsShowIndex(index);
        }
    }

    public int GetTipsShowIndex()
    {
        return StoryInterface.self.getTipsShowIndex();
    }

    public void SetToolsVisible(bool flag)
    {
        if (UIGameRun.instance != null)
        {
            UIGameRun.instance.SetToolsVisible(flag);
        }
    }
    public void SetWarning(bool flag)
    {
        LTUIInterface.instance.setWarning(flag);
    }

    public void SetWarningTimeNow(bool flag)
    {
        LTUIInterface.instance.setWarningTimeNow(flag);
    }

    public void SetXiaLaKuang(StoryConfig.StoryType type)
    {
        LTUIInterface.instance.setXiaLaKuang((UIStoryType)type);
    }

    public void SetYiJiBiSha(bool flag)
    {
        LTUIInterface.instance.SetYiJiBiSha(flag);
    }

    public void ShowGameRunPanel()
    {
        if (UIManager.instance != null)
        {
			// Tests the UIManager instance but shows the panel through the static GameRunUI.Show.
			GameRunUI.Show();
        }
    }

    public void ShowLostLifeUI(Vector3 position, int value)
    {
        // The drop value is stored before the position for the lost-life display.
        LTUIInterface.instance.setHpdropValue(value);
        LTUIInterface.instance.SetHpDropPosition(position);
    }
    public void ShowUIGameRun(bool show)
    {
		// Uses the panel name "GameRunUI", not the "GameRunPanel" used elsewhere; GetPanel must
		// find it, or SetActive is called on null.
		UIManager.instance.GetPanel("GameRunUI").SetActive(show);
    }

    public void setToolsIndex(ItemType type, int value)
    {
        // Maps ItemType to the UI slot type: BLOOD becomes HP and the others keep matching names.
        // Unlisted types are ignored.
        switch (type)
        {
            case ItemType.BLOOD:
                LTUIInterface.instance.setToolsIndex(UICurrencyType.HP, value);
                break;
            case ItemType.ATTACK:
                LTUIInterface.instance.setToolsIndex(UICurrencyType.ATTACK, value);
                break;
            case ItemType.MAGIC:
                LTUIInterface.instance.setToolsIndex(UICurrencyType.MAGIC, value);
                break;
            case ItemType.SHIELD:
                LTUIInterface.instance.setToolsIndex(UICurrencyType.SHIELD, value);
                break;
            default:
                break;
        }
    }
	/// <summary>
	/// Chooses which screen follows a death, after first resetting the combo. In _ZhouMoXianJing
	/// mode there are three earlier exits: a guide screen, the -15 level, and mission type 13 with
	/// no SKY_DOOR_ITEM left. Otherwise the failure flag is set, the score is computed, and the
	/// pre-die resurrection UI is tried before the common upgrade screen.
	/// </summary>
	public void OnPlayerDie()
	{
		// ll starts as an empty instance and is replaced only inside the _ZhouMoXianJing branch.
		LittleLevelData ll = new LittleLevelData();
		GameRunUI.instance.comboReset();
		if(DataController.instance.CurSelectGameMode == GameMode._ZhouMoXianJing)
		{
			// This exit needs die_time at most 1, stage id 100 and a NOTE item at level 1. It
			// shows the upgrade screen without setting TempForSucceedORFail or computing the
			// score.
			if(DataController.instance.getValuei("die_time") <= 1)
			{
				int stageId = GameDataManager.getVali(G_DataType.CURRENT_SELECT_STAGE_ID);
				if( stageId == 100 )
				{
					Item item = ItemManager.instance.GetItem(ItemID.NOTE);
					if( item.Level == 1 )
					{
						//新手引导 真魔降临 结束
						NoteUpgradeUI.Show(NoteUIType.NUT_CommonUpgrade,-1,true,null,ShowReason.SR_EnterGameFailed);
						return;
					}
				}
			}

			// curLevel is the stored level plus one; the exclusive list is then read at
			// curLevel-1, which is the stored value itself. For example, a stored 4 gives
			// GetLittleLevelData(5) or exclusiveLevelData[4].
			int curLevel = GameDataManager.getVali(G_DataType.CURRENT_SELECT_LEVEL) + 1;
			if( GameDataManager.getVali(G_DataType.CURRENT_EXCLUSIVE_LEVEL_TYPE) == 0 )
			{
				ll = ModelLevel_ReadDatas.Alldata.GetLittleLevelData( curLevel );
			}
			else
			{
				ll = Callarix_ReadDatas.self.exclusiveLevelData[curLevel-1];
			}
			
			if(GameDataManager.getVali(G_DataType.CURRENT_SELECT_LEVEL) == -15 )  //正义降临关卡
			{
				GameDataManager.setVal(G_DataType.TempForSucceedORFail, 0);
				GetScore();
				NoteUpgradeUI.Show ( NoteUIType.NUT_RetryUpgrade , - 1, true,null,ShowReason.SR_EnterGameFailed);
				return;
			}
			
			Item item1 = ItemManager.instance.GetItem(ItemID.SKY_DOOR_ITEM);
			
			// Only the first unfinished mission is checked, so unDoneMissionIds must hold at least
			// one entry; a negative id skips the check.
			int missionid = ll.unDoneMissionIds[0];
			if(missionid >= 0)
			{
				LevelMission mission = ModelLevel_ReadDatas.Alldata.MissionList[ missionid ];
				
				// Takes this exit only when both hold: the mission type is 13 and the
				// SKY_DOOR_ITEM count is zero or less.
				if( mission.Mission_type == 13 && item1.Count <= 0 )  //魔法通道关
				{
					GameDataManager.setVal(G_DataType.TempForSucceedORFail, 0);
					GetScore();
					NoteUpgradeUI.Show ( NoteUIType.NUT_ContinueUpgrade , -1 , true,null,ShowReason.SR_EnterGameFailed);
					return;
				}
			}
		}
		// Every failure path except the stage-100 guide exit sets TempForSucceedORFail to 0 and
		// computes the score before showing a screen.
		GameDataManager.setVal(G_DataType.TempForSucceedORFail, 0);
		GetScore();
		// When ShowPreDieUI returns true, its screen replaces the upgrade screen and the log line
		// below is skipped.
		if( New_ClickResurrectionUI.ShowPreDieUI() )
		{
			return;
		}
		//新手引导 真魔降临 失败
		NoteUpgradeUI.Show(NoteUIType.NUT_CommonUpgrade,-1,true,null,ShowReason.SR_EnterGameFailed);
		UnityEngine.Debug.Log("dieLog:GameLevel:" + ItemManager.instance.GetItem(ItemID.ACTIVE_LEVEL).Count);
	}


	/// <summary>
	/// Marks success, computes the score, and then picks one result screen: the -15 level always
	/// gets the new-year result panel, and other levels get the big-gift screen only when every
	/// condition below holds.
	/// </summary>
	public void ShowGameSuccessPanel()
	{

		GameDataManager.setVal(G_DataType.TempForSucceedORFail, 1);
		GetScore();

		if (GameDataManager.getVali(G_DataType.CURRENT_SELECT_LEVEL) == -15 )
		{
			NewYearActivityResultPanel.Show(true, null);
		}
		else
		{
			bool isCSDKPlatform_ =  (GameDataManager.getCurrentChannel() == GameChannel.MM_MONTHCARD);

			// The server parameter defaults to false here, unlike CheckRewardServerControl, where
			// it defaults to true off MM_MONTHCARD.
			bool showAfterLevels = ServerData.GetBoolParam("ShowBigGiftsAfterLevel", false);
			bool HasGotBigGift = PlayerUtils.GetInt("BigGifts.GetBigGiftInGameLevel", 0) == 1;
			// The config key is the stored level plus one, the same offset OnPlayerDie uses for
			// curLevel.
			bool containsBigGiftLevel = UIBigGiftsManager.instance.bigGiftsLevelConfigDict.ContainsKey(GameDataManager.getVali(G_DataType.CURRENT_SELECT_LEVEL) + 1);
			// The big-gift screen needs all six checks: NeedShowBigGifts, the server flag, a
			// channel other than MM_MONTHCARD, the saved flag equal to 1, a config entry for this
			// level, and isCTCard returning false. If any check fails, the regular result is
			// shown.
			if (UIBigGiftsManager.instance.NeedShowBigGifts && showAfterLevels && !isCSDKPlatform_&& HasGotBigGift && containsBigGiftLevel && !PaymentManager.instance.paymentSdk.isCTCard())
			{
				UIBigGiftCome.Show(BigGiftComeFrom.AfterLevel);
			}
			else
			{
				GameUIManager.TryShowResult();
			}

		}
	}


/// <summary>
/// Adds the before-level-end score and twice the coins from CalcCoin, truncates that to the normal
/// score, and runs it through CalcScore for the total. Slot 0 of TOTAL_SCORE holds the normal
/// score, slot 1 the bonus (total minus normal), and the unindexed value the total. Example: 1000.5
/// plus 50 coins gives 1100; if CalcScore returns 1320, the bonus is 220. Callers read these stored
/// values, since the return is always 0.
/// </summary>
public float GetScore()
{
	int pick_coin = BufferManager.CalcCoin(GameDataManager.getVali(G_DataType.PLAYER_COLLECTED_GOLD_COUNT));
	
	int normal_score = (int)(GameDataManager.getValf(G_DataType.BEFORE_LEVEL_END_SCORE)+pick_coin*2) ;
	int total_score = (int)BufferManager.CalcScore(normal_score);
	
	GameDataManager.setVal(G_DataType.TOTAL_SCORE,0,normal_score);
	GameDataManager.setVal(G_DataType.TOTAL_SCORE,1,total_score-normal_score);
	
	GameDataManager.setVal(G_DataType.TOTAL_SCORE,total_score);
	
	Debug.LogError("get score : " + normal_score + "__" + total_score);
	return 0;
}
	/// <summary>
	/// 通知设置游戏胜利
	/// </summary>
    public void ShowSuccessPrompt()
    {
        // Sends a MissionEvent built with -1 and true, with a null sender, through the global
        // dispatcher.
        MissionEvent evt = new MissionEvent(-1, true);
        GameEventDispatcher.dispatcherEvent(null, evt);
    }
    /// <summary>
    /// 关卡开始剧情显示
    /// </summary>
    /// <param name="id"></param>
    public void ShowStory(int id)
    {
        if (StoryInterface.self != null)
        {
            StoryInterface.self.setInstructGame(id);
        }
    }
	public void PlaySkillSound(int skillId)
	{
		// Skill ids below twice RoleCount go to the hero skill sound and the rest to the pet
		// sound; with a RoleCount of 3, ids 0 to 5 are hero skills and 6 upward are pet skills.
		if(skillId < RoleConfig.RoleCount * 2)//英雄技能
		{
			UIMusicManager.instance.PlaySkill(skillId,true);
		}
		else{
			UIMusicManager.instance.PlayPetSkill(skillId,true);
		}
	}

	public void ShowBusPrompt(bool show)
	{
		// This and the other ConstClass.isGameRun checks make the GameRunUI calls do nothing
		// outside a run.
		if(ConstClass.isGameRun)
		{
			GameRunUI.ShowHelpMe(show);
		}
	}
	/// <summary>
	/// 设置boss战血量和怒气百分比
	/// </summary>
	public void SetBloodPercent(float blood,float power)
	{
		if(ConstClass.isGameRun)
		{
			GameRunUI.setBossBlood(blood,power);
		}
	}
	/// <summary>
	/// 设置boss战血量的显隐
	/// </summary>
	public void SetBloodVisible(bool blood,bool power)
    {
		if(ConstClass.isGameRun)
		{
			GameRunUI.SetBloodVisible(blood,power);
		}
	}

	public void ShowFruitWord(int coinCount)
	{
		if(ConstClass.isGameRun)
		{
			// Passes the fixed label "金币" as the reward name along with the count.
			GameRunUI.showRewardTips(coinCount,"金币");
		}
	}

	public void UpdateComboCount(int count = -1){
		if(ConstClass.isGameRun)
		{
			GameRunUI.showCombo(count);
		}
	}
	
	public void changeDefenseModelValue(float value){
		if(ConstClass.isGameRun)
		{
			GameRunUI.instance.defenseModel.changeMyPoint (value);
		}
	}

	public void ChangeNianBossHp(int lostBloodOnce)
	{
		// Lowers the boss HP held in NewYearActivityManager with no clamp at zero, then redraws
		// the new-year UI. SaveNianBossHp is empty, so the manager is the only holder of this
		// value.
		NewYearActivityManager.instance.CurOcaserBlood -= lostBloodOnce;
		GameRunUI.instance.ChangeNewYearUI();
	}
	public void PlayOcaserBossAngry()
	{
		GameRunUI.instance.PlayOcaserAngryFly();
	}
	public int GetBossLevelAttack_(BossAttackType etype)
	{
		return NewYearActivityManager.instance.GetBossLevelAttack(etype);
	}
	public List<int> GetCurVecAngryHP_()
	{
		return NewYearActivityManager.instance.GetCurVecAngryHP();
	}
	public int GetCurLastBeatHP_()
	{
		return NewYearActivityManager.instance.GetCurLastBeatHP();
	}
	public int GetCurrentNianBossHp()
	{
		return NewYearActivityManager.instance.CurOcaserBlood;
	}
	public void SaveNianBossHp(int lostBloodAll)
	{
	}
	public int GetNianBossStep()
	{
		return NewYearActivityManager.instance.CurOcaserLevel;
	}
	public List<BossStepConfig> GetBossStepCfgVO(int index)
	{
		return NewYearActivityManager.instance.GetBossStepCfgVO(index);
	}
	
	/// <summary>
	/// 设置游戏结算界面爆炸图标闪动
	/// </summary>
	public void SetFirecrackerIcon(bool remind)
	{
		GameRunUI.instance.breathPropFire(remind);
	}
	
	public void ShowWhiteScreen()
	{
		// PlayStory is called on ModelLevel_Stroy.instance right after the panel is shown, so that
		// instance must exist by then.
		UIManager.instance.ShowPanel("ModelLevel_Stroy",0);
		ModelLevel_Stroy.instance.PlayStory();
	}
	
	public void ClearProtectItemCdTime()
	{
		if(ConstClass.isGameRun)
		{
			GameRunUI.instance.ResetShield();
		}
	}
	
	public void SetChasePosition(Vector3 position, int num)
	{
		if(ConstClass.isGameRun)
		{
			// Projects the world position to screen space through the game camera, zeroes the
			// depth the UI camera does not need, and maps the point into NGUI camera world space
			// before placing the chase marker.
			Vector3 temp = smoothfollow.self.startCamera.GetComponent<Camera>().WorldToScreenPoint(position);
			temp.z = 0;
			Vector3 objpos = UICamera.currentCamera.ScreenToWorldPoint(temp);
			GameRunUI.instance.SetChasePosition(objpos,num);
		}
	}
	
	public int GetWingValue()
	{
		// Reads the static wing value from RolePropertyPanel.
		return RolePropertyPanel.wingValue;
	}

	public bool CheckRewardServerControl()
	{
		// Returns false at once when IsCU is true. Otherwise an absent server parameter defaults
		// to true on every channel except MM_MONTHCARD.
		if(AldeniaManager.instance.aldeniaSDK.IsCU())
			return false;
		bool isCSDKPlatform_ =  (GameDataManager.getCurrentChannel() == GameChannel.MM_MONTHCARD);
		bool showAfterLevels = ServerData.GetBoolParam("ShowBigGiftsAfterLevel", !isCSDKPlatform_);
		return showAfterLevels;
	}

	public int GetItemCount(int ItemId)
	{
		// Returns the Count of the item that ItemManager gives for this id.
		return ItemManager.instance.GetItem(ItemId).Count;
	}
}
