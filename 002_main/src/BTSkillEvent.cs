/// <summary>
/// Event raised under the "BTUseSkill" tag that carries an id, a skill index and an effect time,
/// each copied unchanged from the constructor.
/// </summary>
public class BTSkillEvent : GameEvent
{
	public const string _TAG = "BTUseSkill";
	public int id;
	public int skillIndex;
	public float effectTime;
	public BTSkillEvent(int id,int skillIndex,float effectTime):base("BTUseSkill")
	{
		this.id = id;
		this.skillIndex = skillIndex;
		this.effectTime = effectTime;
	}
}
