public enum RewardType
{
    TypeComm,
    TypeVIP,
    TypeQQ,
    TypeRealGift,
    TypeCupReward,
    PRIZECUP_REWARD = TypeCupReward,
    NORMAL_SHOW = TypeRealGift,
}
public enum EMissionType
{
	_BEG =1,
	_01_收集金币 =1,
	_02_奔跑距离,
	_03_砍杀怪物,
	_04_砍杀乌鸦,
	_05_砍杀炸弹怪,
	_06_击毁敌方飞机,
	_07_砍杀石头人,
	_08_砍杀飞行怪,
	_09_boss,
	_10_收集卷轴,
	_11_防守成功,
	_12_收集卷轴_,
	_13_护送到终点,
	_14_击败BOSS,
	_15_抵挡三次攻击,
	_16_打败BOSS,
	_17_限时金币大联欢,
	_18_打败欧克瑟王,
	_END,
}
public enum ECtrlEnemyType
{
	Type_Enemy_Crow,
	Type_Enemy_Bomb,
	Type_Enemy_Plane,
	Type_Enemy_Fly,
	Type_Enemy_Stone,
	Type_Bomb,
}
public enum EOcaserHelpType
{
	_Beg,
	RoleWakeUp =_Beg,
	BuyPet,
	BuyWeapon,
	EnchantWeapon,
	UpgradePet,
	UpgradeWeapon,
	UpgradeRole,
	None,
	_End,
	Max = _End,
}

public interface ModelLevel_Game_UI_Connector
{
    void PlayChiristmasActivitySound(EActivityVoiceType eType , bool play = true );
    void PlayAnimEffect(int index);

    /// <summary>
    /// 获取当前ocaser助手应该显示的价格
    /// </summary>
    /// <param name="nType"></param>
    /// <returns></returns>
    float GetOcaserHelpPrice( int nType );

    /// <summary>
    /// 仅仅刷新角色技能图标显示
    /// </summary>
    void resetPetSKillIconOnly();

    /// <summary>
    /// 跳动 ocaser助手背景
    /// </summary>
    void PlayOcaserHelpBtnBack_();

    /// <summary>
    /// 获取当前角色ID
    /// </summary>
    /// <returns></returns>
    int GetCurRoleID();

    /// <summary>
    /// 获取当前角色武器名称
    /// </summary>
    /// <returns></returns>
    string GetCurRoleWeaponName();

    /// <summary>
    /// 获取当前角色武器ID
    /// </summary>
    /// <returns></returns>
    int GetCurRoleWeaponID();

    /// <summary>
    /// 获取boss台词
    /// </summary>
    /// <param name="ntype"></param>
    /// <returns></returns>
    int GetCurBossTouchAttack( int ntype );

	UIAtlas GetOcaserHelpRoleSpriteAtlas();
	string GetOcaserHelpRoleSpriteName();

	/// <summary>
	/// 激活宠物
	/// </summary>
	/// <param name="petID">宠物的ID</param>
	void ActivePet(int petID);

	/// <summary>
	/// 购买当前角色武器
	/// </summary>
	/// <param name="call">购买之后的回调</param>
	void BuyCurRoleWeapon(CallBack_Void_B call);

	/// <summary>
	/// 强化当前角色武器
	/// </summary>
	/// <param name="call"></param>
	void EnchantCurRoleWeapon(CallBack_Void_B call);

	/// <summary>
	/// 是否可强化
	/// </summary>
	/// <returns></returns>
	bool IsWeaponEnchantable();

    /// <summary>
    /// 是否可以一键升级
    /// </summary>
    /// <returns></returns>
    bool isWeaponOneKeyUpgradable();
    bool isPetOneKeyUpgradable();
    /// <summary>
    /// 一键升级武器
    /// </summary>
    void OneKeyUpgradeWeapon(CallBack_Void call);

    /// <summary>
    /// 一键升级宠物
    /// </summary>
    /// <param name="call"></param>
    void OneKeyUpgradePet(CallBack_Void call);

    /// <summary>
    /// 一键升级主角
    /// </summary>
    /// <param name="call"></param>
    void OneKeyUpgradeRole( CallBack_Void call );

    //新年礼包
	void BuyCrystalStone(NewYearPurchaseMessage packMsg, CallBack_Void call);

    /// <summary>
    /// 进入PVE
    /// </summary>
	void EnterPVE();

    /// <summary>
    /// 在游戏中添加道具
    /// </summary>
    /// <param name="item"></param>
    /// <param name="costValue"></param>
    /// <param name="callback"></param>
    /// <param name="pos"></param>
    void OnToolsAdd(ItemID item, int costValue, CallBack_Void callback, PayPos pos);
    // 购买红药水
    void OnToolsAdd2();
    // 购买蓝药水
    void OnToolsAdd1();

   
    #region 下面的函数，都是new_ui或者调用UI 专属的函数

    /// <summary>
    /// game ui 版本的返回
    /// </summary>
    void GameLevelOnBack();
    void GameLevelDescPlay(bool endless);
    /// <summary>
    /// 取得当前关卡的显示序列
    /// </summary>
    /// <returns></returns>
    Receive_Data_structure GetCurLevelShowIndex(int type);
    bool IsGameWin();

    int payForStars(CallBack_Void_BII callback, PayPos pos);
    void ClickForAccept_Intensify_Update(string fromPanel, bool isGuidUpgrade = false);
    int getLevels(int itemID);

    /// <summary>
    /// 结算界面需要更新3D模型，所以提供这个借口
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    UnityEngine.GameObject AddItemModel(Item item);
    bool CheckWeaponInfo(int weaponId);
    void ReStartGame();
    void NextLevel();
    void PlayResultMusic(bool isSuccess, bool stop = false);
    void BuyPhysic(CallBack_Void callback, PayPos pos);
    void PlayNoteMusic(int noteType);
    void PlayButtonTip();
    // 检查武器是否已经满级
    bool isRoleWeaponMax(int itemId);
    void OnLevelResult(bool success);
    /// <summary>
    /// 取得角色的初始武器
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    int getRoleFirstWeaponId(int roleId);

    int getRolePet(int roleId);
    void PlayOpenNewLevel();
    void PauseGame(bool isPause);

    //序章
    bool PlayModelLevelStory();

    // 检查是否能购买
    void TryShowPaymentNote(UILabel lab, float price);

    // 刷新上一次数据
    void resetPrevData();

    #endregion


    #region 修炼操作

    //取得修炼的相关数据
    float GetTrainExpRationCur();       // 当前等级经验
    float GetTrainExpRationAdd();       // 下一等级经验
    int GetTrainLevelCur();             // 修炼当前等级
    int GetTrainLevelAdd();             // 修炼下一等级
    int GetOwnCupNum();                 // 修炼能拥有的奖杯数
    int GetRealCoin(int coin);          // 修炼所需金币
    int GetTrainCanUpgradeNum();        // 修炼可以升级的数量

    /// <summary>
    /// 1.玩家等级 10-15  2.开始解锁影帝 二转锁显示
    /// </summary>
    /// <returns></returns>
    bool NeedChangeSummonToUnLock();

    void SetNeedFlyStarNum(int needFlyStarNum);
    int GetNeedFlyStarNum();
    #endregion

    #region 打开打个面板操作

    void ShowPage(int pageType, bool guid, CallBack_Void callback, object param = null);

    /// <summary>
    /// 显示单条件对话框
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="message"></param>
    /// <param name="singleButton"></param>
    void showNoticeUIWithSingleButton(CallBack_Void_B callback,string message,string cancelMessage,string confirmMessage,bool singleButton,int depth = -1);
    
    /// <param name="fromName"></param>
    /// <param name="callBack"></param>
    void ShowWeaponUIFromGasStation(string fromName, CallBack_Void callBack);

    void showWeaponUI(int type);

    void ShowRoleLevelUpUI( string name, CallBack_Void onClose );
    void ShowChannelActivityUI();

    void ShowTrainUI(bool isFromInGame);
    void ShowPrizeCupUI();

    void ShowComplainUI();
    void OpenWeaponEnchantUI();

    //双暴礼包
    void TryOpenDoubleGiftBoxUI();
    void clearCallarixSave();
    #endregion

    #region 广告视频事件
    bool GetIsIos();
    void PlayVideo(int _pos, int _itemId, int _count, CallBack_Void _callBack);
    bool GetIsCanShowAd();

    void PlayAndroidVideo(int _pos, int _itemId, int _count, CallBack_Void_B _callBack);
    bool IsCanPlayAndroidVideo();
    #endregion
}
