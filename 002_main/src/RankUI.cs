/*
 * Shows the in-game leaderboard. When the panel is enabled it resets the scroll panel and, unless
 * this is the first open, asks RankManager for rankings. The callback OnGetGameRank rebuilds one
 * row per returned user under the grid and fills the player's own time, rank and score labels. On
 * the first open, Start instead stores the firstOpenRank flag and shows the nickname panel. Rows
 * are kept in rankItemList so DestroyRankItem can remove them before a rebuild or on close.
 */
using UnityEngine;
using LitJson;
/// <summary>
/// 游戏内排行榜
/// </summary>
public class RankUI : MonoBehaviour {
	public const string Name = "UIRankPanel";
	public UIGrid grid;
	public UILabel timeLabel;
	public UILabel scoreLabel;
	public UILabel rankLabel;
	public Transform DragPanel;
	private AldeniaUserInfo[] infos; 
	public int curColumnId;
	private int preColumnId;
	private float iconheight = 85;
	private int count = 0;

	public GameObject rewardBtn;
	private RankManager rankManager;

	private GameObject[] rankItemList;
	private Vector4 clipR;

	void Awake(){ 
		// Caches the starting clip range so OnEnable can restore it, undoing any scroll offset
		// left from the last time the panel was shown.
		clipR = DragPanel.gameObject.GetComponent<UIPanel> ().clipRange;
	}
	void OnEnable () 
	{ 
		rewardBtn.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
		rankManager = RankManager.instance;
		// Position, clip range and spring target are reset together so the list reopens at its
		// starting offset.
		DragPanel.transform.localPosition = Vector3.zero;
		DragPanel.transform.GetComponent<UIPanel> ().clipRange = clipR;
		DragPanel.GetComponent<SpringPanel> ().target = Vector3.zero;
		// A flag of 0 means the first open; Start handles that case, so no rank request is sent
		// then.
		if (PlayerPrefs.GetInt ("firstOpenRank", 0) != 0) {
			GetGameRank ();
		}
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(LTUIInterface.instance.getState()==21){
				OnClose();
			}
		}
	}
	void Start(){
		// Start runs after the first OnEnable, so on that first open the flag is still 0 here;
		// setting it to 1 makes later enables fetch rankings.
		if (PlayerPrefs.GetInt ("firstOpenRank", 0) == 0) {
			PlayerPrefs.SetInt ("firstOpenRank", 1);
			UIManager.instance.ShowPanel(UpdateNicknameUI.Name,1210);
			LTUIInterface.instance.setState(-1);
		}
	}

	/// <summary>
	/// 请求游戏数据服务器
	/// </summary>
	public void GetGameRank()
	{
		Debug.Log ("GetGameRank");
		// The callback takes no arguments; OnGetGameRank reads the results from rankManager's
		// fields.
		rankManager.GetGameRank (OnGetGameRank);
	}

	/// <summary>
	/// 请求游戏数据服务器回调
	/// </summary>
	private void OnGetGameRank() 
	{  
		// Old rows are destroyed first so a repeated fetch does not stack duplicate rows.
		DestroyRankItem ();
		infos = rankManager.rankUsersInfo;
		Debug.Log ("infos_length:"+(infos == null ? 0 : infos.Length));
		if (infos != null) {
			AldeniaUserInfo user;
			GameObject itemprefab = Resources.Load("UI/RankListItem", typeof(GameObject)) as GameObject;

			rankItemList = new GameObject[infos.Length];
			for (int i = 0; i < infos.Length; ++i)
			{
				user = infos[i];
				GameObject newList = GameObject.Instantiate(itemprefab) as GameObject;
				rankItemList [i] = newList;
				newList.name = "item"+i;
				newList.SetActive(true);
				newList.transform.parent = grid.transform;
				newList.transform.localScale = Vector3.one;
				// Ranks 1 to 3 replace the number label with a medal sprite; the label text is
				// still set below but stays hidden.
				if(user.rank==1){
					newList.transform.FindChild("all/rank1").gameObject.SetActive(true);
					newList.transform.FindChild("all/Label").gameObject.SetActive(false);
					newList.transform.FindChild("all/rank1").GetComponent<UISprite>().spriteName = "gold";
				}else if(user.rank==2){
					newList.transform.FindChild("all/rank1").gameObject.SetActive(true);
					newList.transform.FindChild("all/Label").gameObject.SetActive(false);
					newList.transform.FindChild("all/rank1").GetComponent<UISprite>().spriteName = "silver";
				}else if(user.rank==3){
					newList.transform.FindChild("all/rank1").gameObject.SetActive(true);
					newList.transform.FindChild("all/Label").gameObject.SetActive(false);
					newList.transform.FindChild("all/rank1").GetComponent<UISprite>().spriteName = "bronze";
				}
				newList.transform.FindChild("all/Label").GetComponent<UILabel>().text=user.rank+".";
				newList.transform.FindChild("all/score").GetComponent<UILabel>().text=(user.score==null?"":user.score);
				newList.transform.FindChild("all/name").GetComponent<UILabel>().text=(user.nickName==null?"":user.nickName);
				Debug.Log ("infos_info.rank:"+user.rank);
				Debug.Log ("infos_info.score:"+user.score);
				Debug.Log ("infos_info.nickName:"+user.nickName);
				// Only the last row hides the first two background children; with 5 users, only
				// item4 hides them.
				if(i==infos.Length-1){
					newList.transform.FindChild("background").GetChild(0).gameObject.SetActive(false);
					newList.transform.FindChild("background").GetChild(1).gameObject.SetActive(false);
				}else{
					newList.transform.FindChild("background").GetChild(0).gameObject.SetActive(true);
					newList.transform.FindChild("background").GetChild(1).gameObject.SetActive(true);
				}	
				newList.transform.localPosition=Vector3.zero;
 				++count;
			}
		}
		grid.repositionNow = true;
		grid.Reposition ();
		// Toggling the drag panel off and on makes its components run OnDisable and OnEnable again
		// after the grid is laid out.
		DragPanel.gameObject.SetActive (false);
		DragPanel.gameObject.SetActive (true);
		// With more than 6 rows dragging is always allowed; with 7 users it can drag, while with 6
		// it is disabled if the content fits.
		if (infos != null && infos.Length > 6)
			DragPanel.GetComponent<UIScrollView> ().disableDragIfFits = false;
		else
			DragPanel.GetComponent<UIScrollView> ().disableDragIfFits = true;
		timeLabel.text = rankManager.overTime;
		if (rankManager.mUserInfo != null) {
			rankLabel.text = string.Concat (rankManager.mUserInfo.rank);
			scoreLabel.text = (rankManager.mUserInfo.score==null?"":rankManager.mUserInfo.score);
		} else { 
			rankLabel.text = "";
			scoreLabel.text = "";
		}
	}
	/// <summary>
	/// 销毁rankitem
	/// </summary>
	public void DestroyRankItem()
	{
		// The list is set to null after destroying, so a second call does nothing.
		if (rankItemList != null) {
			for (int i = 0; i < rankItemList.Length; ++i) {
				GameObject.Destroy (rankItemList [i]);
			}
			rankItemList = null;
		}
	}

	public void OnClose()
	{
		if(LTUIInterface.instance.getState()==21)
		{
			MusicManager.self.playButtonClick();
			DestroyRankItem ();
			UIManager.instance.HidePanel(Name, false);
			// Returns to the account panel only when the previous state was 2; otherwise the panel
			// just hides.
			if (LTUIInterface.instance.getPreState () == 2) {
				UIManager.instance.ShowPanel("GameAccountPanel",0);
				LTUIInterface.instance.setState(2);
			}
		}
	}

	public void GetReward()
	{
		Debug.Log ("Get Reward");
		MusicManager.self.playButtonClick();
		AldeniaManager.instance.aldeniaSDK.openOldRank ("", "dailyRank");
	}
}
