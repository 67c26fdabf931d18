/// <summary>
/// Main arena screen. It is a singleton set in Awake and is opened by the static Show through
/// UIManager using its panel name. Its buttons open the shop, switch to the fight-prepare panel, or
/// close the screen. The ranking and fight buttons only show an alert tip. While it exists it is
/// subscribed to item-count changes.
/// </summary>
public class PvpMainPanel : UnityEngine.MonoBehaviour
{
    public const string Name = "Arena01_PvpMainPanel";
    public static PvpMainPanel instance;

    public UILabel Lb_MyRank;
    public UnityEngine.GameObject btnRankList;
    void Awake() 
    {
        instance = this;
        // Paired with the removal in OnDestroy, so the static dispatcher never keeps a handler for
        // a destroyed panel.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeListener);
    }
    void OnDestroy() 
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeListener);
    }
    public void OnItemCountChangeListener(object sender, GameEvent evt)
    {
        ItemID type = ((ItemCountChangeEvent)evt).itemId;
        if (type == ItemID.AddIcon || type == ItemID.TongTanDoubleCounter)
        {

        }
     
    }

    void OnEnable() 
    {
    }
    public static void Show()
    {
        UIManager.instance.ShowPanel(Name);
        // instance is assigned only in Awake, so this call needs the panel object to have been
        // awakened by this point.
        instance.ShowPage();
    }
    public void ShowPage()
    {


    }
    void Update() 
    {
        

    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        // A stored IsEnterSinglePanel value of 0 returns to the role property panel. Any other
        // value hides the game-run UI and shows the loading screen with argument 3.
        if (GameDataManager.getVali(G_DataType.IsEnterSinglePanel) == 0)
        {
            RolePropertyPanel.Show(SELECT_INDEX.NORMAL, "SelectModePanel");
            return;
            
        }
        GameRunUI.Hide(true);
        LoadingInGame.Show(3);
    }
    public void OnClickShop()
    {
        UIMusicManager.instance.PlayButton(true);
        ShopUI.Show(null, 1000, null);
    }
    void OnBackFromShop()
    {
        RoleCamera.instance.front(4);
    }
    public void OnClickRank()
    {
        UIManager.instance.showAlertTip("进入排行榜界面");
    }
    public void OnClickBatchUp()
    {
        // The arena panel is hidden before the prepare panel opens, so only one of the two is
        // visible.
        UIManager.instance.HidePanel(Name, false);
        ArenaFightPreparePanel.Show();
    }
    public void OnClickFight(UnityEngine.GameObject obj)
    {

        UIManager.instance.showAlertTip("挑战" + obj.name);
    }
}
