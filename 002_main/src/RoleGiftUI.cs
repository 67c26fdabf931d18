using UnityEngine;

/// <summary>
/// The role gift popup. RolePropertyPanel closes it when the "rolegift" purchase has granted all
/// the roles.
/// </summary>
public class RoleGiftUI : MonoBehaviour
{
    public const string Name = "RoleGiftUI";

    public static RoleGiftUI instance;

    void Awake()
    {
        instance = this;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
