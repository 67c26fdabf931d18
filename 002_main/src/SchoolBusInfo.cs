using System;
using UnityEngine;
using NorteNix.LTUI;

[Serializable]
public class SchoolBusInfo
{
    /// <summary>
    /// 剩余血量
    /// </summary>
    public UILabel nowBlood = null;

    /// <summary>
    /// 更新血量
    /// </summary>
    public UILabel updateBlood = null;

    /// <summary>
    /// 更新动画
    /// </summary>
    public TweenAlpha updateTween = null;

    /// <summary>
    /// 标题动画
    /// </summary>
    public TweenAlpha labelTween=null;

    /// <summary>
    /// 容器
    /// </summary>
    public GameObject rlContainer = null;

    /// <summary>
    /// 特效
    /// </summary>
    public GameObject effect = null;


    /// <summary>
    /// 价格界面
    /// </summary>
    public GameObject carPrice = null;
}
