/*
 * Holds UI references that are set in the inspector for a new-year purchase screen: a single-item
 * row, a package row with its reward items, and a set of entry buttons, plus an enum of three
 * entry kinds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NewYearSingleBuy
{
    public UILabel firecrackName;
    public UILabel firecrackDesc;
    public UILabel buyNumber;
    public UILabel buyPrice;
}

[System.Serializable]
public class NewYearPackageBuy
{
    public List<RewardItem> rewards;
    public UILabel buyPrice;
}

enum NewYearEnterType
{
    Free,Normal,Extra
}

[System.Serializable]
public class ButtonConfig
{
    public GameObject freeEnter;
    public GameObject costEnter;
    public UISprite currencyLogo;
    public UILabel price;
    public Transform normalButton;
    public GameObject vipEnter;
}
