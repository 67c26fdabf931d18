using UnityEngine;

public interface IEnemyCommon {

    /// <summary>
    /// 敌人隐身(敌人消失）逻辑代理接口
    /// </summary>
    /// <param name="gameObject"></param>
    void Invisible(GameObject gameObject);
    /// <summary>
    /// 获取主角位置
    /// </summary>
    /// <returns></returns>
    Vector3 GetPlayerPosition();
    /// <summary>
    /// 检查敌人是否处于暂停状态
    /// </summary>
    /// <returns></returns>
    int CheckEnemyPause();
    /// <summary>
    /// 设置敌人坐标代理接口
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="target"></param>
    void SetEnemyTransform(Transform transform, Transform target);
    /// <summary>
    /// 攻击主角代理接口
    /// </summary>
    /// <param name="lostBlood"></param>
    void AttackPlayer(int lostBlood);
    bool CheckNormalAttackVisible(EnemyBase enemy);
    
}
