/*
 * Shows the upgrade panel for the hero selected in the UI. It reads that hero's item level and
 * fills in the cost label and icon, the two upgrade buttons, and a current-versus-next table of
 * level, HP, attack, luck and skills; it can also queue floating text for each row. Opening and
 * closing are tied to the TweenPosition tp: OnEnable clears TweenPositionOver, and the input
 * handlers do nothing until onFinishTweenPosition sets it again. Closing sets closeCurrentPanel
 * and plays tp in reverse, so the next onFinishTweenPosition hides this panel and re-shows the
 * pause, account or die-over panel chosen by the game state. Purchases are handed to
 * LTUIInterface.PayBuyHeroUpdate.
 */
using System;
using UnityEngine;

public class UIGameRunUpdateRole : MonoBehaviour
{
    public GameObject updateCost;

    /// <summary>
    /// Only the color of this object's "jinbi" child is read, and it is used as the icon tint for
    /// levels 2 to 5.
    /// </summary>
    public GameObject updateallCost;

    public UISprite ClicktoTop;    
    public UISprite ClicktoAddone;

    public TweenPosition tp;


    public UILabel[] currentHP;

    public UILabel[] currentAttack;

    public UILabel[] currentLucky;    
    public UILabel[] currentSkills;

    public UILabel[] currentLevels; 

    public UILabel driftWords;

    /// <summary>
    /// True only between the end of a slide and the next close request; Escape, onClose and both
    /// upgrade handlers return early while it is false.
    /// </summary>
    public bool TweenPositionOver = false;

    /// <summary>
    /// Set by onClose so that the next finished slide hides the panel; while it is true, a second
    /// onClose is refused.
    /// </summary>
    public bool closeCurrentPanel = false;

    void OnEnable()
    {

        //读取信息

        TweenPositionOver = false;

        // FlushAll runs on every enable, so the table reflects the hero's current level each time
        // the panel opens.
        FlushAll();
    }

    void Update()
    {
        // Escape closes the panel only when the UI state is GS_GAME_UPDATEEQUIPMENT and the slide
        // has finished; otherwise the key is ignored.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LTUIInterface.instance.getState() == (int)ComType.GS_GAME_UPDATEEQUIPMENT)
            {
                if (TweenPositionOver == true)
                {
                    onClose(null);
                }                
            }
        }
    }

    public void FlushAll()
    {
        int roleId = DataController.instance.CurSelectRoleIdInUI;
        Item item = ItemManager.instance.GetItem(roleId);
        // The cost widgets are found by the child names "cost" and "jinbi". If either is renamed,
        // FindChild returns null and GetComponent throws.
        UILabel updateCostLabel = updateCost.transform.FindChild("cost").GetComponent<UILabel>();
        UISprite updateCostSprite = updateCost.transform.FindChild("jinbi").GetComponent<UISprite>();

        // Example: Level 1 gives "20" with the "demon" sprite, and Level 3 gives "2" with the
        // "yuan" sprite tinted like the all-levels icon. Level 0, or any value outside 0 to 5,
        // gives 5000 with "coin".
        switch (item.Level)
        {
            case 0:
                updateCostLabel.text = 5000 + "";
                updateCostSprite.spriteName = "coin";
                updateCostSprite.color = Color.white;
                break;
            case 1:
                updateCostLabel.text = 20 + "";
                updateCostSprite.spriteName = "demon";
                updateCostSprite.color = Color.white;
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                updateCostLabel.text = 2 + "";
                updateCostSprite.spriteName = "yuan";
                updateCostSprite.color = updateallCost.transform.FindChild("jinbi").GetComponent<UISprite>().color;
                break;
            default:
                updateCostLabel.text = 5000 + "";
                updateCostSprite.spriteName = "coin";
                updateCostSprite.color = Color.white;
                break;
        }
        // Level 5 is the cap. At the cap both buttons take their "button_unclick"/"toplevel"
        // sprites; below it they are reset to "button_back"/"upgrade" on every refresh.
        if (item.Level >= 5)
        {
            ClicktoTop.spriteName = "button_unclick"; //按钮是灰色的，不可点击  
            ClicktoAddone.spriteName = "toplevel";
        }
        else
        {
            ClicktoTop.spriteName = "button_back"; //按钮的点击样式 
            ClicktoAddone.spriteName = "upgrade";
        }
        if (item.Level >= 5)
        {
            ClicktoTop.spriteName = "button_unclick"; //按钮是灰色的，不可点击    
            ClicktoAddone.spriteName = "toplevel";    
        }
        // Compares the current level with the one above it. For example, Level 2 passes (2, 3),
        // which the labels show as "LV3" and "LV4".
        updateRoleAllProperty(item.Level, item.Level + 1);
    }

    public void onClose(GameObject obj)
    {
        MusicManager.self.PlayDialogOut_In();
        // The sound plays before this guard, so ignored clicks are still heard. Closing is refused
        // while a slide is running or a close has already begun.
        if (!TweenPositionOver || closeCurrentPanel)
        {
            return;
        }
        // obj can be null here because the Escape path passes null.
        if (obj!=null)
            Debug.Log((obj.gameObject.name ?? ""));
        TweenPositionOver = false;
        closeCurrentPanel = true;

        // The die-over panel is refreshed before the slide-out, so it shows the new level when it
        // is re-shown.
        if (UIGameDieOver.instance!=null)
        {
            UIGameDieOver.instance.FlushAll();
        }
        
        // When the reverse slide completes, control reaches onFinishTweenPosition with
        // closeCurrentPanel already set.
        tp.PlayReverse();
    }

    public void onFinishTweenPosition()
    {
        // Runs after both the opening slide and the closing slide; only the closing case has
        // closeCurrentPanel set.
        TweenPositionOver = true;  
        Debug.Log("onFinishTweenPosition:true");

        if (closeCurrentPanel)
        {
            closeCurrentPanel = false;
            UIManager.instance.HidePanel("GameRunUpdateRolePanel", false);
            // Floating words are cleared together with the panel so that none outlive it.
            UtilsDfriftingWord.self.RemoveAllWords();

            // Each branch shows its panel at depth 1000, writes back the same state, and slides
            // that panel's tp to the origin over 0.3 s. Any other state only hides this panel.
            if (LTUIInterface.instance.getState() == (int)ComType.GS_GAME_PAUSE)//返回setpausepanel
            {
                UIManager.instance.ShowPanel("GamePausePanel", 1000);
                LTUIInterface.instance.setState((int)ComType.GS_GAME_PAUSE);
                UIGamePause gamepause = UIManager.instance.GetPanel("GamePausePanel").GetComponent<UIGamePause>();

                TweenPosition.Begin(gamepause.tp.gameObject, 0.3f, new Vector3(0, 0, 0));
                Debug.Log("onGS_GAME_PAUSE");
            }
            else if (LTUIInterface.instance.getState() == (int)ComType.GS_GAME_OVER_ACCOUNT)//返回结算界面
            {
                UIManager.instance.ShowPanel("GameAccountPanel", 1000);
                LTUIInterface.instance.setState((int)ComType.GS_GAME_OVER_ACCOUNT);
                UIGameAccount gameaccount = UIManager.instance.GetPanel("GameAccountPanel").GetComponent<UIGameAccount>();
                // The button at "all/btn/update" is reset with ResetToBeginning before Play, so
                // its scale tween restarts from the start every time.
                TweenScale btnTs = UIManager.instance.GetPanel("GameAccountPanel").transform.FindChild("all/btn/update").GetComponent<TweenScale>() as TweenScale;
                btnTs.ResetToBeginning();
                btnTs.Play();
                TweenPosition.Begin(gameaccount.tp.gameObject, 0.3f, new Vector3(0, 0, 0));
                Debug.Log("onGS_GAME_OVER_ACCOUNT");
            }
            else if (LTUIInterface.instance.getState() == (int)ComType.DIE_OVER)//返回结算界面
            {
                UIManager.instance.ShowPanel("GameDieOverPanel", 1000);
                LTUIInterface.instance.setState((int)ComType.DIE_OVER);
                UIGameDieOver gameaccount = UIManager.instance.GetPanel("GameDieOverPanel").GetComponent<UIGameDieOver>();
                // Same restart as the account branch, but on the die-over panel's
                // "all/btns/continue" button.
                TweenScale btnTs = UIManager.instance.GetPanel("GameDieOverPanel").transform.FindChild("all/btns/continue").GetComponent<TweenScale>() as TweenScale;
                btnTs.ResetToBeginning();
                btnTs.Play();
                TweenPosition.Begin(gameaccount.tp.gameObject, 0.3f, new Vector3(0, 0, 0));
                Debug.Log("DieOver");
            }
        }
    }
     
    /// <summary>
    /// 升级当前英雄等级
    /// </summary>
    public void updateCurrentPropertyToNext(GameObject obj)
    {
        MusicManager.self.playButtonClick();
        // Ignored until the slide is done. At Level 5 the buttons are forced to their maxed look
        // and nothing is bought.
        if (!TweenPositionOver)
        {
            return;
        }
        int roleId = DataController.instance.CurSelectRoleIdInUI;
        Item item = ItemManager.instance.GetItem(roleId);
        if (item.Level >= 5)
        {
            ClicktoTop.spriteName = "button_unclick"; //按钮是灰色的，不可点击    
            ClicktoAddone.spriteName = "toplevel";       
            Debug.Log("已经满级咯~~~~");
            return;
        }
         
        // Passes Level + 2 with the flag false. For example, Level 1 sends 3, the same number the
        // "LV" label shows for the next level.
        LTUIInterface.instance.PayBuyHeroUpdate(item.Level + 1+1, roleId, false);

        
    }

    /// <summary>
    /// 升级当前英雄到最高级
    /// </summary>
    public void updateCurrentPropertyToTop() 
    { 
        MusicManager.self.playButtonClick();
        if (!TweenPositionOver)
        {
            return;
        }
        int roleId = DataController.instance.CurSelectRoleIdInUI;
        Item item = ItemManager.instance.GetItem(roleId);

        if (item.Level >= 5)
        {
            ClicktoTop.spriteName = "button_unclick"; //按钮是灰色的，不可点击    
            ClicktoAddone.spriteName = "toplevel";       
            Debug.Log("已经满级咯~~~~");
            return;
        }
        
        // Passes a fixed 5 with the flag true, whatever the current level is.
        LTUIInterface.instance.PayBuyHeroUpdate(5, roleId, true);
        
    }


 

    /// <summary>
    /// 更新英雄等级以及属性值
    /// </summary>
    /// <param name="roleLevel">当前英雄等级</param>
    /// <param name="roleNextLevel">升级后的英雄等级</param>
    private void updateRoleAllProperty(int roleLevel, int roleNextLevel)//从level到level1
    {
        // Clamps when next is not above current. FlushAll always passes Level and Level + 1, so
        // this never triggers from there.
        if (roleLevel >= roleNextLevel)
        {
            roleLevel = roleNextLevel;
            Debug.Log("It's already the toppest!");
        }
        int roleId = DataController.instance.CurSelectRoleIdInUI;
        Item item = ItemManager.instance.GetItem(roleId);
          
        // The role id is mapped to a data key: roleId 101 gives heroId 1 and table id 2. Levels
        // are also shifted by one, so Level 0 reads data level 1.
        int heroId = roleId - 100;
        // The current row is read from item.Level again rather than from the roleLevel parameter.
        UIRoleDataConstruct roleData = UIReadData.instance.getCurrentRoleData(heroId + 1, item.Level + 1);
        UIRoleDataConstruct roleDataNext = UIReadData.instance.getCurrentRoleData(heroId + 1, roleNextLevel + 1);

        #region 等级属性 
        currentLevels[0].text = "LV" + (roleLevel + 1);
        currentLevels[1].text = "LV" + (roleNextLevel + 1);
        // Each row's floating text is gated on CheckNeedDriftWords. ReMoveAll runs only here, so
        // the rows that follow queue behind this entry as one batch.
        if (LTUIInterface.instance.CheckNeedDriftWords()) 
        {
            driftWords.text = "等级+1";
            UtilsDfriftingWord.self.ReMoveAll();
            // Every pushLabel receives a fresh clone from InitLiaze, keyed by the WordType value
            // as a string. driftWords itself is only a template whose text is overwritten for each
            // row.
            UtilsDfriftingWord.self.pushLabel(((int)WordType.HEIGHT_DAMAGE) + "",
                InitLiaze(driftWords));
        }
        #endregion

        #region HP
        int hp = roleData.RoleMaxHp;
        int hpNext = roleDataNext.RoleMaxHp;
        currentHP[0].text = hp + "";
        currentHP[1].text = hp + "";
        // Columns 0 and 1 both show the current value, and column 2 shows the gain or stays blank.
        // For example, HP 100 rising to 120 shows "+20".
        currentHP[2].text = hpNext == hp ? "" : "+" + (hpNext - hp);
        if (LTUIInterface.instance.CheckNeedDriftWords())
        {
            driftWords.text = "最大血值:" + hp;
            UtilsDfriftingWord.self.pushLabel(((int)WordType.HP_DAMAGE) + "",
                InitLiaze(driftWords));
        }
        #endregion

        #region 攻击 
        int attack =  roleData.RoleAttack;
        int attackNext = roleDataNext.RoleAttack;
        currentAttack[0].text = attack + "";
        currentAttack[1].text = attack + "";
        currentAttack[2].text = attackNext == attack ? "" : "+" + (attackNext - attack);
        if (LTUIInterface.instance.CheckNeedDriftWords())
        {
            driftWords.text = "攻击:" + attack;
            UtilsDfriftingWord.self.pushLabel(((int)WordType.DAMAGE) + "",
                InitLiaze(driftWords));
        }
        #endregion 

        #region 幸运 
        int lucky = roleData.RoleLucky;
        int luckyNext = roleDataNext.RoleLucky;
        currentLucky[0].text = lucky + "%";
        currentLucky[1].text = lucky + "%";
        // Uses the same layout with "%" appended; for example, 5 rising to 8 shows "+3%".
        currentLucky[2].text = luckyNext == lucky ? "" : "+" + (luckyNext - lucky) + "%";
        if (LTUIInterface.instance.CheckNeedDriftWords())
        {
            driftWords.text = "幸运值:" + lucky;
            UtilsDfriftingWord.self.pushLabel(((int)WordType.BORN_HP) + "",
                InitLiaze(driftWords));
        }
        #endregion

        #region 技能 
        string skillStr = roleData.Open_Skill;
        string skillStrNext = roleDataNext.Open_Skill;

        // Both skill strings must split into at least two parts, because index 1 is read; text
        // with no comma throws. An empty first part becomes "无", but only in the current column.
        string[] skillItems = skillStr.Split(new char[] { ',' });
        string[] skillItemsNext = skillStrNext.Split(new char[] { ',' });

        if (skillItems[0] == "")
            skillItems[0] = "无";
        if (skillItems[1] == "")
            currentSkills[0].text = skillItems[0];
        else
            currentSkills[0].text = skillItems[0] + "\n" + skillItems[1];

        if (skillItemsNext[1] == "")
            currentSkills[1].text = skillItemsNext[0];
        else
            currentSkills[1].text = skillItemsNext[0] + "\n" + skillItemsNext[1];
        if (LTUIInterface.instance.CheckNeedDriftWords())
        {
            // The current skill names are joined with no separator in the floating text.
            driftWords.text = "技能:" + skillItems[0] + skillItems[1];
            UtilsDfriftingWord.self.pushLabel(((int)WordType.SILVER) + "",
                InitLiaze(driftWords));
        }
        #endregion
    }

    public void GroupSetActive(GameObject hero, string spriteName,int trueLow, int trueHigh, int falseLow, int falseHigh   )
    {
    }

    /// <summary>
    /// Clones a label under the same parent and copies its local scale, position and rotation, so
    /// the copy starts exactly where the template sits.
    /// </summary>
    private UILabel InitLiaze(UILabel reGinalobj)
    {
        UILabel go =
                    Instantiate(reGinalobj) as UILabel;
        go.transform.parent = reGinalobj.transform.parent;

        go.transform.localScale = reGinalobj.transform.localScale;
        go.transform.localPosition = reGinalobj.transform.localPosition;
        go.transform.localRotation = reGinalobj.transform.localRotation;
        return go;

    }
}
