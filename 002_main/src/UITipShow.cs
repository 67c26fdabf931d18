/*
 * Drives a single tip dialog. FlushAll writes the message for one of seven tip kinds into
 * tipshowLable. The confirm and cancel handlers then read showIndex to decide which panel to show
 * next and which UI state to restore. FlushAll never sets showIndex, so callers must set that
 * public field to the same constant themselves. Each handler plays the click sound, hides
 * TipsShowPanel and resets showIndex to -1, so a repeated click falls to the default branch.
 */
using UnityEngine;

public class UITipShow : MonoBehaviour 
{
    /// <summary>
    /// Each constant selects both the label text in FlushAll and a branch in each click handler, so
    /// a new tip kind must be added to all three switches.
    /// </summary>
    public const int SHOWINDEX_HEROLOCK = 0;
    public const int SHOWINDEX_MISSIONLOCK = 1;
    public const int SHOWINDEX_GAMEQUIT = 2;
    public const int SHOWINDEX_BOSS_SO_STRONG = 3;
    public const int SHOWINDEX_NoNetworkAlter = 4;
    public const int SHOWINDEX_MISSIONUNCOMPLETE = 5;
    public const int SHOWINDEX_HEROSKILLLOCK = 6;
    public UILabel tipshowLable;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// -1 means no tip is pending. Both handlers reset to it, and any unlisted value takes the
    /// default branch, which only hides the panel and restores the previous state.
    /// </summary>
    [HideInInspector]
    public int showIndex = -1;
    public void FlushAll(int index)
    {
        // Only the label text changes here. An index with no case clears the label to an empty
        // string.
        switch (index)
        {
            case SHOWINDEX_HEROLOCK:
                tipshowLable.text = "当前英雄未解锁，请先解锁当前英雄！";
                Debug.Log("人物解锁!");
                break;
            case SHOWINDEX_MISSIONLOCK:
                tipshowLable.text = "前一任务尚未完成，请先完成上一任务！";
                Debug.Log("任务!");
                break;
	        case SHOWINDEX_MISSIONUNCOMPLETE:
				tipshowLable.text = "当前装备需要的条件尚未达成，请在游戏中完成！";
				Debug.Log("任务!");
				break;
            case SHOWINDEX_GAMEQUIT:
                tipshowLable.text = "是否确定退出游戏？";
                Debug.Log("退出!");
				break;
            case SHOWINDEX_NoNetworkAlter:
                tipshowLable.text = "当前网络连接失败，请重试！";
                break;
            case SHOWINDEX_BOSS_SO_STRONG:
                tipshowLable.text = "敌方Boss异常强大，防护罩可有效抵挡敌方进攻，现在使用？";
                break;
            case SHOWINDEX_HEROSKILLLOCK:
                tipshowLable.text = "升级人物可开启英雄技能";
                break;
            default:
                tipshowLable.text = "";
				break;
        }
    }

    /// <summary>
    /// On confirm, the hero-lock tip opens the upgrade panel and unlocks the role currently
    /// selected in the UI. The mission, network and default cases return to the state saved before
    /// the tip, and the boss tip does the same while also unpausing the game.
    /// </summary>
    public void onSureClick()
    {
        MusicManager.self.playButtonClick();
        switch (showIndex)
        {
            case SHOWINDEX_HEROLOCK:
                UIManager.instance.HidePanel("TipsShowPanel", false);
                UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
				LTUIInterface.instance.setState(UIManager.State.UIState_HEROUPDATE_SHOW);
                LTUIInterface.instance.OnUnlockHero(DataController.instance.CurSelectRoleIdInUI);
                break;
            case SHOWINDEX_MISSIONLOCK:
                UIManager.instance.HidePanel("TipsShowPanel", false);
				LTUIInterface.instance.setState(LTUIInterface.instance.getPreState());
				break;
			case SHOWINDEX_GAMEQUIT:
                // This is the only branch that passes true to HidePanel, and it does so just
                // before the application quits.
                UIManager.instance.HidePanel("TipsShowPanel", true);
                Application.Quit();
                break;
            case SHOWINDEX_BOSS_SO_STRONG:
                UIManager.instance.HidePanel("TipsShowPanel", false);
                LTUIInterface.instance.setState(LTUIInterface.instance.getPreState());
				LTUIInterface.instance.setGameRunPause(false);
				break;
			case SHOWINDEX_NoNetworkAlter:
				UIManager.instance.HidePanel("TipsShowPanel", false);
				LTUIInterface.instance.setState(LTUIInterface.instance.getPreState());
				break;
            // The skill-lock tip sends the player to hero upgrade instead of back to the previous
            // state.
            case SHOWINDEX_HEROSKILLLOCK:
                UIManager.instance.HidePanel("TipsShowPanel", false);
                LTUIInterface.instance.setState(UIManager.State.UIState_HEROUPDATE_SHOW);
                UIUpdateHero.instance.onClickToRoleUpdate(null);
                break;
			default:
                UIManager.instance.HidePanel("TipsShowPanel", false);
                LTUIInterface.instance.setState(LTUIInterface.instance.getPreState());
				break;
        }
        showIndex = -1;
    }

    /// <summary>
    /// Cancel mostly mirrors confirm, with three differences. Declining the quit returns to the
    /// main menu. Declining the boss tip goes straight to GameRunPanel and the game-run state.
    /// Cancelling the hero-lock tip opens the upgrade panel without unlocking the hero.
    /// </summary>
    public void onCancleClick()
    {
        MusicManager.self.playButtonClick();
        switch (showIndex)
        {
            case SHOWINDEX_HEROLOCK:
                UIManager.instance.HidePanel("TipsShowPanel", false);
                UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
				LTUIInterface.instance.setState(UIManager.State.UIState_HEROUPDATE_SHOW);
				break;
			case SHOWINDEX_MISSIONLOCK:
                UIManager.instance.HidePanel("TipsShowPanel", false);
				LTUIInterface.instance.setState(LTUIInterface.instance.getPreState());
				break;
			case SHOWINDEX_GAMEQUIT:
                UIManager.instance.HidePanel("TipsShowPanel", false);
                UIManager.instance.ShowPanel("MainMenuPanel", (int)UIManager.State.UIState_MAINMENU);
				LTUIInterface.instance.setState(UIManager.State.UIState_MAINMENU);
				int roleId = DataController.instance.CurSelectRoleIdInUI;
				// Role ids sit 100 above their slot in RolesAni, so role 103 uses RolesAni[3].
				int index = roleId-100;
				GameObject go =  (UIManager.instance.GetPanel("MainMenuPanel").GetComponent("UIMainMenu")as UIMainMenu).RolesAni[index].gameObject;
				// Only looping particle systems under the role model are restarted, so one-shot
				// effects stay stopped.
				ParticleSystem[] aniLoop = go.transform.GetComponentsInChildren<ParticleSystem>();
				for (int i=0;i<aniLoop.Length;++i)
				{
					if(aniLoop[i].loop)
					{
						aniLoop[i].Play();
					}
				}
				break;
            case SHOWINDEX_BOSS_SO_STRONG:
                UIManager.instance.HidePanel("TipsShowPanel", false);
                UIManager.instance.ShowPanel("GameRunPanel", 0);
                LTUIInterface.instance.setState(UIManager.State.UIState_GAME_RUN);
        		LTUIInterface.instance.setGameRunPause(false);
				break;
			case SHOWINDEX_NoNetworkAlter:
                UIManager.instance.HidePanel("TipsShowPanel", false);
				LTUIInterface.instance.setState(LTUIInterface.instance.getPreState());
				break;
            case SHOWINDEX_HEROSKILLLOCK:
                UIManager.instance.HidePanel("TipsShowPanel", false);
                LTUIInterface.instance.setState(UIManager.State.UIState_HEROUPDATE_SHOW);
                break;
			default:
                UIManager.instance.HidePanel("TipsShowPanel", false);
				LTUIInterface.instance.setState(LTUIInterface.instance.getPreState());
				break;
        }
        showIndex = -1;
    }
}
