/// <summary>
/// Depths passed to UIManager.ShowPanel for popups. A normal popup opens at 200 above a panel
/// at 0, as ModelLevel_Gamelevel opens the stamina panel.
/// </summary>
public enum Popup_Type
{
    PopMessage_NormalPanel = 200,
}
