/*
 * Declares three serializable holders: GrowValuesStatus with a level, lock flag and count;
 * GrowValueObj grouping the labels, sprites and objects of one grow-value row; and RoleWakeUp
 * grouping a wake content object with its labels.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// Being serializable lets Unity store and edit these as inspector fields on a component.
/// </summary>
[System.Serializable]
public class GrowValuesStatus
{
    public int Level;
    public bool isLock;
    public int Count;   // 升级需要的数量
}

[System.Serializable]
public class GrowValueObj
{
    public UILabel LevelLabel;
    public UILabel NameLabel;
    public UILabel AddValueLabel;
    public UISprite LevelProcess;
    public GameObject ProcessBarObj;
    public GameObject UnLockBarObj;

    public GameObject UnLockButtonObj;
    public GameObject UpgradeButtonObj;

    public UILabel UnLockLabel;
    public UILabel NeedStarNum;
    public UILabel DiamondCostNum;
    public UISprite DiamondSprite;

    public UILabel CoinCostNumLabel;
    public GameObject LevelMaxObj;
    public GameObject GrowObj;
}

[System.Serializable]
public class RoleWakeUp
{
    public GameObject wakeContent;
    public UILabel labSuperWakeupPayAnnotate;
   

    public UILabel skillName;
    public UILabel skillText;
    public UILabel powerName;
    public UILabel powerText;
    public UILabel additionName;
    public UILabel additionText;
    public UILabel wakeLabel;
}
