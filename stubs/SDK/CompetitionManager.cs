// Stand-in for the SDK's ranking-event server CompetitionManager.Instance (not the real SDK):
// there is no server, so each request is answered on the next frame with an empty reply.
using System;
using System.Collections.Generic;

public class CompetitionManager
{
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
		ReplyEmpty(onReply);
	}

	public void addCompetitionData(Action<string> onReply, int value1, int value2, int value3, Dictionary<string, object> data)
	{
		ReplyEmpty(onReply);
	}

	static void ReplyEmpty(Action<string> onReply)
	{
		SdkFrameRunner.NextFrame(() =>
		{
			if (onReply != null)
				onReply("");
		});
	}
}

// The competition server's reply as the rank screens read it (the stand-in never fills one).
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
