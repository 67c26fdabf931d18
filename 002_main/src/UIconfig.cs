/*
 * Static configuration shared across the UI: layout size, sprite and label key strings, per-role
 * stat tables, skill and equipment data, prices, UI state ids and story text. Every member is
 * static or const, so no instance is needed and values are read as UIconfig.Name. The static
 * arrays are not readonly, so any code can replace them or change their elements at runtime, and
 * every reader sees the change. Most tables have one row per role, but their row counts differ, so
 * each must be indexed within its own bounds.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour even though every member is static; nothing here uses instance state
/// or Unity callbacks.
/// </summary>
public class UIconfig:MonoBehaviour{
    /// <summary>
    /// Layout size of 720 by 1280, taller than wide. These are static rather than const, so they
    /// can be changed at runtime.
    /// </summary>
    public static int UI_WIDTH = 720;
    public static int UI_HEIGHT = 1280;
    #region 人物的英雄数量和属性最大值
    /// <summary>
    /// RoleMax and RoleMaxLevel match the shape of the per-level stat tables below, which are four
    /// rows by five columns. A valid lookup is therefore row 0 to 3 and column 0 to 4.
    /// </summary>
    public static int RoleMax = 4;
    public static int RoleMaxLevel = 5;
    #endregion

    #region 菜单界面主界面的数据
    /// <summary>
    /// Three description keys, so valid indices are 0 to 2. The menu name and model arrays below
    /// also hold three entries each.
    /// </summary>
    public static string[] menuheroTextDesc =
    {
            "hero_description",
            "hero_description2",
            "hero_description3"
    };
    #endregion


    #region 编辑页面的数据系列
    /// <summary>
    /// These and the other const strings are compiled into the code that uses them, so changing one
    /// means rebuilding that code. They are matched as plain strings, so the compiler does not
    /// catch a misspelling.
    /// </summary>
    public const string heroUpdateStartgame = "game_start";
    public const string heroUpdateOpenHero = "open_hero";

    //MenuheroChooseLevelIcon
    public static string[] menulevelmoreIcon =
    {
        "four",
        "three",
        "two",
        "one",
        "null"
    };

    //菜单页面角色的切换
    public static string[] menuHeroName =
    {
        "heroname_01",
        "heroname_02",
        "heroname_03"
    };


    /// <summary>
    /// Three model names, one per menu hero, so indices run 0 to 2, the same as menuHeroName.
    /// </summary>
    public static string[] HeroAnimationFbx =
    {
        "js",
        "bingnv",
        "lanmao"
    };
    public const string menuOpenHero = "openhero";
    public const string menuUpdate = "hero_lvup";

    public const string menuMusic = "main_music";
    public const string menuUnMusic = "main_unmusic";

    public const string menuLife_fill = "smallstart";
    public const string menuLife_empty = "smallxiaoxinxin";

    public const string getWords = "equip";
    public const string alreadyWords = "equipalready";
    public const string AwardsSpriteName = "button_back";
    public const string UnAwardsSpriteName = "button_unclick";
    public const string toTop = "toplevel";
    public const string UntoTop = "upgrade";

    /// <summary>
    /// Panel selectors 0, 1 and 2. Because they are const, they can serve as switch case labels.
    /// </summary>
    public const int GOTO_ITEMPANEL = 0;
    public const int GOTO_ROLEPANEL = 1;
    public const int GOTO_SKILLPANEL = 2;


    //角色的星级
    public static int[] heroStars = {3,3,4,5};
    //角色的当前等级
    public static int[,] AttackAdd = {  {150,250,500,800,1200},
                                            {100,200,400,600,1000},
                                            {100,200,400,600,1000},
                                            {200,400,650,1000,1500}};

    /// <summary>
    /// One entry per role, four like heroStars, and all start at zero. Being a mutable static
    /// array, any entry raised at runtime is seen by every reader.
    /// </summary>
    public static int[] EquipAttackAdd =  {0,0,0,0};

    /// <summary>
    /// Four rows by five columns, the same shape as AttackAdd and RoleMax by RoleMaxLevel. For
    /// example, MaxHP[3, 4] is 2200 and MaxHP[0, 0] is 200; a row index of 4 throws.
    /// </summary>
    public static int[,] MaxHP = {  {200,300,500,1000,2000},
                                        {200,300,500,1000,2000},
                                        {300,450,600,1000,2000},
                                        {400,500,600,1200,2200}};
    /// <summary>
    /// Every row is identical, so Lucky gives the same value for each role at a given column;
    /// column 2, for example, gives 25.
    /// </summary>
    public static int[,] Lucky =   {    {10,15,25,40,60},
                                        {10,15,25,40,60},
                                        {10,15,25,40,60},
                                        {10,15,25,40,60}};

    /// <summary>
    /// Unlike the neighbouring tables, values fall as the column rises, from 100 at column 0 to 60
    /// at column 4. They are the same in every row.
    /// </summary>
    public static int[,] SkillCost =   {    {100,90,80,70,60},
                                            {100,90,80,70,60},
                                            {100,90,80,70,60},
                                            {100,90,80,70,60}};

    /// <summary>
    /// Same values in every row: 5, 10, 15, 20 and 30 across columns 0 to 4.
    /// </summary>
    public static int[,] ToolsTime =   {    {5,10,15,20,30},
                                            {5,10,15,20,30},
                                            {5,10,15,20,30},
                                            {5,10,15,20,30}};

    /// <summary>
    /// Four by five like the others; each row runs 3, 4, 6, 9, 12.
    /// </summary>
    public static int[,]    skillTime   ={   {3,4,6,9,12},
                                            {3,4,6,9,12},
                                            {3,4,6,9,12},
                                            {3,4,6,9,12}};

    /// <summary>
    /// Column 0 is 0 in every row, so the first column always yields zero; all four rows are
    /// identical.
    /// </summary>
    public static int[,]    CoinsAdd    ={  {0,5,10,15,20},
                                            {0,5,10,15,20},
                                            {0,5,10,15,20},
                                            {0,5,10,15,20}};
    /// <summary>
    /// Each row holds 1 to 5, so LifeAdd[r, c] equals c + 1 for every row r.
    /// </summary>
    public static int[,]    LifeAdd     = {  {1,2,3,4,5},
                                            {1,2,3,4,5},
                                            {1,2,3,4,5},
                                            {1,2,3,4,5}};

    /// <summary>
    /// Four display names, one per row of the role tables.
    /// </summary>
    public static string[]  HeroUpdate_name ={
                                            "剑圣",
                                            "冰女",
                                            "蓝猫",
                                            "伊利丹"
    };

    /// <summary>
    /// Four avatar sprite names, matching the four rows of the role tables.
    /// </summary>
    public static string[]   IconName = {"hero_touxiang",
                                          "hero_touxiang2",
                                          "hero_touxiang3",
                                          "hero_touxiang4"};

    /// <summary>
    /// Two animation state names, so only index 0 or 1 is valid.
    /// </summary>
    public static string[] actionName = { "stand", 
                                           "selected"};

    #endregion

    #region 角色技能对应的人物列表
    //atatck , userTime
    public static int[,,] skillupdateAttack =  { {   {3000,5000,8000},
                                                  {0,0,0},
                                                  {0,0,0},
                                                  {0,0,0}
                                                 },
                                                 {   {2000,3000,5000},
                                                  {0,0,0},
                                                  {0,0,0},
                                                  {0,0,0}
                                                 },
                                                 {   {-1,-1,-1},
                                                  {0,0,0},
                                                  {0,0,0},
                                                  {0,0,0}
                                                 },
                                                 {   {-1,-1,-1},
                                                  {0,0,0},
                                                  {0,0,0},
                                                  {0,0,0}
                                                 }
                                               };

    /// <summary>
    /// Shaped three blocks by four rows by three columns, while skillupdateAttack above is four
    /// blocks by four rows by three columns, so the first index here only goes up to 2. In
    /// skillupdateAttack only the first row of each block is non-zero, and blocks 2 and 3 hold -1
    /// there. Here, rows 2 and 3 of every block hold 10000 in every column.
    /// </summary>
    public static int[,,] skillupdateUseTime = { {   {4,6,8},
                                                  {4,6,8},
                                                  {10000,10000,10000},
                                                  {10000,10000,10000}
                                                 },
                                                 {   {4,6,8},
                                                  {4,6,8},
                                                  {10000,10000,10000},
                                                  {10000,10000,10000}
                                                 },
                                                 {   {4,6,8},
                                                  {4,6,8},
                                                  {10000,10000,10000},
                                                  {10000,10000,10000}
                                                 }
                                               };
    #endregion


    #region skillUpdate页面的技能介绍
    /// <summary>
    /// Three rows by four columns of skill descriptions, laid out like roleskillname. Columns 2 and
    /// 3 hold the same two texts in every row.
    /// </summary>
    public static string[,] skillUpdateSpecialDesc=  
                                               {{"使用时人物四周出现旋风，对所有障碍均无敌。",
                                                  "使英雄在一段时间内隐身，可穿越障碍及敌人。",
                                                  "使用时，人物前方降落一片闪电，范围性攻击敌人。",
                                                  "使用时，人物前方降落无数火球，击中敌人。"
                                                 },
                                                 {"范围性打击敌方目标。",
                                                  "一段时间内，可抵挡来自敌方的伤害。",
                                                  "使用时，人物前方降落一片闪电，范围性攻击敌人。",
                                                  "使用时，人物前方降落无数火球，击中敌人。",
                                                 },
                                                {"使用时，变身雪球，无敌向前滚动，辗压一切。",
                                                 "略",
                                                 "使用时，人物前方降落一片闪电，范围性攻击敌人。",
                                                  "使用时，人物前方降落无数火球，击中敌人。",
                                                }
                                               };

    /// <summary>
    /// Three by four, indexed like skillUpdateSpecialDesc. Each name ends with its own full-width
    /// comma or full stop, which becomes part of any text built from it.
    /// </summary>
    public static string[,] roleskillname =

                                              {{"旋风斩，",
                                                "暗影步，",
                                                "闪电风暴。",
                                                "火焰风暴，",
                                                },
                                                {"冰霜新星，",
                                                "魔法护盾，",
                                                "闪电风暴。",
                                                "火焰风暴。",
                                                },
                                              {"雪球，",
                                                "自然之助，",
                                                "闪电风暴。",
                                                "火焰风暴。",
                                                }
                                              };

    /// <summary>
    /// Has four rows, one more than roleskillname and skillUpdateSpecialDesc, so a row index of 3
    /// is valid here but throws in those tables.
    /// </summary>
    public static string[,] roleskillZhuanshu =
                                             {{"剑圣专属",
                                               "剑圣专属",
                                               "",
                                                ""
                                                 },
                                                {"冰女专属",
                                              "冰女专属",
                                              "",
                                                ""
                                                 },
                                              {"蓝猫专属",
                                                "蓝猫专属",
                                                "",
                                                ""
                                                 },
                                                 {"伊利丹专属",
                                              "伊利丹专属",
                                              "",
                                                ""
                                                 }};





    /// <summary>
    /// Four rows by five columns. Columns 2 and 3 are the same two shared icons in every row, while
    /// columns 0 and 1 carry the row number plus one as a prefix; for example, [2, 1] is
    /// 3heroskill2.
    /// </summary>
    public static string[,] skillIcon =

    {   {                      "1heroskill1",
                                "1heroskill2",
                                "skillall1",
                                "skillall2",
                                ""
                                },
                                {
                                "2heroskill1",
                                "2heroskill2",
                                "skillall1",
                                "skillall2",
                                ""
                                },
                                {
                                "3heroskill1",
                                "3heroskill2",
                                "skillall1",
                                "skillall2",
                                ""
                                },
                              {
                                "4heroskill1",
                                "4heroskill2",
                                "skillall1",
                                "skillall2",
                                ""
                                }
                                ,
                              };
    #endregion



    #region UpdateHeroItem
    /// <summary>
    /// Four rows by six items; row 3 repeats row 0 entry for entry.
    /// </summary>
    public static string[,] Equip_name = { { "幽灵系带",
                                             "支配头盔",
                                             "飞鞋",
                                             "强袭铠甲",
                                             "幻影斧",
                                             "蝴蝶"
                                            },
                                            {
                                             "空灵挂件",
                                             "秘法鞋",
                                             "纷争面纱",
                                             "A杖",
                                             "死灵书",
                                             "希瓦的守护",
                                            },
                                            {
                                             "相位鞋",
                                             "刃甲",
                                             "挑战头巾",
                                             "梅肯",
                                             "黑皇杖",
                                             "血精石",
                                            },
                                            {
                                             "幽灵系带",
                                             "支配头盔",
                                             "飞鞋",
                                             "强袭铠甲",
                                             "幻影斧",
                                             "蝴蝶"
                                            }};
    /// <summary>
    /// Four by six, the same shape as Equip_name. Each name is the row number, then item, then the
    /// column plus one, so [2, 4] is 2item5.
    /// </summary>
    public static string[,] gameAwardIcon1_name = {{"0item1",
                                                     "0item2",
                                                     "0item3",
                                                     "0item4",
                                                     "0item5",
                                                     "0item6",
                                                    },
                                                   {
                                                     "1item1",
                                                     "1item2",
                                                     "1item3",
                                                     "1item4",
                                                     "1item5",
                                                     "1item6",
                                                    },
                                                   {
                                                     "2item1",
                                                     "2item2",
                                                     "2item3",
                                                     "2item4",
                                                     "2item5",
                                                     "2item6",
                                                    },
                                                    {
                                                     "3item1",
                                                     "3item2",
                                                     "3item3",
                                                     "3item4",
                                                     "3item5",
                                                     "3item6",
                                                    }};

    /// <summary>
    /// Only three rows, unlike the four of gameAwardIcon1_name. Row 0 lists coin sprites and row 1
    /// demon sprites, each amount twice; row 2 alternates coin and demon, giving each amount once.
    /// The amounts match CoinsPay and DiamontsPay below.
    /// </summary>
    public static string[,] gameAwardIcon2_name = { { "coin_1000",
                                                     "coin_1000",
                                                     "coin_3000",
                                                     "coin_3000",
                                                     "coin_8000",
                                                     "coin_8000",
                                                    },
                                            {
                                                     "demon_100",
                                                     "demon_100",
                                                     "demon_300",
                                                     "demon_300",
                                                     "demon_800",
                                                     "demon_800",
                                                    },
                                            {
                                                    "coin_1000",
                                                    "demon_100",
                                                    "coin_3000",
                                                    "demon_300",
                                                    "coin_8000",
                                                    "demon_800",
                                            }};

    /// <summary>
    /// Seven rows by six columns, more rows than RoleMax. Every row is 2, 2, 2, 2, 0, 0, so the
    /// last two columns always give 0.
    /// </summary>
    public static int[,] heroupdateNeedRMB = {  {2,2,2,2,0,0},
                                                  {2,2,2,2,0,0},
                                                  {2,2,2,2,0,0},
                                                  {2,2,2,2,0,0},
                                                  {2,2,2,2,0,0},
                                                  {2,2,2,2,0,0},
                                                  {2,2,2,2,0,0}};
    /// <summary>
    /// Four entries, all equal to 4.
    /// </summary>
    public static int[] heroToTopNeedRMB = { 4,4,4,4 };
    #endregion



    #region 死亡界面需要复活花费的金币数量
    public const string menuheroGold_fill = "coin";
    public const string menuheroGold_empty = "";

    /// <summary>
    /// Nine rising amounts from 200 to 6000. A reader must keep the index within 0 to 8, because 9
    /// or more throws.
    /// </summary>
    public static int[] DieOverCost = { 200, 
                                          400,    
                                          600,
                                          800,
                                          1000,
                                          1500,
                                          2500,          
                                          4000,
                                          6000             
                                        };
    #endregion
    #region 游戏的运行界面part
    /// <summary>
    /// Four head sprite names, one per row of the role tables.
    /// </summary>
    public static string[] gameRunHead =
            {
                 "renwutouxiang",
                 "renwutouxiang2" ,
                 "renwutouxiang3",
                 "renwutouxiang4"               
            };

    /// <summary>
    /// Eight tip keys, the same count as Xiala_ZiTips, so indices 0 to 7 are valid in both.
    /// </summary>
    public static string[] gamerunTips =
        {
            "game_word01",
	        "game_word02",
	        "game_word03",
            "game_word04",
            "game_word05",
            "game_word06",
            "game_word07",
            "game_word08"
        };

    /// <summary>
    /// Three amounts, 100, 300 and 800, which match the numbers in the demon sprite names of
    /// gameAwardIcon2_name. CoinsPay pairs the same way with the coin sprites.
    /// </summary>
    public static int[] DiamontsPay =
        {
            100,
            300,
            800
        };
    public static int[] CoinsPay =
        {
            1000,
            3000,
            8000
        };

    /// <summary>
    /// Eight display strings, so indices run 0 to 7.
    /// </summary>
    public static string[] Xiala_ZiTips =
        { "准备出战",
            "全军出击",
            "线上争霸战",
	        "入侵野战",
	        "一塔攻坚战",
	        "Gank",
	        "中路大混战",
	        "反Gank"
        };

    /// <summary>
    /// These must stay const, because UIDataConstruct.Update uses several of them as switch case
    /// labels, which C# allows only for constants. Values run from -1 to 21 with no gaps or
    /// repeats, so a new state needs a fresh number.
    /// </summary>
    public const int GS_GAME_NULL = -1;
    public const int GS_GAME_MAINMENU = 0;
    public const int GS_GAME_PAUSE = 1;
    public const int GS_GAME_OVER_ACCOUNT = 2;
    /// <summary>
    /// UIDataConstruct groups this value 3 with PAUSE 1, OVER_ACCOUNT 2, RUN_ITEM 12, RUN_SKILL 13,
    /// RUN_ROLE 15 and DIEOVER 17 as in-game states. RUN_SKILL_UPDATE 14 is not in that group.
    /// </summary>
    public const int GS_GAME_RUN = 3;
    public const int GS_GAME_LOAD = 4;
    public const int GS_GAME_HELP = 5;
    public const int GS_GAME_ABOUT = 6;
    public const int GS_GAME_UPDATE_HERO = 7;
    public const int GS_GAME_UPDATE_HERO_ITEM = 8;
    public const int GS_GAME_UPDATE_HERO_SKILL = 9;
    public const int GS_GAME_UPDATE_HERO_SKILL_UPDATE = 10;
    public const int GS_GAME_UPDATE_HERO_ROLE = 11;
    public const int GS_GAME_RUN_ITEM = 12;
    public const int GS_GAME_RUN_SKILL = 13;
    public const int GS_GAME_RUN_SKILL_UPDATE = 14;
    public const int GS_GAME_RUN_ROLE = 15;
    public const int GS_GAME_SHOP = 16;
    public const int GS_GAME_DIEOVER = 17;
    public const int GS_GAME_TOOLS_SHOP = 18;
    public const int GS_GAME_TIPSHOW = 19;
    public const int GS_GAME_ACTIVITYCENTER = 20;
    public const int GS_GAME_RANK = 21;

    #endregion

    #region 剧情文本
    /// <summary>
    /// Fifteen rows by five columns of story lines. In every row, columns 3 and 4 repeat column 1
    /// exactly. Some column-0 entries end with a tab character that is part of the string.
    /// </summary>
    public static string[,] JuQingTxt=            {      {"战争号角响彻全场！战无不胜的英雄们，出发吧！","为了我们不朽的誓言，一定要攻入敌方，夺取全部阵地。","为了冰雪长存，攻入敌方，将他们变成冰雕。","为了我们不朽的誓言，一定要攻入敌方，夺取全部阵地。","为了我们不朽的誓言，一定要攻入敌方，夺取全部阵地。"},
                                                           {"小心前方的炸弹，碰到炸弹可是会受伤的哦","小小的陷阱妨碍不了我。","小小的陷阱妨碍不了我。","小小的陷阱妨碍不了我。","小小的陷阱妨碍不了我。"},
                                                           {"敌方英雄已经出现，击溃他！","不知死活的鼠辈，尝尝我的利刃，让他零补刀。","告诉我，你想变成什么样的冰雕？","不知死活的鼠辈，尝尝我的利刃，让他零补刀。","不知死活的鼠辈，尝尝我的利刃，让他零补刀。"},
                                                           {"干的不错！敌方英雄已经逃走，一定要彻底剿灭他！","想逃，没那么容易，我送你回老家！","想去哪？你这个胆小鬼，变成我的冰雕收藏吧。","想逃，没那么容易，我送你回老家！","想逃，没那么容易，我送你回老家！"},
                                                           {"前方出现敌人投尸车，看来他们真是有备而来。","该死！一定要守住1塔，才能夺回主动权，拼了！","该死的敌人。我的寒冰会守护住1塔。","该死！一定要守住1塔，才能夺回主动权，拼了！","该死！一定要守住1塔，才能夺回主动权，拼了！"},
                                                           {"兵线优势，现在从后路偷袭包抄，顺便做个补给吧！","Gank，这招一定让他们全线崩溃。","呵呵，寒冰悄悄的偷袭他们！","Gank，这招一定让他们全线崩溃。","Gank，这招一定让他们全线崩溃。"},
                                                           {"我方英雄前来支援，你不是一个人在战斗。","好极了，大家一起上，逼他们团战。","大家跟随我的寒冰，迎接团战！","好极了，大家一起上，逼他们团战。","好极了，大家一起上，逼他们团战。"},
                                                           {"已经到达敌方阵营，敌方怪物越来越强，要小心应付。","好极了，为了荣誉，一定会战斗到最终胜利。","加油，胜利就在眼前！","好极了，为了荣誉，一定会战斗到最终胜利。","好极了，为了荣誉，一定会战斗到最终胜利。"},
                                                           {"不好，前方有敌人架设的强劲boss，要携带好自己的装备，及时做必要的补给。\t","这帮不知死活的蠢货，非要让他们尝尝我的利刃！","愚蠢的敌人，我要让你们尝尝最恐怖的寒冷！","这帮不知死活的蠢货，非要让他们尝尝我的利刃！","这帮不知死活的蠢货，非要让他们尝尝我的利刃！"},
                                                           {"敌人地宫已经失陷，残余势力已经被迫撤到2塔以后，赶快占领地宫。\t","不知道有没有适合我的装备，赶快看看！","这件装备是我的！","不知道有没有适合我的装备，赶快看看！","不知道有没有适合我的装备，赶快看看！"},
                                                           {"不要将任何物资留给敌人！","越到敌人腹地，越砍得过瘾！","冰雪长存，真是开心啊！","越到敌人腹地，越砍得过瘾！","越到敌人腹地，越砍得过瘾！"},
                                                           {"反攻的号角已经吹响！英雄们已经不断集结。","快随我一同杀进地方阵营，夺取属于我们的领土阵地。","快随我一同杀进地方阵营，夺取属于我们的领土阵地。","快随我一同杀进地方阵营，夺取属于我们的领土阵地。","快随我一同杀进地方阵营，夺取属于我们的领土阵地。"},
                                                           {"前方是敌人防守高低，敌人火力凶猛，注意及时补给。\t","我要释放心中的怒火，占领敌方高地！","冰雪将在敌方的高地降临！","我要释放心中的怒火，占领敌方高地！","我要释放心中的怒火，占领敌方高地！"},
                                                           {"胜利在望，但是别着急，休养生息迎接最后的决战！","胜利在望，但是别着急，休养生息迎接最后的决战！","胜利在望，但是别着急，休养生息迎接最后的决战！","胜利在望，但是别着急，休养生息迎接最后的决战！","胜利在望，但是别着急，休养生息迎接最后的决战！"},
                                                           {"最后的决战，攻下对方主城！","我让他们彻底回老家！","我让他们彻底回老家！","我让他们彻底回老家！","我让他们彻底回老家！"}};
    #endregion
}
