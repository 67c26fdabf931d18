// Stand-in for the SDK's ranking-event server CompetitionManager.Instance (not the real SDK, and
// no game server is rebuilt here). It keeps, on this machine, the scores the game sends it: the
// best one, in PlayerPrefs (key CompetitionManager.score). Each request is answered on the next
// frame in the reply shape UIDataSever.parseCompetitionData reads: status 1 and the event's data
// (time, id, title, images, date, myrank, rank, score), in which the one player of this machine
// (the account stand-in's guest, with its nickname) stands first with its best score, or no rank
// before a score was sent. The stand-in's event is one period with no end and no past periods:
// time 0 (no countdown), id and date "local", no oldrank (so no rank reward). With the phone
// offline (GAME_SDK_ONLINE=0) the reply is empty, as from a server that cannot be reached.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class CompetitionManager
{
	const string ScoreKey = "CompetitionManager.score";

	static CompetitionManager _instance;

	public static CompetitionManager Instance
	{
		get
		{
			if (_instance == null) _instance = new CompetitionManager();
			return _instance;
		}
	}

	public void getCompetitionData(Action<string> onReply)
	{
		Reply(onReply);
	}

	// The game sends its score as data["score"]; the three values are not read.
	public void addCompetitionData(Action<string> onReply, int value1, int value2, int value3, Dictionary<string, object> data)
	{
		object sent;
		if (SdkSettings.Online && data != null && data.TryGetValue("score", out sent))
		{
			int score = Convert.ToInt32(sent);
			if (!PlayerPrefs.HasKey(ScoreKey) || score > PlayerPrefs.GetInt(ScoreKey))
				PlayerPrefs.SetInt(ScoreKey, score);
		}
		Reply(onReply);
	}

	static void Reply(Action<string> onReply)
	{
		string reply = SdkSettings.Online ? Ranking() : "";
		SdkFrameRunner.NextFrame(() =>
		{
			if (onReply != null)
				onReply(reply);
		});
	}

	static string Ranking()
	{
		Dictionary<string, object> mine = new Dictionary<string, object>();
		List<object> rows = new List<object>();
		List<object> scores = new List<object>();
		if (PlayerPrefs.HasKey(ScoreKey))
		{
			int best = PlayerPrefs.GetInt(ScoreKey);
			AldeniaSDK account = AldeniaManager.instance.aldeniaSDK;
			mine["rank"] = 1;
			mine["score"] = best;
			rows.Add(new Dictionary<string, object> { { "uid", account.getUid() }, { "nickname", account.getNickName() }, { "score", best }, { "rank", 1 } });
			scores.Add(best);
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{ "time", 0 }, { "id", "local" }, { "title", "" }, { "images", "" }, { "date", "local" },
			{ "myrank", mine }, { "rank", rows }, { "score", scores },
		};
		return JsonSerializer.Serialize(new Dictionary<string, object> { { "status", 1 }, { "data", data } });
	}
}

// The competition server's reply as the rank screens read it (UIDataSever fills it).
public class CompetitionData
{
	public string id;
	public string serverData;
	public int overTime;
	public string imgURL;
	public string title;
	public AldeniaUserInfo mRankInfo;
	public AldeniaUserInfo[] otherRankInfos;
}
