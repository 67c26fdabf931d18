using UnityEngine;

/// <summary>
/// 模型缓存项
/// </summary>
public class ModelCacheItem{
    /// <summary>
    /// 等级
    /// </summary>
    public int level;
    /// <summary>
    /// 模型对象
    /// </summary>
    public GameObject gameObject;
}
