/*
 * Shop entry row: Initialize fills the logo, name and price label from a ShopItem, and OnClick
 * passes that item to ShopUI unless the parent's position tween is still running.
 */
using UnityEngine;

public class ShopItemSc : MonoBehaviour
{
    public ShopItem bindItem;
    public UISprite spLogo;
    public UILabel labName;
    public UILabel labButton;

    public void Initialize(ShopItem item)
    {
        bindItem = item;

        spLogo.atlas = DataController.GetAtlasByName(item.spriteName);
        spLogo.spriteName = item.spriteName;
        // Pixel-perfect under Free aspect takes the sprite's native ratio; BasedOnWidth with width
        // 150 then scales the height to keep it.
        spLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        spLogo.MakePixelPerfect();
        spLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        spLogo.width = 150;
        labName.text = item.name;
        labButton.text = item.money + "元";
    }

    public void OnClick()
    {
        // Clicks are ignored while the parent TweenPosition is enabled.
        if (transform.parent.GetComponent<TweenPosition>().enabled) return;
        ShopUI.instance.OnClick(bindItem);
    }
}
