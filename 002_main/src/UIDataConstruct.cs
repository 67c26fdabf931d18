/*
 * Keeps the coin label and the optional diamond label in step with the player's currency. Start
 * fills them once and Update refreshes them every frame. In the running, paused, item, skill,
 * role, game-over and death states, the coin label shows the in-game count from the game interface
 * and the diamond label is left as it is. In any other state, both labels come from the stored
 * player currency.
 */
using UnityEngine;

/// <summary>
/// 玩家数据界面信息维护
/// </summary>
public class UIDataConstruct:MonoBehaviour{

    public UILabel coins;
    public UILabel diamond;
	// Use this for initialization
	void Start () {
        // Start treats only GS_GAME_RUN as in-game, whereas Update treats seven states that way;
        // since Update rewrites the labels every frame, its grouping is what stays on screen.
        if (LTUIInterface.instance.getState() != UIconfig.GS_GAME_RUN)
        {
            coins.text = getPlayerCoins().ToString();
            if (diamond != null)
                diamond.text = getPlayerDiamond().ToString();
        }
        else
            coins.text = LTUIInterface.instance.getInterface().CurCoin().ToString();

        Debug.Log("GameData");
	}
	
	// Update is called once per frame
	void Update () {
        switch (LTUIInterface.instance.getState())
        {
            case UIconfig.GS_GAME_RUN:
            case UIconfig.GS_GAME_PAUSE:
            case UIconfig.GS_GAME_OVER_ACCOUNT:
            case UIconfig.GS_GAME_RUN_ITEM:
            case UIconfig.GS_GAME_RUN_SKILL:
            case UIconfig.GS_GAME_RUN_ROLE:
            case UIconfig.GS_GAME_DIEOVER:
                coins.text = LTUIInterface.instance.getInterface().CurCoin().ToString();
                break;
            default:
                if (diamond != null)
                    diamond.text = getPlayerDiamond().ToString();
                coins.text = getPlayerCoins().ToString();
                break;
        }
	}


   private int getPlayerCoins()
   {
       return LTUIInterface.instance.GetPlayerCurrency( UICurrencyType.Coin);

   }
   private int getPlayerDiamond()
   {
       return LTUIInterface.instance.GetPlayerCurrency(UICurrencyType.Diamond);
   }
}
