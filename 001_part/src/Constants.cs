public class Constants
{
    /// <summary>
    /// 标签 start
    /// </summary>
    public const string TAG_START = "start";

    /// <summary>
    /// 标签 end
    /// </summary>
    public const string TAG_END = "end";

    /// <summary>
    /// 标签 playercollider
    /// </summary> 
    public const string TAG_PLAYERCOLLIDER = "playercollider"; 

    /// <summary>
    /// 标签 Skill
    /// </summary> 
    public const string TAG_SKILL = "Skill";

    /// <summary>
    /// 标签 SuperSkill
    /// </summary> 
    public const string TAG_SUPERSKILL = "SuperSkill";

    /// <summary>
    /// 标签 skill_pet_attack
    /// </summary> 
    public const string TAG_SKILL_PET_ATTACK = "skill_pet_attack";

    /// <summary> 
    /// 标签 bullet
    /// </summary>
    public const string TAG_BULLET = "bullet";

    /// <summary>
    /// 标签 chast
    /// </summary> 
    public const string TAG_CHAST = "chast";

    /// <summary>
    /// 标签 follow
    /// </summary> 
    public const string TAG_FOLLOW = "follow";

    /// <summary>
    /// 标签 Attack
    /// </summary> 
    public const string TAG_ATTACK = "Attack";

    /// <summary>
    /// 标签 mech - 机器
    /// </summary> 
    public const string TAG_MECH = "Mech";

    /// <summary>
    /// 玩家角色名称
    /// </summary>
    public const string NAME_PLAYER = "Player";

    /// <summary>
    /// 敌人攻击倍数
    /// </summary>
    public const float NUM_ATTACK_MULTIPLE = 1.5f;


}
