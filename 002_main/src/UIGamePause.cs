/*
 * Drives the in-game pause panel. Each frame it refreshes its labels from the run's current stats.
 * Its buttons set one of three flags and slide TweenObj off-screen. When onTweenPositionFinished
 * is called, it checks backtogame, toMenu and toUpdate in that order and acts on the first one
 * set: it resumes the run, returns to the menu, or just hides the pause panel.
 */
using UnityEngine;

public class UIGamePause : MonoBehaviour {

	public UILabel  coin;				
	public UILabel  addcoin;			
	public UILabel  enemykill;			
	public UILabel  distance;			
	public UILabel  Score;			
	public GameObject TweenObj;
	
	/// <summary>
	/// Each flag records which button started the slide-out and is cleared when
	/// onTweenPositionFinished handles it.
	/// </summary>
	private bool backtogame=false;
	private bool toMenu=false;
	private bool toUpdate=false;

	/// <summary>
	/// Refreshed every frame in Update, so onClickToUpdate uses the role selected at the last
	/// frame.
	/// </summary>
	private int roleId;

	public TweenPosition tp;

	// Use this for initialization
	void Start () {
		 
	}
	
	// Update is called once per frame
	void Update () {
		int iCoin			= LTUIInterface.instance.GetShowCoin();
		roleId              = DataController.instance.CurSelectRoleIdInUI;
		Item node = ItemManager.instance.GetItem(roleId);
		RoleLevelProperty roleProperty=RoleConfig.getRoleLevelInfo(roleId,node.Level);
		// The bonus is a percentage of the coins. For example, 200 coins at a coinAddRate of 15
		// gives (int)(200*0.15) = 30, shown as "+30". Truncation can produce 0 for small totals,
		// which hides the label.
		int iAddCoin        = (int)(iCoin * (roleProperty.coinAddRate/100.0f));
 
        int iEnemyKill		= LTUIInterface.instance.GetShowEnemykill();
        int iMaxCombo       = LTUIInterface.instance.GetShowMaxCombo();
		int iDistance		= LTUIInterface.instance.GetShowDistance();
		this.coin.text          = iCoin.ToString();
	    if (0 == iAddCoin)
	    {
	        // The activeSelf checks mean SetActive is only called when the visibility actually
	        // changes, not every frame.
	        if (this.addcoin.gameObject.activeSelf)
	        {
	            this.addcoin.gameObject.SetActive(false);
	        }
	    }
	    else
	    {
	        if (!this.addcoin.gameObject.activeSelf)
	        {
	            this.addcoin.gameObject.SetActive(true);
	        }
			this.addcoin.text = "+" + iAddCoin.ToString();
	    }
		this.enemykill.text     = iEnemyKill.ToString();
		this.distance.text      = iDistance.ToString();
		// Score is coins*0.2 + kills*max combo + distance*0.6, truncated. For example, 100 coins,
		// 5 kills, a combo of 3 and a distance of 50 give 20 + 15 + 30 = 65.
		this.Score.text         = ((int)(iCoin*0.2f+iEnemyKill * iMaxCombo + iDistance*0.6f)).ToString();
	}
	
	void OnClose()
	{
		
		onContinueGame ();
	}
	
	public void onContinueGame(){
		MusicManager.self.PlayDialogOut_In();
		backtogame=true;
		// Only starts the slide; the return to the run happens in onTweenPositionFinished once the
		// flag is read.
		TweenPosition.Begin(TweenObj,0.3f,new Vector3(750,0,0));
		
	}
	public void onBackMenu(){
		MusicManager.self.PlayDialogOut_In();
		toMenu=true;
		TweenPosition.Begin(TweenObj,0.3f,new Vector3(750,0,0));
	
	}
 
	
	public void onClickToUpdate(){
		toUpdate=true;
		Item node = ItemManager.instance.GetItem(roleId);
		// Slides left rather than right, and the chosen upgrade panel is shown at once instead of
		// waiting for the tween to finish.
		TweenPosition.Begin(TweenObj,0.3f,new Vector3(-750,0,0));
        // A result of 0 opens the item panel with ItemId 0, 1 opens the role panel, and 2 opens
        // the skill panel with skillId 1. Any other value opens the item panel without setting
        // ItemId.
        switch(LTUIInterface.instance.getPauseUpdateGoto(node.Level))
        {
            case 0:
                UIManager.instance.ShowPanel("GameRunUpdateItemPanel", 1000);
                UIGameRunUpdateItem itemtweener=UIManager.instance.GetPanel("GameRunUpdateItemPanel").GetComponent<UIGameRunUpdateItem>();
                TweenPosition tpitem=itemtweener.tp;
                itemtweener.ItemId = 0;
                tpitem.PlayForward ();
            break;
            case 1:
                UIManager.instance.ShowPanel("GameRunUpdateRolePanel", 1000);
                UIGameRunUpdateRole roletweener=UIManager.instance.GetPanel("GameRunUpdateRolePanel").GetComponent<UIGameRunUpdateRole>();
                TweenPosition tprole=roletweener.tp;
                tprole.PlayForward ();
            break;
            case 2:
                UIManager.instance.ShowPanel("GameRunUpdateSkillPanel", 1000);
                UIGameRunUpdateSkill skillTweener=UIManager.instance.GetPanel("GameRunUpdateSkillPanel").GetComponent<UIGameRunUpdateSkill>();
                skillTweener.skillId=1;
                TweenPosition tpskill=skillTweener.tp;
                tpskill.PlayForward ();
            break;
            default:
                UIManager.instance.ShowPanel("GameRunUpdateItemPanel", 1000);
                UIGameRunUpdateItem itemtween=UIManager.instance.GetPanel("GameRunUpdateItemPanel").GetComponent<UIGameRunUpdateItem>();
                TweenPosition tp=itemtween.tp;
                tp.PlayForward ();
                break;
        }
		
	}
	public void onTweenPositionFinished(){
		if (backtogame){
			backtogame=false;
			UIManager.instance.HidePanel("GamePausePanel", false);
			UIManager.instance.ShowPanel("GameRunPanel", 300);
			LTUIInterface.instance.setState(3);
			UIManager.instance.GetPanel("GameRunPanel").SendMessage("FlushAll");
			LTUIInterface.instance.setGameRunPause(false);
		}
		else if (toMenu){
			toMenu=false;
			// The combo display, effect dictionary and run data are reset while GameRunPanel still
			// exists, before it is hidden.
			UIManager.instance.GetPanel("GameRunPanel").GetComponent<UIGameTools>().combo.SetActive(false);
			UIManager.instance.HidePanel("GamePausePanel", false);
			UIgameEffect.instance.resetDictionary();
			UIGameRun.instance.ResetDatas();
			UIManager.instance.HidePanel("GameRunPanel", false);
			UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
			LTUIInterface.instance.setState(7);
			// Random.Range(0,100) yields 0–99, so this branch runs for 51–99, 49 times in 100. It
			// then selects the first role id from 100 to 100+RoleMax-1 whose Level is at most 0.
			// If none qualifies, the selection is left unchanged.
			if(UnityEngine.Random.Range(0,100)>50)
			{
				for(ItemID i=(ItemID)(100);i<(ItemID)(UIconfig.RoleMax+100);i++)
				{
					Item node=ItemManager.instance.GetItem(i);
					if(node.Level<=0)
					{
						DataController.instance.CurSelectRoleIdInUI=(int)i;
						break;
					}
				}				
			}
			// The background music is paused around BacktoMenu and replayed after the pause flag
			// is cleared.
			UILoopMusicManager.self.PauseUIBackMusic();
			LTUIInterface.instance.getInterface().BacktoMenu();
			LTUIInterface.instance.setGameRunPause(false);
			UILoopMusicManager.self.ReplayUIBackMusic();
		}
		else if (toUpdate){
			toUpdate=false;
			// Leaves the pause state set; the upgrade panel was already shown by onClickToUpdate.
			UIManager.instance.HidePanel("GamePausePanel", false);
		}
		else
		{
		}
	}
}
