/*
 * Runs the in-run shop panel. onClose plays tp backward, and on the next tween end
 * onTweenPositionOver hides the panel and reopens the screen named in comefromWhere with its
 * matching state. The buy methods pass a pack number or currency to LTUIInterface.instance and log
 * their name.
 */
using UnityEngine;

public class UIGameRunShop : MonoBehaviour {

	[HideInInspector]
	public string comefromWhere = null;
	
	/// <summary>
	/// closeshop marks the next tween end as a closing one. positionOver is true between a finished
	/// tween and the next onClose.
	/// </summary>
	private bool closeshop = false;
	private bool positionOver = false;

	public static UIGameRunShop instance;
	public TweenPosition tp;
	
	void Start () {
		instance = this;
	}
	
	void Update () {
		//win8 返回键
		if( Input.GetKeyDown(KeyCode.Escape) ) {
			// Escape closes only in state 16 and after a tween has finished, so a second press
			// during the closing tween does nothing.
			if(LTUIInterface.instance.getState() == 16 && positionOver) {
				//关闭商城
				onClose();
			}
		}
	}

	public void onClose() {
		closeshop = true;
		positionOver = false;
		tp.PlayReverse();
		MusicManager.self.PlayDialogOut_In();
	}

	/// <summary>
	/// Marks a tween as finished. Any other comefromWhere value, including null, hides the panel
	/// without showing anything else.
	/// </summary>
	public void onTweenPositionOver() {
		positionOver = true;
		if(closeshop == true) {
			closeshop = false;
			UIManager.instance.HidePanel("GameRunShopPanel", false);
			
			// 返回商城入口界面，完成进度条设置
			switch(comefromWhere) {
			case "heropanel": // 从改变大厅界面传送过来的UpdatePropertyPanel
				UIManager.instance.ShowPanel("UpdatePropertyPanel",0);
				LTUIInterface.instance.setState(7);
				break;
			case "AdsPanel":
				UIManager.instance.ShowPanel(UIAdvertisement.UIAdsName,0);
				LTUIInterface.instance.setState(-1);
				break;
			case "runToolspanel":
				UIManager.instance.ShowPanel("GameRunToolsShopPanel",0);
				LTUIInterface.instance.setState(18);
				UIGameRunToolsShop rtp = UIManager.instance.GetPanel("GameRunToolsShopPanel").GetComponent<UIGameRunToolsShop>() ;
				rtp.FlushAll();
				TweenPosition.Begin(rtp.tp.gameObject,0.3f,new Vector3(0,84,0));
				break;
			}
		}
	}
	
	public void buyStone20() {
		MusicManager.self.playButtonClick();
		LTUIInterface.instance.PayBuyDiamond(1); 
		Debug.Log("buyStone20");
	}
	
	public void buyStone80() {
		MusicManager.self.playButtonClick();
		LTUIInterface.instance.PayBuyDiamond(2);
		Debug.Log("buyStone80");		
	}
	
	public void buyStone120() {
		MusicManager.self.playButtonClick();
		LTUIInterface.instance.PayBuyDiamond(3);
		Debug.Log("buyStone120");
	}
	
	public void buyStone240() {
		MusicManager.self.playButtonClick();
		LTUIInterface.instance.PayBuyDiamond(4);
		Debug.Log("buyStone240");
	}
	
	public void buyCoins2000() {
		MusicManager.self.playButtonClick();
		LTUIInterface.instance.PayBuyCoins(UICurrencyType.Diamond,1);
		Debug.Log("buyCoins2000");
	}
	
	public void buyCoins6000() {
		MusicManager.self.playButtonClick();
		LTUIInterface.instance.PayBuyCoins(UICurrencyType.Diamond,2);
		Debug.Log("buyCoins6000");

	}
	
}
