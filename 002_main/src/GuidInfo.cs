using UnityEngine;
using NorteNix.LTUI;

/// <summary>
/// 新手大礼包数据结构
/// </summary>
public class GuidInfo{
    /// <summary>
    /// 是否复活引导
    /// </summary>
    public bool isResurrectGuid = false;
    /// <summary>
    /// 复活引导步骤
    /// </summary>
    public int resurrectGuidStep = 1;
}
