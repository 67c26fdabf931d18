/*
 * Shows the upgrade panel for one skill of the hero selected in the UI, with the skill chosen by
 * skillId. It reads the skill level from LTUIInterface, sets the two button sprites, and fills a
 * current-versus-next table of level, property value and skill cost, plus the diamond prices for
 * one step and for the top. A level below 0 leaves the table untouched, and level 2 is the cap at
 * which both buy handlers return. As in the role panel, input waits for onFinishTweenPosition, and
 * onClose plays tp in reverse with closeCurrentPanel set. The following onFinishTweenPosition then
 * hides the panel and returns to the pause or account panel according to the game state.
 */
using UnityEngine;
using System;

public class UIGameRunUpdateSkill : MonoBehaviour
{
    //技能ID
    [HideInInspector]
    public int skillId = 1;

    public UISprite ClicktoTop;

    public UISprite ClicktoAddone;

    //升级需要的金币
    public UILabel updatecostDiamond;

    //升级到顶级需要的金币
    public UILabel topcostDiamond;

    //显示等级
    public UILabel[] propertylevel;

    //属性和技能，白色框
    public GameObject propertySkill_pro;

    //属性和技能，蓝色值
    public UILabel[] propertySkill_value;

    //属性和技能，技能消耗
    public UILabel[] propertySkillCost;

    public TweenPosition tp;

    public bool closeCurrentPanel = false;



    /// <summary>
    /// Static, so the flag is shared by every instance of this panel. Start clears it and records
    /// this object in instance.
    /// </summary>
    public static bool TweenPositionOver = false;

    //升级失败飘字
    public UILabel driftWords;
    void Start()
    {
        TweenPositionOver = false;

        instance = this;
    }

    public static UIGameRunUpdateSkill instance;
    void Update()
    {

    }
     

    public void FlushAll()
    {
        //读取信息
        int roleId = DataController.instance.CurSelectRoleIdInUI;
        // Same role-to-hero mapping as the role panel: roleId 101 gives heroId 1.
        int heroId = roleId - 100;
        int cuurSkillLv = LTUIInterface.instance.getHeroSkillLevel(heroId, skillId); //当前技能等级

        // At level 2 or above, both buttons show their maxed sprites; below that they are reset to
        // the clickable look.
        if (cuurSkillLv >= 2) 
        {
            ClicktoTop.spriteName = "button_unclick"; //按钮是灰色的，不可点击 
            ClicktoAddone.spriteName = "toplevel";
        } 
        else 
        { 
            ClicktoTop.spriteName = "button_back"; //按钮的点击样式 
            ClicktoAddone.spriteName = "upgrade";
        }

        // updateSkillAllProperty reads the current level from LTUIInterface again, so the first
        // argument here only matters for the clamp and the data row.
        updateSkillAllProperty(LTUIInterface.instance.getHeroSkillLevel(heroId, skillId), LTUIInterface.instance.getHeroNextSkillLevel(heroId, skillId));
    }

    public void onClose(GameObject obj)
    {
        Debug.Log("onBackToUpdatePropertyPanel~~~~~~");
        // Unlike the role panel, no sound plays and closeCurrentPanel is not checked. obj must be
        // non-null because its name is logged.
        if (!TweenPositionOver)
        {
            return;
        }

        Debug.Log((obj.gameObject.name ?? ""));
        TweenPositionOver = false;
        closeCurrentPanel = true;
        tp.PlayReverse();
    }

    public void onFinishTweenPosition()
    {
        TweenPositionOver = true;
        Debug.Log("onFinishTweenPosition~~~~~~");
        // Only the pause and account states restore a panel; in any other state this panel is only
        // hidden.
        if (closeCurrentPanel == true)
        {
            closeCurrentPanel = false;
            UIManager.instance.HidePanel("GameRunUpdateSkillPanel", false);
            UtilsDfriftingWord.self.RemoveAllWords();
            if (LTUIInterface.instance.getState() == (int)ComType.GS_GAME_PAUSE)//返回setpausepanel
            {
                UIManager.instance.ShowPanel("GamePausePanel", 1000);
                LTUIInterface.instance.setState((int)ComType.GS_GAME_PAUSE);
                UIGamePause gamepause = UIManager.instance.GetPanel("GamePausePanel").GetComponent<UIGamePause>();
                TweenPosition.Begin(gamepause.tp.gameObject, 0.3f, new Vector3(0, 0, 0));
            }
            else if (LTUIInterface.instance.getState() == (int)ComType.GS_GAME_OVER_ACCOUNT)//返回结算界面
            {
                UIManager.instance.ShowPanel("GameAccountPanel", 1000);
                LTUIInterface.instance.setState((int)ComType.GS_GAME_OVER_ACCOUNT);
                // Restarts the account panel's "all/btn/update" scale tween from its beginning.
                TweenScale btnTs = UIManager.instance.GetPanel("GameAccountPanel").transform.FindChild("all/btn/update").GetComponent<TweenScale>() as TweenScale;
                btnTs.ResetToBeginning();
                btnTs.Play();

                UIGameAccount gameaccount = UIManager.instance.GetPanel("GameAccountPanel").GetComponent<UIGameAccount>();

                TweenPosition.Begin(gameaccount.tp.gameObject, 0.3f, new Vector3(0, 0, 0));
            }
        }
    }

    public void onSkillTop() 
    {
        // Waits for the slide and refuses at level 2. Otherwise it calls PayBuyHeroSkillUpdate
        // with 2 and heroId; skillId is not passed.
        if (!TweenPositionOver) 
        {
            return;
        }

        int roleId = DataController.instance.CurSelectRoleIdInUI;
        int heroId = roleId - 100;
        int curSkillId = skillId;
        int cuurSkillLv = LTUIInterface.instance.getHeroSkillLevel(heroId, curSkillId); //当前技能等级

        if (cuurSkillLv >= 2) 
        {
            Debug.Log("已经满级咯~~~~");
            return;
        }
         
        LTUIInterface.instance.PayBuyHeroSkillUpdate(2, heroId);
 
    }


    public void onSkillupdate()
    {
        if (!TweenPositionOver)
        {
            return;
        }

        int roleId = DataController.instance.CurSelectRoleIdInUI;
        int heroId = roleId - 100;
        int curSkillId= skillId; 
        int cuurSkillLv = LTUIInterface.instance.getHeroSkillLevel(heroId, curSkillId); //当前技能等级
         
        if (cuurSkillLv >= 2) 
        {
            Debug.Log("已经满级咯~~~~");
            return;
        } 
         
        // Same guards as onSkillTop, but passes 1.
        LTUIInterface.instance.PayBuyHeroSkillUpdate(1, heroId);
    }


    /// <summary>
    /// 升级技能喝属性
    /// </summary>
    /// <param name="skillLevel"></param>
    /// <param name="skillNextLevel"></param>
    private void updateSkillAllProperty(int skillLevel, int skillNextLevel){
        // Clamps when the next level is not above the current one. For example, if both are 2,
        // both stay 2 and the same data row is read twice.
        if (skillLevel >= skillNextLevel) 
        {
            skillLevel = skillNextLevel ;
            Debug.Log("It's already the toppest!");
        }
       
        int roleId = DataController.instance.CurSelectRoleIdInUI;
        int heroId = roleId - 100;
        int cuurSkillLv = LTUIInterface.instance.getHeroSkillLevel(heroId, skillId); //当前技能等级
    
        // A negative level returns before any label is written, so the panel keeps its previous
        // values.
        if (cuurSkillLv < 0) 
        {
            return;
        }
         

        // True at the cap. In that case the next-level column repeats the current level and both
        // gain columns are left blank.
        bool isCanUpdateNext    =   cuurSkillLv    >=   2;  //是否可以提升

        // Levels are displayed 1-based: level 0 shows "1", and the next column shows "2".
        int skillLevelTmp       =   cuurSkillLv     +   1;
        int skillLevelTmpNext   =   skillNextLevel  +   1;

        propertylevel[0].text   =   skillLevelTmp + "";

        if (isCanUpdateNext) 
        {
            propertylevel[1].text = skillLevelTmp + "";
        } 
        else 
        {
            propertylevel[1].text = skillLevelTmpNext + "";
        }
        
        if (LTUIInterface.instance.CheckNeedDriftWords())
        {
            driftWords.text = "等级+1";
            UtilsDfriftingWord.self.ReMoveAll();
            UtilsDfriftingWord.self.pushLabel(((int)WordType.HEIGHT_DAMAGE) + "", InitLiaze(driftWords));
        }
        
        // Skill key is (heroId + 1) * 2 + skillId; for example, heroId 0 and skillId 1 give 3. The
        // hero key and both levels are shifted by one as well.
        UISkillDataConstruct roleData = UIReadData.instance.getCurSkillData(heroId + 1, (heroId + 1) * 2 + skillId, skillLevel + 1);
        UISkillDataConstruct roleDataNext = UIReadData.instance.getCurSkillData(heroId + 1, (heroId + 1) * 2 + skillId, skillNextLevel + 1);
   
        // Every UILabel under propertySkill_pro gets the name part. property_desc must contain a
        // comma, because index 1 is read as the value suffix.
        UILabel[] properlevelNum = propertySkill_pro.transform.GetComponentsInChildren<UILabel>();
        string[] propertlNameandValue = roleData.property_desc.Split(new char[] { ',' });

        for (int i = 0; i < properlevelNum.Length; i++) 
        {
            properlevelNum[i].text = propertlNameandValue[0];
        }
         

        //属性
        int cureentValueProperty            =   roleData.property_value_exclusive;
        int cureentValueNextProperty        =   roleDataNext.property_value_exclusive;

      
        // Both columns show the current value followed by the suffix; for example, value 20 with
        // desc "X,s" shows "20s".
        propertySkill_value[0].text = cureentValueProperty+propertlNameandValue[1];
       
        propertySkill_value[1].text = cureentValueProperty + propertlNameandValue[1];
   
        if (!isCanUpdateNext) 
        {
            // The subtraction runs before the suffix is appended, so 30 and 20 give "+10" followed
            // by the suffix.
            propertySkill_value[2].text = "+" + (cureentValueNextProperty - cureentValueProperty+propertlNameandValue[1]);
        } 
        else
        {
            propertySkill_value[2].text = "";
        }

        if (LTUIInterface.instance.CheckNeedDriftWords()) 
        {
            driftWords.text = propertlNameandValue[0] + cureentValueProperty;
            UtilsDfriftingWord.self.pushLabel(((int)WordType.HP_DAMAGE) + "", 
                InitLiaze(driftWords));
        }
        //消耗
        int cureentValueCost        =   roleData.SkillCost;
        int cureentValueNextCost    =   roleDataNext.SkillCost;

        propertySkillCost[0].text = "" + cureentValueCost;
        propertySkillCost[1].text = "" + cureentValueCost;

        if (!isCanUpdateNext) 
        {
            // The cost gain is shown as a bare difference with no "+" or suffix; for example, 15
            // and 10 show "5".
            propertySkillCost[2].text = "" + (cureentValueNextCost - cureentValueCost);
        } 
        else 
        {
            propertySkillCost[2].text = "";
        }
        if (LTUIInterface.instance.CheckNeedDriftWords())
        {
            driftWords.text = "技能消耗：" + cureentValueCost + "%";
            UtilsDfriftingWord.self.pushLabel(((int)WordType.DAMAGE) + "",
                InitLiaze(driftWords));
        }
        // The one-step price is looked up by hero row and current-level column, so the table needs
        // a column for every level that reaches here, including 2. The top price depends only on
        // the hero.
        int needPriceTempUpdate     =   UIconfig.heroupdateNeedRMB [heroId, cuurSkillLv];
        int needPriceTempTop        =   UIconfig.heroToTopNeedRMB[heroId];
        updatecostDiamond.text      =   needPriceTempUpdate + "";
        topcostDiamond.text         =   needPriceTempTop + "";

    }


    /// <summary>
    /// Same clone helper as the role panel: a copy under the template's parent with matching local
    /// transform.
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
