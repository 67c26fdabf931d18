/*
 * Panel with one button that opens an external page through the Aldenia SDK, passing a fixed JSON
 * parameter. Awake sets a static instance, which lets the static ShowPage refresh the panel after
 * UIManager shows it.
 */
using UnityEngine;

public class NewYearActivityRewardPanel : MonoBehaviour
{
    public const string Name = "NewYearActivityRewardPanel";
    public GameObject button;
    private static NewYearActivityRewardPanel _instance;
    public static void ShowPage(bool isRealGetReward)
    {
        UIManager.instance.ShowPanel(Name, 0);
        // The instance stays null until Awake has run, so this call relies on ShowPanel having
        // activated the panel first.
        instance.RefreshPage(isRealGetReward);
    }

    void RefreshPage(bool isRealGetReward)
    {
        button.SetActive(true);
    }

    public void OnClickOpenWebPage()
    {
        string  param = "{ \"id\":217,\"count\":1}";
        AldeniaManager.instance.aldeniaSDK.openOldRank(param, "activity");
    }

    public void OnClickClose()
    {
        OnClose();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }

    private void Awake()
    {
        _instance = this;
    }

    public static NewYearActivityRewardPanel instance
    {
        get { return _instance; }
    }
}
