/*
 * Plain data holders for the egg-opening screen: two serializable groups of widget references
 * (title, button, price and currency sprites, reward and egg containers; an icon with position and
 * alpha tweens, two atlases and named icon sizes), plus a parameter object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OpenEggUIInfo
{
    public UILabel labTitle = null;
    public UIButton button = null;
	public UILabel labPrice = null;
	public UISprite spCurrencyLogo;
    public UILabel labSingle = null;
    public GameObject rlPay2;
	public UISprite spPay2CurrencyLogo;
    public UILabel labPrice2 = null;
    public GameObject rlReward;
    public Transform rewardContainer = null;
    public Transform eggContainer = null;
}

[System.Serializable]
public class OpenEggShowIcon
{
    public UISprite icon;
    public TweenPosition tweenPosition = null;
    public TweenAlpha tweenAlpha = null;
    public UIAtlas petAtlas;
    public UIAtlas armorAtlas;
    public int startIcon;
    public List<IconMessages> iconNames;
}

/// <summary>
/// Lacks the Serializable attribute, so Unity does not serialize it as a field; it carries a
/// source, item ids and a count between calls.
/// </summary>
public class OpenEggParam
{
    public OpenEggFrom from;
	public int requireItemId;
	public int fragmentId;
	public int fragmentCout;
    public EnterPetFrom mFromPage;
}

[System.Serializable]
public class IconMessages
{
    public string iconName;
    public Vector2 size;
}
