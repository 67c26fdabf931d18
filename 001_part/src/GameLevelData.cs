/// <summary>
/// Plain data record of one level's settings, mixing int, float and string fields, with no
/// behaviour of its own.
/// </summary>
public class GameLevelData
{
	public int id;
	public int type;
	public int target;
	public int sceneId;
	public float moveSpeed;
	public int cameraFar;
	public string skyScale;
	public int attackDistance;
	public int storyId;
	public int loop;
	public string other;
	public string lostType;
	public int lostRandom;
	public int putWeapon;
	public int skillRandom;
	public string skillRange;
	public string giftPackage;
	public string addObject;
}
