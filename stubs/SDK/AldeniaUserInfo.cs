// Stand-in for the account SDK's user record (not the real SDK): one player's entry in a rank
// list, as the rank screens and the project's RankManager fill and read it.
public class AldeniaUserInfo
{
	public string userId;
	public string nickName;
	public string score;
	public int rank;
	public bool mySelf;
}
