using System;
using UnityEngine;
using System.Collections.Generic;
using NorteNix.LTUI;

/// <summary>
/// 新手大礼包通用界面
/// </summary>
[Serializable]
public class GuidUIInfo{
    /// <summary>
    /// 内容
    /// </summary>
    public GameObject rlContent = null;
    /// <summary>
    /// 手指
    /// </summary>
    public Transform rlFinger = null;
    /// <summary>
    /// 阴影遮挡
    /// </summary>
    public UISprite rlShader = null;
}


/// <summary>
/// 新手大礼包步骤数据结构
/// </summary>
[Serializable]
public class GuidUIStepItem{
    /// <summary>
    /// 目标UIWidget
    /// </summary>
    public UIWidget target = null;
    /// <summary>
    /// 显示层级
    /// </summary>
    public int depath = 0;

}


[Serializable]
public class GuidUIStep{
    public List<GuidUIStepItem> infos;
    /// <summary>
    /// 阴影层级
    /// </summary>
    public int depthOfSahder;
    /// <summary>
    /// 手指位置
    /// </summary>
    public Vector3 finderPos;
}


[Serializable]
public class GuidSteps{
    public List<GuidUIStep> steps;
}
