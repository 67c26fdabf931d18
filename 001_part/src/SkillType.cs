/// <summary>
/// Skill kinds, with None as 0 and two skills after it.
/// </summary>
public enum SkillType {
	None = 0,
	发射火箭,
	冲击波,
}
