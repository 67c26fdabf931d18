/*
 * Ad panel component. It exposes its latest instance and lets callers set the texture on its mesh.
 * On close it hides itself, shows the main menu and sets the main-menu UI state.
 */
using UnityEngine;

public class UIAdvertisement :MonoBehaviour {

    public MeshRenderer adRender;

    public static string UIAdsName = "AdShow";
    public static UIAdvertisement instance;

    private void Awake()
    {
        instance = this;
    }

    public void setRender(Texture texture)
    {
        adRender.material.mainTexture = texture;
    }

    public void ClickImg()
    {
    }

    /// <summary>
    /// close
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(UIAdsName, true);
        UIManager.instance.ShowPanel("MainMenuPanel",0);
        LTUIInterface.instance.setState(UIconfig.GS_GAME_MAINMENU);
    }

}
