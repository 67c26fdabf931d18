/*
 * Shared UI enumerations and callback interfaces with no logic, so their behaviour comes only from
 * the numeric values and the aliases. Several enums give two or more names to one value, and C#
 * treats such names as the same constant: a switch may list only one of them, and ToString on that
 * value may print any of the names. Some enums carry begin and end markers for range loops, and a
 * few have no member at zero, so a default or unassigned value falls outside their named members.
 */
using UnityEngine;

public enum ActivityButtonType
{
    Login = 0,
    OpenURL = 1,
}

public enum BigGiftComeFrom
{
    FirstGuide = 0,
    AfterLevel = 1,
}

/// <summary>
/// _BEG and _END bracket the usable values 1 to 3, so a loop from _BEG + 1 to below _END visits
/// GiftClose, GiftOpen_TilPay and GiftOpen_TilNextDayPay.
/// </summary>
public enum BigGiftShowType
{
    _BEG = 0,
    GiftClose = 1,
    GiftOpen_TilPay = 2,
    GiftOpen_TilNextDayPay = 3,
    _END = 4,
}

/// <summary>
/// _Beg shares the value 2 with EnterChooseLevel, so a range from _Beg up to below _End covers 2
/// through 6 and leaves out None and AfterFreshMan.
/// </summary>
public enum BigGiftsShowPostion
{
    None = 0,
    AfterFreshMan = 1,
    _Beg = 2,
    EnterChooseLevel = 2,
    GameOver = 3,
    AfterLevel = 4,
    SelectModelUI = 5,
    RoleChooseUI = 6,
    _End = 7,
}

public enum BigGiftsType
{
    FreshMan = 0,
    Warrior = 1,
}

public enum BossQTEState
{
    Perfect = 0,
    Great = 1,
    Failed = 2,
}

/// <summary>
/// COUNT is 10 rather than one past PROP, so anything sized by it gets ten slots while only 0 to 2
/// are named; NONE at -1 cannot be used as an array index.
/// </summary>
public enum BufferType
{
    NONE = -1,
    SCORE = 0,
    COIN = 1,
    PROP = 2,
    COUNT = 10,
}

public enum CallHelpBuyType
{
    人民币 = 0,
    钻石 = 1,
    金币 = 2,
}

public enum CallHelpCondition
{
    推送3个中一个 = 0,
    推送主将觉醒 = 1,
    推送主将武器一键满级 = 2,
    推送随机宠物 = 3,
    推送不显示 = 4,
}

public enum ChannelActivityType
{
    Mystery = 0,
    Lucky = 1,
    More = 2,
}

public enum ConnectingState
{
    None = 0,
    GettingActivityConfig = 1,
    DownLoadingActivityImages = 2,
    DownLoadingLuckyImages = 3,
}

/// <summary>
/// No member has the value 0, so default(ConsumePosition) is an unnamed value distinct from None,
/// which is -1.
/// </summary>
public enum ConsumePosition
{
    None = -1,
    UnLock_Role = 1,
    Unlock_Weapon = 2,
    Upgrade_Role = 3,
    Upgrade_Weapon = 4,
    Buy_Prop = 5,
    Buy_Physical = 6,
    Buy_Physical_Forever = 7,
    Resurrect = 8,
    Unlock_Level = 9,
    OneKey_Role = 10,
    OneKey_Weapon = 11,
    Coin_Shop = 12,
    Prop_Shop = 13,
    Game_Run = 14,
    Lottery = 15,
    Level_Star = 16,
    Note_Unlock_Role = 17,
    Colelct_Weapon = 18,
    Note_Unlock_Skill = 19,
    OneKey_WakeUp = 20,
    OneKey_Enchant = 21,
}

public enum DealReason
{
    Unlock = 0,
    Upgrade = 1,
    QuickUpgrade = 2,
    QuickEnchant = 3,
    Other = 4,
}

/// <summary>
/// Each value from 1 to 5 carries several aliases; for example EAD_HP, 当前血量 and ARENA_类型_初始血量 are
/// all 3, and PveBoss equals EAD_ENEMY_HP at 1. BEG and END bound that range.
/// </summary>
public enum EArenaData
{
    BEG = 0,
    ARENA_阵营_敌方 = 1,
    EAD_ENEMY_HP = ARENA_阵营_敌方,
    PveBoss = ARENA_阵营_敌方,
    ARENA_阵营_我方 = 2,
    EAD_USER_HP = ARENA_阵营_我方,
    ARENA_类型_初始血量 = 3,
    EAD_HP = ARENA_类型_初始血量,
    当前血量 = ARENA_类型_初始血量,
    ARENA_类型_战斗力 = 4,
    EAD_ATTACK = ARENA_类型_战斗力,
    ARENA_类型_暴击概率 = 5,
    EAD_RATE = ARENA_类型_暴击概率,
    END = 6,
}

/// <summary>
/// Values are grouped with gaps: 10 to 19 for the numbered skill entries, 21 and 22 for plain
/// attacks, 50 to 52 for Boss entries and END at 53; 20 and 23 to 49 are unnamed, so stepping from
/// BEG to END passes through values with no member.
/// </summary>
public enum EAttackType
{
    BEG = 0,
    技能_角色1技能1 = 10,
    其他角色攻击_倩女突击 = 技能_角色1技能1,
    技能_角色1技能2 = 11,
    其他角色攻击_飞叶弑魂 = 技能_角色1技能2,
    技能_角色2技能1 = 12,
    其他角色攻击_无音战斧 = 技能_角色2技能1,
    技能_角色2技能2 = 13,
    其他角色攻击_战斧雷霆 = 技能_角色2技能2,
    技能_宠物1技能 = 14,
    /// <summary>
    /// EAttack_FirstPet and its 其他角色攻击 alias both equal 14, as the two names below do for 15, so a
    /// switch can hold only one case for each value.
    /// </summary>
    EAttack_FirstPet = 技能_宠物1技能,
    其他角色攻击_银狼帅击 = 技能_宠物1技能,
    技能_宠物2技能 = 15,
    EAttack_SecondPet = 技能_宠物2技能,
    其他角色攻击_云霄闪步 = 技能_宠物2技能,
    EAttack_First6Pet = 16,
    EAttack_FirstNormalPet = 17,
    EAttack_Second6Pet = 18,
    EAttack_SecondNormalPet = 19,
    攻击_普通 = 21,
    攻击_暴击 = 22,
    Boss_攻击_普通 = 50,
    Boss_攻击_暴击 = 51,
    Boss_技能 = 52,
    END = 53,
}

public enum EnchantStep
{
    Normal = 0,
    NeedEvo = 1,
    Max = 2,
}

public enum EnterWeaponFrom
{
    Normal = 0,
    BOSS_ACTIVTTY = 1,
    ACTIVITY_LEVEL = 2,
    GameLevelPanel = 3,
}

/// <summary>
/// Classic and GameMode_Normal are both 0, Adventure and _ZhouMoXianJing both 1; _END at 4 is one
/// past the last mode, which suits array sizing or range checks.
/// </summary>
public enum GameMode
{
    Classic = 0,
    GameMode_Normal = Classic,
    Adventure = 1,
    _ZhouMoXianJing = Adventure,
    FightPVP = 2,
    FightPVE = 3,
    _END = 4,
}

public enum GameRunPanelPosition
{
    LeftSkill = 0,
    RightSkill = 1,
    Prop = 2,
    Task = 3,
    Top = 4,
}

/// <summary>
/// DoubleGiftBoxUI casts these to int to build its per-page counter key, so page 选关界面 is stored
/// under the suffix 3; renumbering a member would leave counts already saved under the old key
/// unread. 无 at 0 is that panel's starting page.
/// </summary>
public enum GiftPushPageId
{
    无 = 0,
    主界面 = 1,
    选人界面 = 2,
    选关界面 = 3,
    复活界面 = 4,
    结算界面 = 5,
}

public enum GrowType
{
    Score = 0,
    ItemTime = 1,
    Coin = 2,
    Attack = 3,
    Crit = 4,
}

public enum GuidStep
{
    Collect = 0,
    Back = 1,
    Finish = 2,
}

public interface ILottery
{
    void ShowAlertTip(string tip);
    void OnLackOfCoinInLottery();
    void SendLotteryLog();
}

public enum IosThirdADType
{
    home键 = 0,
    主界面 = 1,
    暂停界面 = 2,
    选人界面 = 3,
}

/// <summary>
/// All values are negative, from -1 to -8, and none is 0, so the default value of this enum matches
/// no member.
/// </summary>
public enum IosVideoType
{
    视频礼包 = -1,
    选人界面 = -2,
    商店界面 = -3,
    在线奖励 = -4,
    武器界面 = -5,
    复活界面 = -6,
    选关界面 = -7,
    二次确认框 = -8,
}

public enum LiBaoType
{
    AllPet = 0,
    AllHero = 1,
    VIP = 2,
}

public enum LuckyWheelState
{
    Wheelstart = 0,
    GettingWheelResult = 1,
    Wheeling = 2,
}

public enum NoteCategory
{
    None = 0,
    Role = 1,
    Weapon = 2,
    Pet = 3,
}

public enum NoteStep
{
    StartGame = 0,
    Upgrade = 1,
    Back = 2,
}

public enum NoteType
{
    About = 0,
    Help = 1,
}

/// <summary>
/// NUT_CommonUpgrade, NUT_RetryUpgrade and NUT_ContinueUpgrade are aliases of Random (5), so code
/// cannot tell these three apart from each other or from Random by value.
/// </summary>
public enum NoteUIType
{
    Normal = 0,
    Role = 1,
    Weapon = 2,
    Skill = 3,
    Pet = 4,
    Random = 5,
    NUT_CommonUpgrade = Random,
    NUT_RetryUpgrade = Random,
    NUT_ContinueUpgrade = Random,
    SchoolBus = 6,
    NewYearActivity = 7,
}

public enum NoticeFrom
{
    Normal = 0,
    GamePause = 1,
    ScoreCount = 2,
    LevelMode = 3,
    Game_Level = 4,
    Resurrect = 5,
    Common_Page = 6,
}

public enum NoticePanelType
{
    SingleButon = 0,
    DoubleButton = 1,
    DoubleButton_Close = 2,
    SingleButton_Close = 3,
}

public enum NoticeType
{
    Upgrade_Role = 0,
    Upgrade_Weapon = 1,
    Collect_Weapon = 2,
    Weapon_Max = 3,
    Role_Max = 4,
    NORMAL = 5,
    Upgrade_Role_Common = 6,
    Upgrade_Weapon_Common = 7,
    Collect_Weapon_Common = 8,
    Weapon_Max_Common = 9,
    Role_Max_Common = 10,
    NORMAL_Common = 11,
    Collect_Pet_Common = 12,
    Upgrade_Pet_Common = 13,
    PET_MAX_Common = 14,
    Collect_Pet = 15,
    Upgrade_Pet = 16,
    PET_MAX = 17,
    Update_SchoolBus = 18,
    SchoolBus_Max = 19,
    NewYearActivity_NotRoleMax = 20,
    NewYearActivity_RoleMax = 21,
    End_Boss = 22,
    Skill_Unlock = 23,
    Skill_Upgrade = 24,
}

public enum ObjectId
{
    LEFT = 0,
    RIGHT = 1,
    INFO = 2,
    UPGRADE = 3,
    BUTTONS = 4,
    Center = 5,
    PlatForm = 6,
    Arrow = 7,
    Wake = 8,
}

/// <summary>
/// Both callbacks receive the same int request code, so one implementer can serve several notice
/// panels and branch on that code.
/// </summary>
public interface OnNoticeEvent
{
    void OnConfirm(int requestCode);
    void OnClosePanel(int requestCode);
}

public enum PackageType
{
    None = 0,
    Package_SuperCheap = 1,
    Package_Big = 2,
    Package_Month = 3,
}

/// <summary>
/// Numbering starts at 1, so 0 is unnamed and is what an unassigned PageType field holds;
/// PrizeCupType below follows the same pattern.
/// </summary>
public enum PageType
{
    Weapon_Page = 1,
    Role_Page = 2,
    Unlock_Role_Page = 3,
    Note_Role_Upgrade = 4,
    Note_Weapon_Upgrade = 5,
    Note_Upgrade = 6,
    ReStart_Level = 7,
    Note_Pet = 8,
}

public enum PayType
{
    Currency = 0,
    Fragment = 1,
    Money = 2,
}

public enum PrizeCupType
{
    TaskPrize = 1,
    LoadPrize = 2,
    CostPrize = 3,
}

public enum PromotionPos
{
    NONE = 0,
    PK选人界面 = 1,
    选人界面 = 2,
    关卡界面 = 3,
}

public enum PromotionType
{
    ICON = 0,
    BANNER = 1,
}

public enum PveUIPrefabType
{
    HERO = 0,
    PET = 1,
}

public enum PveUISelectState
{
    助战 = 0,
    出战 = 1,
    已出战 = 2,
}

public enum RefreshType
{
    BeginConnect = 0,
    ConnectSuccess = 1,
    ConnectFailed = 2,
}

public enum SELECT_INDEX
{
    None = 0,
    NORMAL = 1,
    ROLE5 = 2,
    UPGRADE = 3,
    WAKE = 4,
}

/// <summary>
/// getContainerSize and isHorizon describe the scrolled content to the caller, and onScroller hands
/// the implementer a float rate.
/// </summary>
public interface Scrollable
{
    float getContainerSize();
    bool isHorizon();
    void onScroller(float rate);
}

public enum ShopItemType
{
    normal = 0,
    largeCharge = 1,
    yslb = 2,
    jjlb = 3,
    chlb = 4,
}

/// <summary>
/// SR_EnterGameFailed is an alias of Resurrect (1), so any handler for Resurrect also runs for it.
/// </summary>
public enum ShowReason
{
    Normal = 0,
    Resurrect = 1,
    GamePause = 2,
    Game_Level = 3,
    Role_Upgrade = 4,
    Weapon_Upgrade = 5,
    Show_Skill = 6,
    ReStart_Level = 7,
    SR_EnterGameFailed = Resurrect,
}

[System.Serializable]
public enum SkillID
{
    None = -1,
    Skill_Start = 0,
}

/// <summary>
/// ios视频礼包 jumps to 100, leaving 7 to 99 unnamed, so this enum cannot be looped contiguously or
/// used as a dense array index.
/// </summary>
public enum TypePackage
{
    None = 0,
    人物礼包 = 1,
    宠物礼包 = 2,
    勇士礼包 = 3,
    机甲礼包 = 4,
    联通礼包 = 5,
    双礼包 = 6,
    ios视频礼包 = 100,
}

public enum TypePos
{
    None = 0,
    主界面 = 1,
    角色选择界面 = 2,
    精灵选择界面 = 3,
    武器选择界面 = 4,
    关卡选择界面 = 5,
    关卡死亡复活界面 = 6,
    关卡死亡结算界面 = 7,
    精英训练界面 = 8,
}

/// <summary>
/// Several members have a second name with the same value, such as SHIELD for Tools1_Protect (4)
/// and HP for Tools4_HpRecovery (6); the values still run without gaps from 0 to 33.
/// </summary>
public enum UICurrencyType
{
    Coin = 0,
    COIN = Coin,
    Diamond = 1,
    TICKETS = Diamond,
    Diamond_Coin = 2,
    Tools2_WudiChange = 3,
    Tools1_Protect = 4,
    SHIELD = Tools1_Protect,
    Tools3_DoubleAttack = 5,
    ATTACK = Tools3_DoubleAttack,
    Tools4_HpRecovery = 6,
    HP = Tools4_HpRecovery,
    Tools5_YijiBisha = 7,
    MAGIC = Tools5_YijiBisha,
    Tools_all = 8,
    Tools7_Resist_damage = 9,
    Tools8_Relife = 10,
    Tools9_ToolsTime = 11,
    Red_Rune = 12,
    Currency_RedRune = Red_Rune,
    Yellow_Rune = 13,
    Blue_Rune = 14,
    Green_Rune = 15,
    Cyan_Blue_Rune = 16,
    Pony_roll1 = 17,
    Pony_roll2 = 18,
    Pony_roll3 = 19,
    Pony_roll4 = 20,
    Pony_roll5 = 21,
    Pony_roll6 = 22,
    ENERGY = 23,
    BIGTORTOISE_CURRENCY = 24,
    BONFIRE_TICKET = 25,
    HEATER_CURRENCY = 26,
    GRMail_CURRENCY = 27,
    Tormenex_CURRENCY = 28,
    Score = 29,
    Record = 30,
    taocan_buy_count = 31,
    Torch = 32,
    TwoItem = 33,
}

public enum UIItemType
{
    ROLE = 0,
    PET = 1,
    WEAPON = 2,
    Other = 3,
}

public enum UILittleMapState
{
    come_Idle = 0,
    come_in = 1,
    come_out = 2,
}

public enum UISkillType
{
    Skill_null = 0,
    Specific_1 = 1,
    Specific_2 = 2,
    Lightning_Storm = 3,
    Fire_Storm = 4,
    Whirl_Wind = 5,
    Shadow_Step = 6,
    Frost_Nova = 7,
    Magic_Shield = 8,
    Snow_Ball = 9,
    Nature_help = 10,
    Evil_change = 11,
    Evil_skill = 12,
}

public enum UIStateSet
{
    Close = 0,
    Open = 1,
    Complete = 2,
}

public enum UIStoryType
{
    Story_Null = 0,
    Story1_Start = 1,
    Story2_QuanJunChuJi = 2,
    Story3_Zhengbazhan = 3,
    Story4_DangerousField = 4,
    Story5_YiTaGongjiZhan = 5,
    Story6_Gank = 6,
    Story7_ZhongLuDaHunZhan = 7,
    Story8_WofangFanGank = 8,
}

public interface UI_Game_Interface
{
    void Dianjizhuisha();
    bool ShowFailDialog();
    void RotateIn();
    void BacktoMenu();
    void StartAnimation();
    void ChangePlayer();
    void StartRun();
    bool SkillEvent(UISkillType type, int time);
    float CurCoin();
    void AddCoin();
    int CurHp();
    string CurLevel();
    int KillEnemysCount();
    int WolfCount();
    int ShiguiCount();
    int ShuguaiCount();
    int Armor();
    float CurDistance();
    void Revive();
    float GetItemValue(UICurrencyType type);
    bool UseItem(int type, float time);
    bool CheckUseItem(UICurrencyType type);
    float Getprogress();
    float GetGameScore(bool highest);
    void ReleaseGameResources();
    bool UseSkill(int skillId, int cout, float time, float duration);
    bool UseSkillMech();
    bool ArenaUseSkill(int skillID, int count, float interval);
    void OnUpgrade(int type);
    void CalcScore();
    /// <summary>
    /// isShow defaults to true; when called through an interface reference, C# takes the default
    /// from this declaration, not from the implementing class.
    /// </summary>
    void OnGamePauseUI(bool isShow = true);
    bool PauseGame();
    void ControllBossAct(bool isTeach);
    void ResetCallarixDungeonsSave();
    bool CheckWingSkill();
    int BackInsertIndex();
    void InsertEventList(string eve, int index);
    /// <summary>
    /// petId defaults to -1 when a caller omits it, taken from this interface declaration on calls
    /// made through the interface.
    /// </summary>
    float GetFightById(int id, int petId = -1);
    void PVEBuyCallHelpToRelive();
    bool isPVEPlayerDeadByIndex(int i);
    GameObject createMechByRoleID(Transform parent, int id, bool _isShowRole = true);
    void initMechRoleModel(GameObject obj, int id);
    void SetBossStop(bool isStop);
}

/// <summary>
/// 无 aliases None at 0, and the only named weapon sits at 1100, so weapon ids here are sparse and
/// cannot serve as array indexes.
/// </summary>
public enum WeaponID
{
    None = 0,
    无 = None,
    Weapon_ONE = 1100,
}

public enum WeaponPanelPosion
{
    Weapon1 = 0,
    Weapon2 = 1,
    Button = 2,
    Descript = 3,
    UpgradeInfo = 4,
    Arrow = 5,
    WeaponButton = 6,
    LEVEL = 7,
    GoToEnchantButton = 8,
    PlatForm = 9,
    EnchantLevelValues = 10,
    CurEnchant = 11,
    NextEnchant = 12,
    TopEnchantButton = 13,
}

public enum WeaponPayByType
{
    武器进化 = 0,
    武器一键升级 = 1,
    武器解锁 = 2,
}

public enum WeaponStatus
{
    None = 0,
    Have_Next = 1,
    Have_No_Next = 2,
    Max_Have_Next = 3,
    Max = 4,
}

/// <summary>
/// MAX_LEVEL is 0, so a default-initialised result reads as MAX_LEVEL rather than UNKOWN.
/// </summary>
public enum WeaponUpgradeResult
{
    MAX_LEVEL = 0,
    SUCCESS = 1,
    SUCCESS_AND_LEVELUP = 2,
    UNKOWN = 3,
}

public enum WeaponUpgradeStep
{
    Step_None = 0,
    Step_Upgrade_DisplayModel = 1,
    Step_Evolu = 2,
    Step_Upgrade_No_DisplayModel = 3,
    Step_Max = 4,
    Step_PreView_NextWeapon = 5,
    Step_Call_Highest_Weapon = 6,
}

/// <summary>
/// Mission_Null is 0, so an unset mission field reads as Mission_Null; the named mission kinds run
/// from 1 to 17 without gaps.
/// </summary>
public enum missionType
{
    Mission_Null = 0,
    Mission_CoinNum = 1,
    Mission_RunDistance = 2,
    Mission_MaxKillEnemy = 3,
    Mission_MaxKillEnemy_Wolf = 4,
    Mission_MaxKillEnemy_Ghoul = 5,
    Mission_MaxKillEnemy_Tree = 6,
    Mission_Rune_Red = 7,
    Mission_Rune_Yellow = 8,
    Mission_Rune_Blue = 9,
    Mission_Rune_Green = 10,
    Mission_Rune_Cyan_blue = 11,
    Mission_RoleLevel = 12,
    Mission_GetOwnSkillNum = 13,
    Mission_OwnSkillLevel_To2 = 14,
    Mission_MaxScore = 15,
    Mission_MaxCombo = 16,
    Mission_EitherskillOpen = 17,
}
