/*
 * Hides the Callarix panel through the UI manager by its static name, and exposes the most
 * recently awakened instance through a static property.
 */
using UnityEngine;

public class CallarixPanel:MonoBehaviour
{
    public static string Name = "CallarixPanel";
    private static CallarixPanel _instance;

    void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);

    }

    public void OnClickClose()
    {
        OnClose();
    }

    void Awake()
    {
        _instance = this;
    }

    public static CallarixPanel instance
    {
        get { return _instance; }
    }
}
