/*
 * Shows the prize the lucky wheel just awarded and reports the pickup back to the lucky panel.
 * Show opens the panel, then fills it through the static instance that Awake set. Closing the
 * panel and pressing OK both take the same confirm path.
 */
using UnityEngine;

public class UIChannelActivityLuckyGetItemPanel : MonoBehaviour
{
    public const string Name = "UIChannelActivityLuckyGetItemPanel";

    public static UIChannelActivityLuckyGetItemPanel instance;

    public UISprite ItemSprite;

    public UITexture ItemTexture;

    public UILabel ItemName;

    LuckyWheelConfig lWConfig;

    void Awake()
    {
        instance = this;
    }

    public static void Show(LuckyWheelConfig luckyWheelConfig)
    {
        UIManager.instance.ShowPanel(Name);
        instance.RefreshPage(luckyWheelConfig);
    }

    void RefreshPage(LuckyWheelConfig luckyWheelConfig)
    {
        lWConfig = luckyWheelConfig;
        // An isInGame value of 1 shows an item sprite. Any other value shows the downloaded
        // picture instead.
        if (lWConfig.isInGame == 1)
        {
            ItemSprite.gameObject.SetActive(true);
            ItemTexture.gameObject.SetActive(false);
            // ItemId 1 gets a fixed sprite name rather than an ItemManager lookup.
            if (lWConfig.ItemId == 1)
            {
                ItemSprite.spriteName = "shop_6"; 
            }
            else
            {
                ItemSprite.spriteName = ItemManager.instance.GetItem(lWConfig.ItemId).spriteName;
            }
        }
        else
        {
            ItemSprite.gameObject.SetActive(false);
            ItemTexture.gameObject.SetActive(true);
            // The indexer throws if no picture was stored under this sequenceId.
            ItemTexture.mainTexture = UIChannelActivityManager.instance.DownLoadedLuckyImageDict[lWConfig.sequenceId];
        }
        ItemName.text = lWConfig.name;
    }

    /// <summary>
    /// Closing the panel confirms the prize, as OK does.
    /// </summary>
    void OnClose()
    {
        OnOKClick();
    }

    /// <summary>
    /// RefreshPage must have set lWConfig before this runs.
    /// </summary>
    public void OnOKClick()
    {
        if (lWConfig.isInGame == 1)
        {
            UIChannelActivityLuckyPanel.instance.DoGetItemOK(true);
        }
        else
        {
            UIChannelActivityLuckyPanel.instance.DoGetItemOK(false);
        }
        UIManager.instance.HidePanel(Name, true);
    }
}
