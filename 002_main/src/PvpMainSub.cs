/// <summary>
/// Second arena panel. It declares a panel name, a rank label and a rank-list button, but all its
/// lifecycle methods and button handlers have empty bodies.
/// </summary>
public class PvpMainSub : UnityEngine.MonoBehaviour
{
    public const string Name = "Arena02_PvpMainSub1Panel";
    public static PvpMainSub instance;



    public UILabel Lb_MyRank;
    public UnityEngine.GameObject btnRankList;
    void Awake() 
    {
    }
    void OnEnable() 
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
    public void OnClickBtn()
    {

    }
}
