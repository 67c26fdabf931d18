using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's records, kept on the device (no rank server): the highest score and distance,
/// and the best scores of the last runs (at most RANK_SIZE), in PlayerPrefs through MD5Code.
/// GetGameRank fills rankUsersInfo with those scores, best first, under the player's nickname (the
/// SDK's, else "Guest"), and mUserInfo with the best one.
/// </summary>
public class RankManager {
	private const int RANK_SIZE = 10;
	private const string KEY_HIGHEST_SCORE = "RankHighestScore";
	private const string KEY_HIGHEST_DISTANCE = "RankHighestDistance";
	private const string KEY_RANK_SCORES = "RankScores";
	private const string PLAYER_NAME = "Guest";

	private static RankManager mInstance;

	public static RankManager instance {
		get {
			if (mInstance == null) {
				mInstance = new RankManager();
			}
			return mInstance;
		}
	}

	public AldeniaUserInfo mUserInfo;
	public AldeniaUserInfo[] rankUsersInfo;
	/// <summary>The close of the rank period; local records have none.</summary>
	public string overTime = "";

	public int highestScore {
		get { return getInt(KEY_HIGHEST_SCORE); }
	}

	public int highestDistance {
		get { return getInt(KEY_HIGHEST_DISTANCE); }
	}

	/// <summary>Keeps score as the highest score when it beats it; true when it did.</summary>
	public bool SaveScore(int score) {
		if (score > highestScore) {
			setInt(KEY_HIGHEST_SCORE, score);
			return true;
		}
		return false;
	}

	public void SaveDistance(int distance) {
		if (distance > highestDistance) {
			setInt(KEY_HIGHEST_DISTANCE, distance);
		}
	}

	/// <summary>Puts the run's score among the kept scores and keeps the highest score.</summary>
	public void HandlePlayerScoreOnGameOver(int score) {
		List<int> scores = getScores();
		scores.Add(score);
		scores.Sort((a, b) => b.CompareTo(a));
		if (scores.Count > RANK_SIZE) {
			scores.RemoveRange(RANK_SIZE, scores.Count - RANK_SIZE);
		}
		PlayerPrefs.SetString(MD5Code.Encode(KEY_RANK_SCORES), MD5Code.Encode(string.Join(",", scores)));
		PlayerPrefs.Save();
		SaveScore(score);
	}

	public void GetGameRank(CallBack_Void onGetRank) {
		List<int> scores = getScores();
		rankUsersInfo = new AldeniaUserInfo[scores.Count];
		for (int i = 0; i < scores.Count; i++) {
			AldeniaUserInfo info = new AldeniaUserInfo();
			info.rank = i + 1;
			info.score = scores[i].ToString();
			info.nickName = AldeniaManager.instance.aldeniaSDK.getNickName() != "" ? AldeniaManager.instance.aldeniaSDK.getNickName() : PLAYER_NAME;
			rankUsersInfo[i] = info;
		}
		mUserInfo = scores.Count > 0 ? rankUsersInfo[0] : null;
		if (onGetRank != null) {
			onGetRank();
		}
	}

	private List<int> getScores() {
		List<int> scores = new List<int>();
		string str = MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(KEY_RANK_SCORES), ""));
		if (!string.IsNullOrEmpty(str)) {
			string[] parts = str.Split(',');
			for (int i = 0; i < parts.Length; i++) {
				int v;
				if (int.TryParse(parts[i], out v)) {
					scores.Add(v);
				}
			}
		}
		return scores;
	}

	private int getInt(string key) {
		int v = 0;
		int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(key), "")), out v);
		return v;
	}

	private void setInt(string key, int value) {
		PlayerPrefs.SetString(MD5Code.Encode(key), MD5Code.Encode(value.ToString()));
		PlayerPrefs.Save();
	}
}
