/*
 * Declares the calls game objects make into the surrounding game and UI layer: per-GameObject
 * blood values, mission, pause and warning flags, UI panels and prompts, combo and score,
 * currencies keyed by RuneType, item counts and cooldowns, and boss HP and step data. Every member
 * is abstract here, so each result and side effect depends on the implementing class.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IGameInterface
{
    /// <summary>
    /// Takes both a hit point total and a level for the object, unlike SetBloodValue, which sets
    /// one value.
    /// </summary>
    void ResetBlood(GameObject gameObject, int hitpoint, int level);
	/// <summary>
	/// Unlike SetBloodValue, this returns a bool that callers can branch on after changing the
	/// object's blood by value.
	/// </summary>
	bool UpdateBlood(GameObject gameObject,int value);
	void SetBloodValue(GameObject gameObject,int value);
	int GetBloodValue(GameObject gameObject);
	void SetIsMissionFailed(bool flag);
	void SetCurMission(int index);
	void SetToolsVisible(bool flag);
	string GetUIActionName(int index);
	bool GetGamePauseState();
	bool IsOpenMusic();
    /// <summary>
    /// Takes an ItemType, so aliases such as SHIELD and ITEM_PROTECT pass the same number.
    /// </summary>
    void setToolsIndex(ItemType type, int value);
    void FlushAll();
	int GetMaxHp(int roleId);
	void HideGameRunPanel();
	void SetEnemyDiedAddValue(int value);
	void SetEffectionActive(bool isActive);
	void SetEffectionPosition(Vector3 position);
	void SetWarning(bool flag);
	bool GetWarning();
	void SetReadyAttack(bool flag);
	void SetInstructGame(int index);
	void SetTipsShowIndex(int index);
	int GetTipsShowIndex();
    int[] GetResoureWH();
	void SetCheckAddHp(int value);
	void SetAddHpPosition(Vector3 position);
	void SetRoleHurt(bool flag);
	int GetHeroId();
	int GetHeroLevel(int roleId);
	void ShowLostLifeUI(Vector3 position, int value);
	float GetComboShowTime();
	void SetComboValue(int value);
	void AddSkillExperience(int experience);
    void AfterLoadingEvent();
	int GetItemToolsUseTime (int itemId);
    void ClearGameMissionList();
	void SetWarningTimeNow(bool flag);
	void SetIsMissionEnd (bool flag);
	void SetCurrentMissonValue (int value);
    void ShowUIGameRun(bool show);
	void SetYiJiBiSha(bool flag);
	int GetRoleCurrentAttack (int index);
	/// <summary>
	/// Currency is added and read per RuneType, so GOLD, DIAMOND and the rune kinds all go through
	/// these two calls.
	/// </summary>
	void AddPlayerCurrency(RuneType type, int value);
	int GetPlayerCurrency(RuneType type);
	/// <summary>
	/// These story calls take a StoryConfig.StoryType rather than an int index.
	/// </summary>
	void SetXiaLaKuang(StoryConfig.StoryType type);
	int GetStoryIndex(StoryConfig.StoryType type);
	bool CheckStory7(StoryConfig.StoryType type);
	void ResetUI_yijibiSha();
    void ResetDatas();
    void SetChaseAfterDistance(int distance);
    void SetMaxChaseAfterDistance(int distance);
    void SetLeftBtnIndex(int index);
	void ResetYiJiBisha();
	float GetReadyTime();
    float GetShieldTime();
	
	void ShowGameRunPanel();
	void OnPlayerDie();
	void ShowGameSuccessPanel();
	float GetScore();
	void ShowSuccessPrompt();
	void ShowStory(int id);
	void PlaySkillSound(int skillId);
	void ShowBusPrompt(bool show);
	void SetBloodVisible(bool blood, bool power);
	void SetBloodPercent(float blood, float power);
	void ShowFruitWord(int coinCount);
	/// <summary>
	/// The -1 default lets callers omit count; how -1 is handled is left to the implementation.
	/// </summary>
	void UpdateComboCount(int count = -1);
	void changeDefenseModelValue(float value);
	
	
	/// <summary>
	/// 年兽用
	/// </summary>
	/// <returns></returns>
	int GetCurrentNianBossHp();

    /// <summary>
    /// 改变boss血量
    /// </summary>
    /// <param name="lostBloodOnce"></param>
	void ChangeNianBossHp(int lostBloodOnce);

    /// <summary>
    /// 获取boss进入各个时期的血量
    /// </summary>
    /// <param name="etype"></param>
    /// <returns></returns>
    int GetBossLevelAttack_(BossAttackType etype);
	void PlayOcaserBossAngry();
	List<int> GetCurVecAngryHP_ ();
	int GetCurLastBeatHP_ ();
	/// <summary>
	/// Takes the total lost amount, whereas ChangeNianBossHp above takes the amount lost in one
	/// hit.
	/// </summary>
	void SaveNianBossHp(int lostBloodAll);

    /// <summary>
    /// 获取年兽步伐
    /// </summary>
    /// <returns></returns>
	int GetNianBossStep();
    /// <summary>
    /// 获取步伐数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
	List<BossStepConfig> GetBossStepCfgVO(int index);

    /// <summary>
    /// 更新鞭炮图标
    /// </summary>
    /// <param name="remind"></param>
	void SetFirecrackerIcon(bool remind);
    /// <summary>
    /// 显示画布内容
    /// </summary>
    void ShowWhiteScreen();
    /// <summary>
    /// 重置道具时间
    /// </summary>
	void ClearProtectItemCdTime();
    /// <summary>
    /// 设置小助手位置
    /// </summary>
    /// <param name="position"></param>
    /// <param name="num"></param>
	void SetChasePosition(Vector3 position, int num);
    /// <summary>
    /// 获取翅膀
    /// </summary>
    /// <returns></returns>
	int GetWingValue();

    /// <summary>
    /// 检查在线礼包
    /// </summary>
    /// <returns></returns>
    bool CheckRewardServerControl();
	
	

    /// <summary>
    /// 根据id获取物品数量
    /// </summary>
    /// <param name="ItemId"></param>
    /// <returns></returns>
    int GetItemCount(int ItemId);
}
