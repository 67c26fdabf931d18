using System;
using UnityEngine;
using NorteNix.LTUI;

[Serializable]
public class NianShowInfo
{
    /// <summary>
    /// 剩余血量
    /// </summary>
    public UILabel remainBlood = null;

    /// <summary>
    /// 血量滑动条
    /// </summary>
    public UISlider bloodSprite = null;

    /// <summary>
    /// 容器
    /// </summary>
    public GameObject rlContainer = null;
}
