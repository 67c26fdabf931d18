/// <summary>
/// Battle turn states for bosses, two characters and two pets; None is 0.
/// </summary>
public enum PVEBattleState
{
    None=0,
    Boss普攻 = 1,
    Boss技能 = 2,
    人物1普攻 = 3,
    人物1技能1 = 4,
    人物1技能2 = 5,
    人物2普攻 = 6 ,
    人物2技能1 = 7,
    人物2技能2 = 8,
    宠物1技能 = 9 ,
    宠物2技能 = 10
}

public enum PVESkillType
{
    人物技能 = 0,
    宠物技能 = 1,
}
