/*
 * Builds the in-run tool shop with five rows, each showing one tool's description, price,
 * price-type icon and type icon, plus how many of that tool the player already owns. Start fills
 * the static parts of each row from UIReadData.instance.tools_cons and then calls FlushAll for the
 * counts. Counts come from player currencies, matched through the tool's name string rather than
 * its row index. Opening and closing only set the toShop or closeshop flag and start a 0.3 s
 * TweenPosition; onTweenPositionOver then acts on whichever flag is set and clears it.
 * positionOver limits Escape to a panel that has finished sliding in.
 */
using UnityEngine;

public class UIGameRunToolsShop : MonoBehaviour {

    public TweenPosition tp;
    /// <summary>
    /// Loop bound for every per-row array, so each inspector array and tools_cons need at least
    /// five entries.
    /// </summary>
    public static int ToolsNumber = 5;

    public UILabel[] ToolsNumberLabel;
    public UILabel[] ToolsCostLabel;
    public UILabel[] ToolsDesc;
    public UISprite[] ToolsCostType;
    public UISprite[] ToolsTypeIcon;
    public GameObject[] ToolsBtn;

    public UISlider sliderTools;

    /// <summary>
    /// Indexed by toolsPriceType - 1, so a price type of 2 selects "toolsscrystal"; price types
    /// outside 1–3 go out of range.
    /// </summary>
    private string[] CosttypeIcon = new string[] {
	    "coin",
	    "toolsscrystal",
	    "yuan"     // costType = 2->钻石, costType = 1->金币, costType = 3->人民币
    };

    /// <summary>
    /// Indexed by toolsID - 1, so the order must follow tool IDs 1 to 5.
    /// </summary>
    private string[] typeIcon = new string[] {
        "tools_gift",
	    "tools_protect",
	    "tools_doubleattack",
	    "tools_hprecover",
	    "tools_yjbsha"
    };

    /// <summary>
    /// toShop and closeshop record which transition is under way until onTweenPositionOver consumes
    /// them; positionOver says whether the panel is fully in place.
    /// </summary>
    private bool toShop = false;
    private bool closeshop = false;
    private bool positionOver = false;
    /// <summary>
    /// These values are what checkToolsType returns and what getRoleToolsNumber switches on;
    /// INDEX_NULL leaves the count at 0.
    /// </summary>
    public const int INDEX_NULL = -1;
    public const int INDEX_TOOLS_GIFT = 0;
    public const int INDEX_PROTECT = 1;
    public const int INDEX_DOUBLEATTACK = 2;
    public const int INDEX_HPRECOVERY = 3;
    public const int INDEX_YIJIBISHA = 4;

    void Start() 
    {
        for (int i = 0; i < ToolsNumber; i++)
        {
            UIToolsConstruct cons = UIReadData.instance.tools_cons[i];
            ToolsDesc[i].text = cons.toolsDesc;
            ToolsCostLabel[i].text = cons.toolsPrice + "";
            ToolsCostType[i].spriteName = CosttypeIcon[cons.toolsPriceType - 1];
            ToolsTypeIcon[i].spriteName = typeIcon[cons.toolsID - 1];
        }

        FlushAll();
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LTUIInterface.instance.getState() == UISTATE.RUNITEMSHOP_PANEL && positionOver)
            {
                onClose();
            }
        }
    }

    public void FlushAll()
    {
        int num = 0;
        for (int i = 0; i < ToolsNumber; i++)
        {
            num = getRoleToolsNumber(i);
            // Tools whose price type is 3 show an empty count label instead of the owned amount.
            if (UIReadData.instance.tools_cons[i].toolsPriceType == 3)
            {
                ToolsNumberLabel[i].text = "";
            }
            else
            {
                ToolsNumberLabel[i].text ="已有" + num + "个";
            }
            
        }
    }

    public int getRoleToolsNumber(int index)
    {
        int num = 0;
        UIToolsConstruct cons = UIReadData.instance.tools_cons[index];
        // The currency is chosen by the tool's display name, so a name matching none of the five
        // strings in checkToolsType gives a count of 0.
        switch (checkToolsType(cons.toolsName))
        {
            case INDEX_NULL: break;
            case INDEX_TOOLS_GIFT:
                num = LTUIInterface.instance.GetPlayerCurrency(UICurrencyType.Tools_all);
                break;
            case INDEX_PROTECT:
                num = LTUIInterface.instance.GetPlayerCurrency(UICurrencyType.Tools1_Protect);
                break;
            case INDEX_DOUBLEATTACK:
                num = LTUIInterface.instance.GetPlayerCurrency(UICurrencyType.Tools3_DoubleAttack);
                break;
            case INDEX_HPRECOVERY:
                num = LTUIInterface.instance.GetPlayerCurrency(UICurrencyType.Tools4_HpRecovery);
                break;
            case INDEX_YIJIBISHA:
                num = LTUIInterface.instance.GetPlayerCurrency(UICurrencyType.Tools5_YijiBisha);
                break;
            default: break;
        }
        return num;
    }

    private int checkToolsType(string namedesc)
    {
        int type = INDEX_NULL;
        switch (namedesc)
        {
            case "魔法护盾":
                type = INDEX_PROTECT;
                break;
            case "道具礼包":
                type = INDEX_TOOLS_GIFT;
                break;
            case "双倍攻击":
                type = INDEX_DOUBLEATTACK;
                break;
            case "生命回复":
                type = INDEX_HPRECOVERY;
                break;
            case "一击必杀":
                type = INDEX_YIJIBISHA;
                break;
        }
        return type;
    }

    public void OnClickTOBuyTools(GameObject obj)
    {
        
    }

    private void gotoShop()
    {
        // Pauses the run before sliding away; the closeshop branch of onTweenPositionOver lifts
        // the pause.
        LTUIInterface.instance.setGameRunPause(true);
        toShop = true;
        TweenPosition.Begin(this.tp.gameObject, 0.3f, new Vector3(0, -1084, 0));
        MusicManager.self.PlayDialogOut_In();
    }

    public void onClose()
    {
        MusicManager.self.PlayDialogOut_In();
        Debug.Log("onClose");
        closeshop = true;
        // Clearing positionOver stops Escape from calling onClose again while the panel slides
        // out.
        positionOver = false;
        TweenPosition.Begin(this.tp.gameObject, 0.3f, new Vector3(0, 1250, 0));
    }

    public void onTweenPositionOver()
    {
        // Both flags are checked on the same call, so toShop and closeshop are handled
        // independently.
        positionOver = true;
        if (toShop)
        {
            toShop = false;
            UIManager.instance.ShowPanel("GameRunShopPanel", 1000);
            LTUIInterface.instance.setState(UISTATE.RUNSHOP_PANEL);
            UIGameRunShop shop = UIManager.instance.GetPanel("GameRunShopPanel").GetComponent<UIGameRunShop>();
            //画面跳转的地方标记下
            shop.comefromWhere = "runToolspanel";
            if (shop != null)
            {
                TweenPosition tp = shop.tp;
                tp.PlayForward();
            }
        }
        if (closeshop)
        {
            closeshop = false;
            // Hides this panel, restores the run panel and its state, makes it refresh its values,
            // and only then unpauses the game.
            UIManager.instance.HidePanel("GameRunToolsShopPanel", false);
            UIManager.instance.ShowPanel("GameRunPanel", 0);
            LTUIInterface.instance.setState(UISTATE.RUN_PANEL);
            UIManager.instance.GetPanel("GameRunPanel").SendMessage("FlushAll");
            LTUIInterface.instance.setGameRunPause(false);
        }
    } 
}
