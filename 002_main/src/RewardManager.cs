/*
 * Lazily created singleton that keeps a per-role, per-reward flag in PlayerPrefs, with both the
 * key and the value encoded.
 */
using UnityEngine;

public class RewardManager {

	private static RewardManager instance;
	
	private RewardManager(){
	}
	
	public static RewardManager getInstance(){
		if(instance == null)
			instance = new RewardManager();
		return instance;
	}

	/// <summary>
	/// Returns true while the stored flag is 0, which is also the default when nothing is saved.
	/// After setHasGetReward stores 1, it returns false.
	/// </summary>
	public bool HasGetReward(int roleId, int rewardId){
		string hasGetKey = MD5Code.Encode("hasgetAward" + roleId + "_" + rewardId);
		string hasGet = MD5Code.Encode (0 + "");
		return int.Parse (MD5Code.Decode (PlayerPrefs.GetString (hasGetKey, hasGet))) == 0;
	}

	public void setHasGetReward(int roleId, int rewardId){
		string hasGetKey = MD5Code.Encode("hasgetAward" + roleId + "_" + rewardId);
		string hasGet = MD5Code.Encode (1 + "");
		PlayerPrefs.SetString (hasGetKey, hasGet);
	}
}
