/*
 * The rules page of the anniversary ranking, opened from its About button.
 */
using UnityEngine;

public class UIActivityAbout : MonoBehaviour
{
    public const string c_name = "UIActivityAbout";

    public static void Show()
    {
        UIManager.instance.ShowPanel(c_name, UIManager.instance.GetTopPanelZ() + 500);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, false);
    }
}
