/*
 * Names for the screen state kept by LTUIInterface.setState(int)/getState(). The numbers are
 * the ones of UIconfig.GS_GAME_*, which the same screens also use by number
 * (setState(7), getState() == 16 ...), so every name below is another name of one of them.
 */

/// <summary>
/// States of the hero upgrade screen (UIUpdateHero) and the panels it opens.
/// </summary>
public enum State
{
    OnMainMenu = UIconfig.GS_GAME_MAINMENU,
    OnPlaying = UIconfig.GS_GAME_RUN,
    OnHeroShow = UIconfig.GS_GAME_UPDATE_HERO,
    OnClickItemChoice = UIconfig.GS_GAME_UPDATE_HERO_ITEM,
    OnClickSkillChoice = UIconfig.GS_GAME_UPDATE_HERO_SKILL,
    OnSkillUpdate = UIconfig.GS_GAME_UPDATE_HERO_SKILL_UPDATE,
    OnRoleUpdate = UIconfig.GS_GAME_UPDATE_HERO_ROLE,
    OnShopping = UIconfig.GS_GAME_SHOP,
    OnShowTips = UIconfig.GS_GAME_TIPSHOW,
}

/// <summary>
/// States around the skill upgrade panel (UISkillUpdateProperty).
/// </summary>
public enum UIState
{
    EHeroAttribute = UIconfig.GS_GAME_UPDATE_HERO,
    EHeroSkill = UIconfig.GS_GAME_UPDATE_HERO_SKILL_UPDATE,
}

/// <summary>
/// States around the skill choice panel (UISkillItemDescription), compared with the int state.
/// </summary>
public static class SceneState
{
    public const int UIUp = UIconfig.GS_GAME_UPDATE_HERO;
    public const int UIUpadateRole = UIconfig.GS_GAME_UPDATE_HERO_SKILL;
}

/// <summary>
/// States of the main menu's panels.
/// </summary>
public enum GameModeState
{
    UIMainMenuPanelState = UIconfig.GS_GAME_MAINMENU,
    UIMainHelpState = UIconfig.GS_GAME_HELP,
    UIMainAboutState = UIconfig.GS_GAME_ABOUT,
    UIItemDescriptionState = UIconfig.GS_GAME_UPDATE_HERO_ITEM,
}

/// <summary>
/// States of the run that the in-run upgrade panels return to.
/// </summary>
public enum ComType
{
    GS_GAME_PAUSE = UIconfig.GS_GAME_PAUSE,
    GS_GAME_OVER_ACCOUNT = UIconfig.GS_GAME_OVER_ACCOUNT,
    GS_GAME_UPDATEEQUIPMENT = UIconfig.GS_GAME_RUN_ROLE,
    DIE_OVER = UIconfig.GS_GAME_DIEOVER,
}

/// <summary>
/// States of the run's panels, compared with the int state.
/// </summary>
public static class UISTATE
{
    public const int RUN_PAUSE_PANEL = UIconfig.GS_GAME_PAUSE;
    public const int RUN_ACCOUNT_PANEL = UIconfig.GS_GAME_OVER_ACCOUNT;
    public const int RUN_PANEL = UIconfig.GS_GAME_RUN;
    public const int RUN_UPDATE_PANEL = UIconfig.GS_GAME_RUN_ITEM;
    public const int RUNSHOP_PANEL = UIconfig.GS_GAME_SHOP;
    public const int RUN_UPDATE_DIE_PANEL = UIconfig.GS_GAME_DIEOVER;
    public const int RUNITEMSHOP_PANEL = UIconfig.GS_GAME_TOOLS_SHOP;
    public const int MESSAGEBOX_PANEL = UIconfig.GS_GAME_TIPSHOW;
}

/// <summary>
/// The screens LTUIInterface refreshes after a purchase, by the state they are shown in.
/// </summary>
public enum GameState
{
    Step_EquipEnd = UIconfig.GS_GAME_OVER_ACCOUNT,
    Step_TheHero = UIconfig.GS_GAME_UPDATE_HERO,
    Step_TheEquipList = UIconfig.GS_GAME_UPDATE_HERO_ITEM,
    Step_SkillMenu = UIconfig.GS_GAME_UPDATE_HERO_SKILL,
    Step_Update_Skill = UIconfig.GS_GAME_UPDATE_HERO_SKILL_UPDATE,
    Step_Update_Level = UIconfig.GS_GAME_UPDATE_HERO_ROLE,
    Step_GameRunSkill = UIconfig.GS_GAME_RUN_SKILL,
    Step_GameRunSkillUpdate = UIconfig.GS_GAME_RUN_SKILL_UPDATE,
}

/// <summary>
/// Keys of the drifting words of the upgrade panels (UtilsDfriftingWord keys "0" to "9"):
/// level, max HP, attack, luck, skills, as the menu panels number them.
/// </summary>
public enum WordType
{
    HEIGHT_DAMAGE = 0,
    HP_DAMAGE = 1,
    DAMAGE = 2,
    BORN_HP = 3,
    SILVER = 4,
}

/// <summary>
/// Role ids as the UI gives them: the first role is 100, the role index is id - 100.
/// </summary>
public enum RoleTypeInUI
{
    UIRT_SHELDON = 100,
}
