/*
 * Opens a panel named "LuckyComeAni", plays an effect sound on request, and on NeedShowCheapBtn
 * saves two flags set to 1 before hiding the panel.
 */
using UnityEngine;

public class LuckyComeAni : MonoBehaviour
{
	public static string Name = "LuckyComeAni";
	[HideInInspector]
	public LuckyComeAni instance;
	
    void Awake()
	{
		instance = this;
	}

	public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 2000);
    }

	public void PlayLuckyComeMusic()
	{
		UIMusicManager2.instance.PlayEffect(UIMusicManager2.instance.luckyComeAudio);
	}

	public void NeedShowCheapBtn()
	{
        // Both flags are saved before hiding, so code reading them later sees them set.
        PlayerUtils.Save("NeedShowCheapBtn", 1);
        PlayerUtils.Save("HadShownLuckyComeAni", 1);
		UIManager.instance.HidePanel(Name, true);
	}
}
