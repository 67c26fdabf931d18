// Stand-in for the platform's funnel analytics services DevieceLogManager and StepLoggerManager
// (not the real SDK): each call only logs one line.
using UnityEngine;

public class DevieceLogManager
{
	static DevieceLogManager _instance;

	public static DevieceLogManager instance
	{
		get
		{
			if (_instance == null) _instance = new DevieceLogManager();
			return _instance;
		}
	}

	public void SendStartGameStep() { Debug.Log("DevieceLogManager: SendStartGameStep"); }
	public void SendEnterGameStep() { Debug.Log("DevieceLogManager: SendEnterGameStep"); }
	public void SendLoadingStart() { Debug.Log("DevieceLogManager: SendLoadingStart"); }
	public void SendLoadingFinish() { Debug.Log("DevieceLogManager: SendLoadingFinish"); }
	public void SendFinish() { Debug.Log("DevieceLogManager: SendFinish"); }
}

public class StepLoggerManager
{
	static StepLoggerManager _instance;

	public static StepLoggerManager Instance
	{
		get
		{
			if (_instance == null) _instance = new StepLoggerManager();
			return _instance;
		}
	}

	public void SendStep(int step) { Debug.Log("StepLoggerManager: SendStep " + step); }
}
