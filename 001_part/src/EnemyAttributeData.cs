/// <summary>
/// Plain data record of one enemy's per-level numbers, with hp and level held as strings.
/// </summary>
public class EnemyAttributeData
{
	public int levelId;
	public int id;
	public string level;
	public int attack;
	public string hp;
	public float activeDis;
	public float moveDis;
	public float attackDis;
	public float actionSpeed;
	public float runSpeed;
}
