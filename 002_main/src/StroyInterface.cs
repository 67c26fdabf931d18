/// <summary>
/// Holds the shared story and tutorial state in one MonoBehaviour reached through the static self,
/// plus plain data classes for a story entry. StoryCheck polls the tip index every frame. It also
/// reads the pending story index and sets it back to -1 once read. A value of -1 in either means
/// there is nothing to show.
/// </summary>
public class storyConstruct
{
	public StoryDataConstruct cons;
	public string[] HeroWords;
	public string[] HeroIcons;
}
public class StoryDataConstruct
{
	public int StoryID;
	public string Storytitle;
	public string NPCWords;
	public string NPCIcon;
	public string HeroWords;
	public string HeroIcon;
}
public class StoryInterface : UnityEngine.MonoBehaviour
{
	public static StoryInterface self;
	// Use this for initialization
	void Awake()
	{
		self = this;
	}
	/// <summary>
	/// Story number counting from 1; StoryCheck reads the StoryDatas entry at this value minus 1.
	/// </summary>
	private int GameInstructIndex = -1;
	public int isTimeToInstructGame()
	{
		return GameInstructIndex;
	}
	public void setInstructGame(int index)
	{
		GameInstructIndex = index;
	}

	private int MissionID = 1;
	public int getCurMission() {
		return MissionID;
	}

	private bool isEnd = false;
	public void setIsMissionEnd(bool ending) {
		isEnd = ending;
	}
	public bool getIsMissionEndd() {
		return isEnd;
	}
	
	private bool isFailed = false;
	public void setIsMissionFailed(bool ending) {
		isFailed = ending;
	}
	public bool getIsMissionFailed() {
		return isFailed;
	}
	
	public void setCurMission(int index) {
		MissionID = index;
	}
	private int currentMissonValue = 0;
	public int getCurrentMissionValue() {
		return currentMissonValue;
	}

	private float storyTime=0;
	public void setStoryTime(float time)
	{
		storyTime = time;
	}

	public float getStoryTime()
	{
		return storyTime;
	}

	private int tipsIndex=-1;
	public int getTipsShowIndex ()
	{
		return tipsIndex;
	}
	public void setTipsShowIndex (int index)
	{
		tipsIndex = index;
	}
}
