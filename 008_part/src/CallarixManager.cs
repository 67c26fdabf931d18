/*
 * Drives the button that opens the Callarix panel. Each time the component is enabled, the button
 * is shown only when the current channel equals one specific channel value. Clicking it asks the
 * UI manager to show the panel by its static name. Awake stores the component in a static field.
 */
using UnityEngine;

public class CallarixManager:MonoBehaviour
{
    private static CallarixManager _instance;
    public GameObject enterButton;

    void OnEnable()
    {
        enterButton.SetActive(checkSpecialOpen());
    }

    public void OnClickOpenCallarix()
    {
        UIManager.instance.ShowPanel(CallarixPanel.Name, 0);
    }

    public bool checkSpecialOpen()
    {
        if (GameDataManager.getCurrentChannel() == GameChannel.TenCent_Official)
            return true;
        return false;
    }

    public static CallarixManager instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }
}
