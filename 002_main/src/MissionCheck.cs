/*
 * Shows the banners of the level-mission system: two sliding frames with the current mission's
 * text and icon, and a failure banner. ShowMissionInfo and CheckMissionSystem poll StoryInterface
 * for the current mission id. When the id differs from preMissionID, they replay both slide
 * tweens, look up the next level's first undone mission and fill the frames. An id of 0 or less
 * hides the frames. CheckMissionSystem first handles failure, which clears the mission. The
 * remaining public methods are called by name as NGUI tween-finished callbacks and hide or reverse
 * the banners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionCheck : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other code can reach the active instance.
	/// </summary>
	public static MissionCheck self;
	//关卡任务系统
	public GameObject MissionSystem;
	private GameObject missionlefttorightkuang;
	private GameObject missionrighttoleftkuang;
	private GameObject missionComplete;
	private GameObject missionFailed;
	private GameObject missionRewards;

	/// <summary>
	/// -1 means no mission is shown. Any other value is the id whose frames were last set up, which
	/// stops the setup from repeating each poll.
	/// </summary>
	private int preMissionID=-1;
	public float kuangTime = 1f;
	public float CompleteTime =1f;
	private int premissionValue =0;
	private LevelMission mission;
	// Use this for initialization
	void Awake () {
		self =this;
		// Awake needs MissionSystem to have all five children with these exact names. A missing
		// one makes FindChild return null, and reading gameObject then throws.
		missionlefttorightkuang = MissionSystem.transform.FindChild("lefttoRight").gameObject;
		missionrighttoleftkuang = MissionSystem.transform.FindChild("Righttoleft").gameObject;
		missionComplete = MissionSystem.transform.FindChild("targetachieve").gameObject;
		missionRewards = MissionSystem.transform.FindChild("missionReward").gameObject;
		missionFailed =  MissionSystem.transform.FindChild("targetFailed").gameObject;
	}

	void OnEnable()
	{
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 显示关卡关底介绍
	/// </summary>
	public void ShowMissionInfo()
	{
		int missionId=StoryInterface.self.getCurMission();
		// Only positive ids count as an active mission.
		if(missionId>0){
			//刚刚到这个任务
			if(preMissionID!=missionId){
				preMissionID=missionId;
				
				Vector3 temasd10 = missionrighttoleftkuang.transform.localPosition;
				
				TweenPosition tween1 = missionrighttoleftkuang.GetComponent<TweenPosition>();
				tween1.ResetToBeginning();
				tween1.duration = kuangTime;
				// When the slide ends, NGUI calls missionMoveOver on this object by name, which
				// hides both frames again.
				tween1.eventReceiver = gameObject;
				tween1.callWhenFinished = "missionMoveOver";
				tween1.PlayForward();
				
				Vector3 temasd9 = missionlefttorightkuang.transform.localPosition;
				
				TweenPosition tween2 = missionlefttorightkuang.GetComponent<TweenPosition>();
				tween2.ResetToBeginning();
				tween2.duration = kuangTime;
				tween2.PlayForward();
				
				
				//读取任务
				mission = null;
				try
				{
					// The stored level is one below the number GetLittleLevelData takes. A stored
					// 4 reads GetLittleLevelData(5) or exclusiveLevelData[4].
					int level = GameDataManager.getVali(G_DataType.LEVEL)+1;
					LittleLevelData littleLevelData=null;
					
					if(GameDataManager.getVali(G_DataType.EVENTTYPE) > 0){
						littleLevelData = Callarix_ReadDatas.self.exclusiveLevelData[level - 1];
					}else{
						littleLevelData = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(level);
					}
					
					if(null!=littleLevelData){
						// Only the first undone mission is used, and a negative id means none.
						int currentMission=littleLevelData.unDoneMissionIds[0];
						if(currentMission>=0){
							mission=ModelLevel_ReadDatas.Alldata.MissionList[currentMission];
						}
					}
				}
				catch
				{
				}
				
				if (null == mission) {
					// This return also skips the value refresh below for this call.
					return;
				}
				
				// The text and icon are set before the frames are activated.
				reSetMission(mission);		
			
				
				missionrighttoleftkuang.SetActive(true);
				missionlefttorightkuang.SetActive(true);
			}			
			//刷新数值
			int missionValue = StoryInterface.self.getCurrentMissionValue();
			//数值必须为大于0
			if (missionValue <= 0) {
				missionValue = 0;
			}else refreshMissionNum(missionValue);
		} else {
			// Clearing preMissionID makes the next positive id count as new, even if it is the
			// same id as before.
			preMissionID = -1;
			missionlefttorightkuang.SetActive (false);
			missionrighttoleftkuang.SetActive (false);
		}
	}

	//更新字段显示
	private void reSetMission(LevelMission mission)
	{
		missionrighttoleftkuang.transform.FindChild ("target").GetComponent<UILabel> ().text = mission.Mission_Desc;
		missionrighttoleftkuang.transform.FindChild ("bg").GetComponent<UISprite> ().spriteName = mission.Mission_Icon;
	}
	
	private void refreshMissionNum(int number)
	{
		if (premissionValue != number) {
			// Only stores the latest positive value. The check skips writes when the value is
			// unchanged.
			premissionValue = number;
		}
	}
	
	/// <summary>
	/// 显示关卡数值变化情况.外部调用接口CheckMissionSystem
	/// </summary>
	public void CheckMissionSystem()
	{
		//is got mission
		int missionGotID = StoryInterface.self.getCurMission();
		//is mission status changed
		if (StoryInterface.self.getIsMissionEndd())
		{
		}
		// Failure is checked before the mission id. The banner plays once, because the flag is
		// reset and the mission is set to -1 here.
		if (StoryInterface.self.getIsMissionFailed())
		{
			missionFailed.SetActive(true);
			
			TweenPosition tf = missionFailed.GetComponent<TweenPosition>();
			tf.ResetToBeginning();
			tf.duration = CompleteTime;
			tf.eventReceiver = gameObject;
			tf.callWhenFinished = "missionFailedOver";
			tf.PlayForward();
			
			StoryInterface.self.setCurMission(-1);
			preMissionID = -1;
			missionlefttorightkuang.SetActive(false);
			missionrighttoleftkuang.SetActive(false);
			StoryInterface.self.setIsMissionFailed(false);
		}
		else if (missionGotID > 0) {
			//刚刚到这个任务
			if(preMissionID!=missionGotID){
				preMissionID=missionGotID;

				Vector3 temasd10 = missionrighttoleftkuang.transform.localPosition;
				
				TweenPosition tween1 = missionrighttoleftkuang.GetComponent<TweenPosition>();
				tween1.ResetToBeginning();
				tween1.duration = kuangTime;
				tween1.eventReceiver = gameObject;
				tween1.callWhenFinished = "missionMoveOver";
				tween1.PlayForward();
				
				Vector3 temasd9 = missionlefttorightkuang.transform.localPosition;
				
				TweenPosition tween2 = missionlefttorightkuang.GetComponent<TweenPosition>();
				tween2.ResetToBeginning();
				tween2.duration = kuangTime;
				tween2.PlayForward();


				//读取任务
				mission = null;
				try
				{
					int level = GameDataManager.getVali (G_DataType.LEVEL) + 1;
					LittleLevelData littleLevelData = null;

					if(GameDataManager.getVali(G_DataType.EVENTTYPE) > 0){
						littleLevelData = Callarix_ReadDatas.self.exclusiveLevelData[level - 1];
					}else{
						littleLevelData = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(level);
					}

					if(null!=littleLevelData){
						int currentMission=littleLevelData.unDoneMissionIds[0];
						if(currentMission>=0){
							mission=ModelLevel_ReadDatas.Alldata.MissionList[currentMission];
						}
					}
				}
				catch
				{
				}
				
				if (null == mission) {
					return;
				}
				
				reSetMission(mission);
				
				
				missionrighttoleftkuang.SetActive(true);
				missionlefttorightkuang.SetActive(true);
			}			
			//刷新数值
			int missionValue = StoryInterface.self.getCurrentMissionValue();
			//数值必须为大于0
			if (missionValue <= 0) {
				missionValue = 0;
			}else refreshMissionNum(missionValue);
		} else {
			preMissionID = -1;
			missionlefttorightkuang.SetActive (false);
			missionrighttoleftkuang.SetActive (false);
		}
		
	}

	/// <summary>
	/// Coroutine that waits two seconds and then plays the given tween backwards.
	/// </summary>
	IEnumerator Missiondelay(TweenPosition tp)
	{
		yield return new WaitForSeconds(2);
		tp.PlayReverse();
	}

	/// <summary>
	/// Missions the move over. 关卡滑动回调
	/// </summary>
	public void missionMoveOver()
	{
		missionlefttorightkuang.SetActive (false);
		missionrighttoleftkuang.SetActive (false);
	}

	public void rewardsAlphaOver()
	{
		// Moves the mission child back to the origin, then hides the rewards and completion
		// banners.
		missionRewards.transform.FindChild ("mission").localPosition = Vector3.zero;
		missionRewards.SetActive (false);
		missionComplete.SetActive (false);
	}

	public void missionCompleteOver()
	{
		TweenPosition tp = missionComplete.GetComponent<TweenPosition> ();
		// A finished callback fires after both the forward and the reverse play. An exact y of 300
		// hides the banner and cancels any pending replay. Any other position schedules
		// MissionCompleteplay to reverse the tween after one second.
		if (missionComplete.transform.localPosition.y == 300) {
			missionComplete.SetActive (false);
			CancelInvoke ("MissionCompleteplay");
		} else {
			Invoke ("MissionCompleteplay",1);
		}
	}

	void MissionCompleteplay(){
		TweenPosition tp = missionComplete.GetComponent<TweenPosition> ();
		tp.PlayReverse ();
	}

	public void missionFailedOver()
	{
		TweenPosition tp = missionFailed.GetComponent<TweenPosition> ();
		// Same check as missionCompleteOver, but the tween's own one-second delay is used before
		// reversing instead of Invoke.
		if (missionFailed.transform.localPosition.y == 300) {
			missionFailed.SetActive (false);
		} else 
		{
			tp.delay = 1;
			tp.PlayReverse();
		}
	}
	
	public void resetMission()
	{
		// Cancels a reverse scheduled by missionCompleteOver.
		if (IsInvoking ("MissionCompleteplay")) {
			CancelInvoke("MissionCompleteplay");
		}
	}


	/// <summary>
	/// Raises the mission statue change event. 监听任务事件
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="evt">Evt.</param>
	public void OnMissionStatueChange(object sender, GameEvent evt)//监听关卡完成
	{
		// A direct cast, so any event that is not a LevelStatueEvent throws InvalidCastException.
		// The level id becomes the current mission, and the mission is marked as ended.
		LevelStatueEvent ev = (LevelStatueEvent)evt;
		StoryInterface.self.setCurMission(ev.levelId);
		StoryInterface.self.setIsMissionEnd(true);
	}
}
