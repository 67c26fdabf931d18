/*
 * Drives the upgrade panel for the role selected in DataController. FlushAll shows the cost of the
 * next upgrade for the role's current level and sets the two upgrade buttons for a maxed or
 * unmaxed role. It fills the current and next-level level, HP, attack, luck and skill labels from
 * UIReadData, pushing drifting word copies of a template label when LTUIInterface asks for them.
 * The upgrade buttons hand a target level to LTUIInterface. Closing plays the entry tween in
 * reverse, and its finish handler swaps this panel for UpdatePropertyPanel.
 */
using System;
using UnityEngine;
public class UIUpdateRoleProperty : MonoBehaviour {
    public static UIUpdateRoleProperty instance;
    public GameObject updateCost, updateallCost;
    public UISprite ClicktoTop;
    public UISprite ClicktoAddone;
    public TweenPosition tp;
    public GameObject leftplane;
    public UISprite LeftWheel1;
    public UISprite LeftWheel2;
    public GameObject rightplane;
    public UISprite RightWheel1;
    public UISprite RightWheel2;
    public UILabel[ ] currentHP;
    public UILabel[ ] currentAttack;
    public UILabel[ ] currentLucky;
    public UILabel[ ] currentSkills;
    public UILabel[ ] currentLevels;
    public UILabel driftWords;
    /// <summary>
    /// Set by onFinishTweenPosition; Escape, close and both upgrade buttons do nothing until it is
    /// true.
    /// </summary>
    public bool TweenPositionOver = false;
    /// <summary>
    /// Marks the running tween as the reverse play for closing, so the next finish swaps panels
    /// instead of only enabling input.
    /// </summary>
    public bool closeCurrentPanel = false;  
    void Start()
    {
        TweenPositionOver = false;
        instance = this;
        FlushAll();

    }

    void Update()
    {
        // Escape closes the panel only when LTUIInterface state is 11 and the tween has finished.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LTUIInterface.instance.getState() == 11)
            {
                if (TweenPositionOver)
                {
                    onBackToUpdatePropertyPanel(null);
                }
            }

        }
    }

    public void FlushAll()
    {        
        int Id = DataController.instance.CurSelectRoleIdInUI;
        Item it = ItemManager.instance.GetItem(Id);//获取当前英雄
        //************************金币标识******************************
         UILabel updateGoldCost = updateCost.transform.FindChild("cost").GetComponent<UILabel>();      
         UISprite updateGoldsprite = updateCost.transform.FindChild("jinbi").GetComponent<UISprite>();      
         //************************金币标识******************************
         switch (it.Level)
         {
             // Cost by current level: 0 shows 5000 with the coin sprite, 1 shows 20 with demon, 2
             // to 5 show 2 with yuan tinted like the upgrade-all icon, and any other level falls
             // back to 5000 coin.
             case 0:                
                 updateGoldCost.text = "" + 5000;
                 updateGoldsprite.spriteName = "coin";
                 updateGoldsprite.color = Color.white;
                 break;
             case 1:
                 updateGoldCost.text = "" + 20;
                 updateGoldsprite.spriteName = "demon";
                 updateGoldsprite.color = Color.white;
                 break;
             case 2:
             case 3:
             case 4:
             case 5:
                 updateGoldCost.text = "" + 2;
                 updateGoldsprite.spriteName = "yuan";
                 updateGoldsprite.color = updateallCost.transform.FindChild("jinbi").GetComponent<UISprite>().color;
                 break;
             default:
                 updateGoldCost.text = "" + 5000;
                 updateGoldsprite.spriteName = "coin";
                 updateGoldsprite.color = Color.white;
                 break;
         }


         // The two checks together cover every level: below 5 the buttons get their active
         // sprites, 5 and above the maxed ones.
         if (it.Level < 5)
         {
             ClicktoTop.spriteName = "button_back";
             ClicktoAddone.spriteName = "upgrade";
         }
         
             if (it.Level >= 5)
             {
                 //如果满级的话
                 ClicktoTop.spriteName = "button_unclick";
                 ClicktoAddone.spriteName = "toplevel";
             }
                 
    

        // updateRoleAllProperty caps the shown current level at this next level.
        updateRoleAllProperty(it.Level, LTUIInterface.instance.getHeroNextLevel(it.itemId));        
    }


    #region 点击退出
    public void onBackToUpdatePropertyPanel(GameObject obj)
    {
        
        // The sound plays even when the guards below ignore the click.
        MusicManager.self.PlayDialogOut_In();
        if (!TweenPositionOver)
            return;
        if (closeCurrentPanel)
            return;
        
        closeCurrentPanel = true;
        TweenPositionOver = false;
        // The reverse play ends in onFinishTweenPosition, which sees closeCurrentPanel and swaps
        // panels.
        tp.PlayReverse();
        // Sets upTime to 0 on the four wheel RotateObj and two plane MoveUV components as the
        // panel closes.
        LeftWheel1.GetComponent<RotateObj>().upTime =0;
        LeftWheel2.GetComponent<RotateObj>().upTime = 0;
        RightWheel1.GetComponent<RotateObj>().upTime = 0;
        RightWheel2.GetComponent<RotateObj>().upTime = 0;
        leftplane.GetComponent<MoveUV>().upTime = 0;
        rightplane.GetComponent<MoveUV>().upTime = 0;   
    }

    public void onFinishTweenPosition()
    {
        // Every tween finish enables input; only a finish after a close request goes on to swap
        // panels.
        TweenPositionOver = true;
        Debug.Log("onFinishTweenPosition:true");
        if (closeCurrentPanel)
        {
            closeCurrentPanel = false;

            UIManager.instance.HidePanel("RoleupdatePanel", false);
            UtilsDfriftingWord.self.RemoveAllWords();
            UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);

            LTUIInterface.instance.setState(7);
            UIUpdateHero andhero = UIManager.instance.GetPanel("UpdatePropertyPanel").GetComponent<UIUpdateHero>();
            int Id = DataController.instance.CurSelectRoleIdInUI;
            Item it = ItemManager.instance.GetItem(Id);
            // The other panel receives the role's level before it is told to refresh through
            // FlushAll.
            andhero.roleShengji = it.Level;
            UIManager.instance.GetPanel("UpdatePropertyPanel").SendMessage("FlushAll");
            LTUIInterface.instance.setState(7);
            andhero.Roleguangxiao.gameObject.SetActive(false);
        }
    }
    #endregion

    #region 如果够钱就升级到下一级
    public void updateCurrentPropertyToNext(GameObject obj)
    {
        MusicManager.self.playButtonClick();
        if (!TweenPositionOver)
            return;
        int Id = DataController.instance.CurSelectRoleIdInUI;
        Item it = ItemManager.instance.GetItem(Id);
        // Level 5 is the top; the buttons get the maxed sprites instead of starting a payment.
        if (it.Level >= 5)
        {
            //如果满级的话
            ClicktoTop.spriteName = "button_unclick";
            ClicktoAddone.spriteName = "toplevel";
            Debug.Log("已经满级咯~~~~");
            return;
        }
        // Asks for two above the stored level, so a role at Level 2 requests 4; passes false where
        // the to-top button passes true.
        LTUIInterface.instance.PayBuyHeroUpdate(it.Level + 1 + 1, it.itemId, false);
    }
    #endregion

    #region 如果够钱就升级到最大级
    public void updateCurrentPropertyToTop()
    {
        MusicManager.self.playButtonClick();
        if (!TweenPositionOver)
            return;

        int Id = DataController.instance.CurSelectRoleIdInUI;
        Item it = ItemManager.instance.GetItem(Id);
        if (it.Level >= 5)
        {
            //如果满级的话
            ClicktoTop.spriteName = "button_unclick";
            ClicktoAddone.spriteName = "toplevel";
            Debug.Log("已经满级咯~~~~");
            return;
        }

        // Asks for level 5, the same cap checked above.
        LTUIInterface.instance.PayBuyHeroUpdate(5, Id, true);
    }
    #endregion
    #region 初始化界面

    private void updateRoleAllProperty(int roleLevel, int roleNextLevel)
    {
        // The cap changes only the level labels and the skill alert; the stats below still read
        // the role's real Level.
        if (roleLevel >= roleNextLevel)
        {
            roleLevel = roleNextLevel;
            Debug.Log("It's already the toppest!");
        }

        int Id = DataController.instance.CurSelectRoleIdInUI;
        Item it = ItemManager.instance.GetItem(Id);
        // Config rows are addressed by Id - 100 + 1 and level + 1: for Id 102 at Level 1 with next
        // level 2, the rows read are (3, 2) and (3, 3).
        int cfgIndex =  Id - 100; 
        UIRoleDataConstruct firstRoleData = UIReadData.instance.getCurrentRoleData(cfgIndex + 1, it.Level + 1);
        UIRoleDataConstruct thirdRoleData = UIReadData.instance.getCurrentRoleData(cfgIndex + 1, roleNextLevel + 1);
        int oldHp = firstRoleData.RoleMaxHp;
        int newHp = thirdRoleData.RoleMaxHp;



        // Levels are shown one-based, so Level 0 reads LV1.
        currentLevels[0].text = "LV" + (roleLevel + 1);
        currentLevels[1].text = "LV" + (roleNextLevel + 1);

        if (LTUIInterface.instance.CheckNeedDriftWords() == true)
        {
            driftWords.text = "等级:" + (roleLevel + 1);
            // Clears earlier drifting words before the first is pushed, so each refresh shows only
            // its own set, keyed 0 to 4.
            UtilsDfriftingWord.self.ReMoveAll();
            UtilsDfriftingWord.self.pushLabel("" + 0, InitLiaze(driftWords));
        }

        int oldhp = firstRoleData.RoleMaxHp;
        int newhp = thirdRoleData.RoleMaxHp;

        currentHP[0].text = "" + oldhp;
        // Both columns show the current value and the third shows the gain, e.g. 500 to 650 gives
        // "+150", or stays empty when unchanged.
        currentHP[1].text = "" + oldhp;
        if (oldhp == newhp)
            currentHP[2].text = "";
        else
        {
            currentHP[2].text = "+" + (newhp - oldhp);
        }

        if (LTUIInterface.instance.CheckNeedDriftWords() == true)
        {
            driftWords.text = "最大生命:" + oldhp;
            UtilsDfriftingWord.self.pushLabel("" + 1, InitLiaze(driftWords));
        }


        int oldatk = firstRoleData.RoleAttack;
        int newatk = thirdRoleData.RoleAttack;
        currentAttack[0].text ="" + oldatk;
        currentAttack[1].text = "" + oldatk;

        if (newatk == oldatk)
            currentAttack[2].text = "";
        else
        {
            currentAttack[2].text = "+" + (newatk - oldatk);
        }

        if (LTUIInterface.instance.CheckNeedDriftWords() == true)
        {
            driftWords.text = "攻击:" + oldatk;
            UtilsDfriftingWord.self.pushLabel("" + 2, InitLiaze(driftWords));
        }

        int oldluck = firstRoleData.RoleLucky ;
        int newluck = thirdRoleData.RoleLucky  ;
        currentLucky[0].text = oldluck + "%";
        currentLucky[1].text = oldluck + "%";
        if (newluck == oldluck)
            currentLucky[2].text = "";
        else
        {
            currentLucky[2].text = "+" + (newluck - oldluck) + "%";
        }
        if (LTUIInterface.instance.CheckNeedDriftWords() == true)
        {
            driftWords.text = "幸运值:" + oldluck;
            UtilsDfriftingWord.self.pushLabel("" + 3, InitLiaze(driftWords));
        }

        // Each Open_Skill string must contain at least one comma, since index 1 is read from both
        // splits.
        string[] oldSkills = firstRoleData.Open_Skill.Split(new char[] { ',' });
        string[] newSkills = thirdRoleData.Open_Skill.Split(new char[] { ',' });
        // Only the current skills get the "无" placeholder when the first entry is empty.
        if (oldSkills[0] == "")
        {
            oldSkills[0] = "无";
        }
        if (oldSkills[1] == "")
            currentSkills[0].text = oldSkills[0];
        else
        {
            currentSkills[0].text = oldSkills[0] + "\n" + oldSkills[1];
        }
        if (newSkills[1] == "")
            currentSkills[1].text = newSkills[0];
        else
        {
            currentSkills[1].text = newSkills[0] + "\n" + newSkills[1];
        }

        if (LTUIInterface.instance.CheckNeedDriftWords() == true)
        {
            // The new-skill alert shows only for a shown level of 1 or 2, and only when drifting
            // words are enabled.
            if (roleLevel == 1 || roleLevel == 2)
            {
                UIManager.instance.showAlertTip("恭喜你，开启新技能!");
            }
            driftWords.text = "技能:" + oldSkills[0] + oldSkills[1];
            UtilsDfriftingWord.self.pushLabel("" + 4, InitLiaze(driftWords));
        }
    }
    #endregion

    public void GroupSetActive(GameObject hero, string spriteName, 
        int trueLow, int trueHigh,int falseLow, int falseHigh)
    {
    }

    /// <summary>
    /// 初始化文字动画
    /// </summary>
    /// <param name="reGinalobj"></param>
    /// <returns></returns>
    private UILabel InitLiaze(UILabel reGinalobj)
    {
        // Each drifting word is a fresh clone of the template placed under the same parent with
        // the same local scale, position and rotation; the template only has its text rewritten
        // before each clone.
        UILabel driftingLabel = GameObject.Instantiate(reGinalobj) as UILabel;
        driftingLabel.transform.parent = reGinalobj.transform.parent;
        driftingLabel.transform.localScale = reGinalobj.transform.localScale;
        driftingLabel.transform.localPosition = reGinalobj.transform.localPosition;
        driftingLabel.transform.localRotation = reGinalobj.transform.localRotation;
        return driftingLabel;
    }
}
