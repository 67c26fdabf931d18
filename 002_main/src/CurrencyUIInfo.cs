/*
 * Inspector-serialized group holding a currency's content object, price label and logo sprite.
 */
using System;
using UnityEngine;
using NorteNix.LTUI;

[Serializable]
public class CurrencyUIInfo{
    public GameObject rlContent = null;//内容
    public UILabel labPrice = null;
    public UISprite spLogo = null;
}
