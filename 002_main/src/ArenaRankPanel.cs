/// <summary>
/// Arena ranking panel. It is a singleton assigned in Awake and opened by the static Show through
/// UIManager, which then calls ShowPage. ShowPage, Update and OnClose have empty bodies.
/// </summary>
public class ArenaRankPanel : UnityEngine.MonoBehaviour
{
    public const string Name = "Arena06_RankPanel";
    public static ArenaRankPanel instance;

    public UILabel Lb_MyRank;
    public UnityEngine.GameObject btnRankList;
    void Awake() 
    {
        instance = this;
    }
    void OnEnable() 
    {
    }
    public static void Show()
    {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage();
    }
    public void ShowPage()
    {


    }
    void Update() 
    {
        

    }
    void Destroy() 
    {

    }
    public void OnClose()
    {

    }
}
