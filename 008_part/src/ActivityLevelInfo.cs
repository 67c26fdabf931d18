/*
 * Serializable holder of UISprite references plus a tag string and int, with no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivityLevelInfo
{
    public UISprite spLevelIcon;

    public UISprite[] vecSpStar;

    public UISprite[] vecSpPoint;

    public string strTreeGrowTag;

    public int posTreeGrowTag;
}
