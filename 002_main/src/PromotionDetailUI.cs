/*
 * Singleton panel that shows a promotion's detail image. OpenUI raises it 1000 above the top panel
 * and hands it the data. The open button passes that data to the manager's OpenUrl and then hides
 * the panel.
 */
using UnityEngine;

public class PromotionDetailUI : MonoBehaviour 
{
	public static string Name = "PromotionDetailUI";

	public UITexture img;

	private PromotionManager mgr;

	private static PromotionDetailUI instance;
	void Awake()
	{
		instance = this;
		mgr = PromotionManager.instance;
	}
	

	private void SetData(PromotionPos pos,PromotionDataVO data)
	{
		this.pos = pos;
		this.data = data;
		// Without a detail image, the texture keeps whatever it showed before.
		if(data.imgTexture != null)
		{
			img.mainTexture = data.imgTexture;
		}
	}

	public void OnClose () 
	{
		Close();
	}

	public void OnClickOpen()
	{
		mgr.OpenUrl(pos,data);
		Close();
	}

	private void Close()
	{
		UIManager.instance.HidePanel(Name);
	}


	static public void OpenUI(PromotionPos pos,PromotionDataVO data)
	{
		Debug.LogError("PromotionDetailUI OpenUI");
		// Null data leaves the panel hidden, so OnClickOpen never sees null data from this path.
		if(data == null)
			return;
		UIManager.instance.ShowPanel(Name,UIManager.instance.GetTopPanelZ() + 1000);
		instance.SetData(pos,data);
	}

	private PromotionPos pos;

	private PromotionDataVO data;
}
