/*
 * Holds the Chinese interface strings for level status, game results and failed-challenge
 * suggestions as public fields on one scene component, reachable through a static reference set
 * when it wakes.
 */
using UnityEngine;

public class GameStringConfig : MonoBehaviour {
	
	/// <summary>
	/// Null until Awake runs, and if several instances wake, the last one to wake is kept.
	/// </summary>
	public static GameStringConfig self;
	//主界面的关卡状态用字符串
	public 	string	starUnenough1	=	"星级不足，需要";
	public 	string	starUnenough2	=	"颗星星开启新篇章！";
	public 	string	gameOpen		=	"新开启";
	public 	string	gameNotOpen		=	"未开启";
	public 	string	gameComplete	=	"已完成";
	public 	string	gameStart		=	"挑  战";
	public 	string	gameNewState	=	"新任务";
	public 	string	gameAgain		=	"再次挑战";
	public 	string	unlockLevel		=	"解 锁";
	public 	string	EnargeCost		=	"体力消耗：";
	public 	string	gameMissionWin	=	"（已完成）";
	public 	string	gameMissionFail	=	"（未完成）";
	//游戏结果
	public string	GameWin		=	"胜  利";
	public string	GameFail	=	"失  败";
	public string	Over_Win_next		=	"下一关";
	public string	Over_Win_Again		=	"再次挑战";
	public string	Over_Fail_next		=	"选择关卡";
	public string 	Over_Fail_Again		=	"重新挑战";



	//结果界面的挑战未打败文本
	public 	string	LevelShow_OverAccount_string_Update			= 	"您的战力\n低于对方战力，建议升级";
	public 	string	LevelShow_OverAccount_btn_Update			=	"升  级";
	public 	string	LevelShow_OverAccount_string_Strong			= 	"已有\n的小伙伴，选择了强化";
	public 	string	LevelShow_OverAccount_btn_Strong			= 	"强  化";
	public 	string	LevelShow_OverAccount_string_RecieveWeapon	=	"此把武器\n能极限提升您的战斗力";
	public 	string	LevelShow_OverAccount_btn_RecieveWeapon		=	"领  取";
	public 	string	LevelShow_OverAccount_string_UnLock			=	"解锁条件未达成\n可前往已解锁关卡再次挑战";
	public 	string	LevelShow_OverAccount_btn_UnLock			=	"立即解锁";
	public 	string	LevelShow_OverAccount_btn_Lock				=	"已解锁";



	void Awake()
	{
		self	=	this;
	}
}
