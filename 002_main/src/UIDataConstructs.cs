/// <summary>
/// One equipment card of a hero (UIReadData.getCurrentEquipData). Conditions holds the
/// 1-based indexes into UIReadData.mission_cons of its two missions; Rewards holds one row
/// per reward: [i,0] the reward kind, [i,1] the amount.
/// </summary>
public class UIEquipConstruct
{
    public int[] Conditions;
    public int[,] Rewards;
}

/// <summary>
/// One mission a card asks for (UIReadData.mission_cons).
/// </summary>
public class UIMissonConstruct
{
    public string mission_Type;
    public string mission_desc;
    public int mission_value;
    public bool mission_expendable;
}

/// <summary>
/// One level of a hero skill (UIReadData.getCurSkillData / skill_cons).
/// property_desc is a comma-separated list whose first entry is the property name.
/// </summary>
public class UISkillDataConstruct
{
    public string SkillName;
    public string Skilldesc;
    public string property_desc;
    public int property_value_exclusive;
    public int property_value_Unexclusive;
    public int SkillCost;
}

/// <summary>
/// One level of a hero (UIReadData.getCurrentRoleData). Open_Skill is "first,second"
/// (an empty part when that skill is not open yet); OpenSkill_type holds the skill type
/// numbers of the open skills.
/// </summary>
public class UIRoleDataConstruct
{
    public int RoleMaxHp;
    public int RoleAttack;
    public int RoleLucky;
    public string Open_Skill;
    public int[] OpenSkill_type;
}

/// <summary>
/// One tool of the in-run tools shop (UIReadData.tools_cons).
/// toolsPriceType and toolsID are 1-based icon indexes; toolsUseTime is the full use time.
/// </summary>
public class UIToolsConstruct
{
    public int toolsID;
    public string toolsName;
    public string toolsDesc;
    public int toolsPrice;
    public int toolsPriceType;
    public float toolsUseTime;
}

/// <summary>
/// One in-run mission (UIReadData.gameMissions). mission_Type is a 1-based icon index.
/// </summary>
public class UIGameMisson
{
    public int mission_Type;
    public string mission_desc;
    public int mission_value;
    public int mission_Totalvalue;
    public int mission_Rewards;
}

/// <summary>
/// A mission and whether it was completed (UIReadData.gameMissionsList, keyed "1", "2" ...).
/// </summary>
public class UIGameMisson_State
{
    public UIGameMisson mission;
    public bool isComplete;
}
