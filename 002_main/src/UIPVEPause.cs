/// <summary>
/// Pause menu for a PVE run. Show records the caller's flag, opens the panel and pauses the run.
/// OnContinue passes that recorded flag back to setGameRunPause, hides itself and reopens the
/// game-run panel. OnAgain marks a return to role selection, hides both panels, unpauses the run
/// and shows the loading screen.
/// </summary>
public class UIPVEPause : UnityEngine.MonoBehaviour
{
    public  const string Name = "UIPVEPause";
    public  static UIPVEPause instance;

    public static bool isCurTimeActive = false;
    void Awake() 
    {
        instance = this;
    }
    void OnEnable() 
    {
    }
    public static void Show(bool isActive)
    {
        // Static, so the flag from the latest Show is the one OnContinue later applies.
        isCurTimeActive = isActive;
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage();
    }
    public void ShowPage()
    {

        LTUIInterface.instance.setGameRunPause(true);
    }
    void Update() 
    {


    }
    void Destroy() 
    {
    }

    public void OnAgain()
    {
        UIPVEGameRun.isBackSelectRole = true;
        UIManager.instance.HidePanel(Name, false);
        UIManager.instance.HidePanel("UIPVEGameRun", false);
        LTUIInterface.instance.setGameRunPause(false);
        LoadingInGame.Show(3);
    }
    public void OnContinue()
    {
        LTUIInterface.instance.setGameRunPause(isCurTimeActive);
        gameObject.SetActive(false);
        UIManager.instance.ShowPanel("UIPVEGameRun");
    }
}
